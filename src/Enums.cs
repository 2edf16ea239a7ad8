/// <summary>
/// The game's enums. Order matters where the code casts: BallState indexes effects and textures,
/// Direction.Up must be 0, the first member of CollectableType, RowType and UserState is the
/// default, NotificationIconID indexes the icon list and SkinID indexes the catalog.
/// </summary>
public enum BallState { Noir, Regular, Gold }

public enum Direction { Up, Down, Left, Right, None }

public enum CollectableType { None, Coin, Helmet, Key, Bomb, TBomb }

public enum RowType { None, X1RandomCannon, X2RandomCannons, X3RandomCannons, XTranslationCannon, Obstacle }

public enum UserState { Offline, DeviceID }

public enum CurrencyCode { CO, Coins }

public enum StatisticType { Score, Height, AccumulatedUnits }

public enum ItemClass { none, Undefined, Skin }

public enum ItemState { InInventory, Available, TooExpensive }

public enum SkinID { Skin001, Skin002, Skin003, Skin004, Skin005 }

public enum CannonType { Static, Rotation, Rotation360, XTranslation, YTranslation, Blink, Auto, Fixed, Obstacle, Chest }

public enum AudioLayer { Music, UI, Player, Collectable, Cannon }

public enum NotificationIconID { None, Check, ThumbsUp }

public enum PopUpType { Info, Yes, YesNo, YesOrYes }

public enum ObstacleType { Regular, Chest }

public enum AchievementType { Score, Height, GoldenHelmet, SpeedBonus, RowJump, OffTheWall, Key, Chest }

public enum LaunchMode { Online, Offline }

public enum ContentID { }
