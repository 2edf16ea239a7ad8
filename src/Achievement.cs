/*
 * Builds achievement objects from loaded achievement data, with one subclass per achievement type.
 * Each subclass sets the id and type and captures a condition delegate. The delegate reads a
 * counter or statistic from the current play through the game reference each time it is invoked,
 * so it reflects live progress rather than a value taken at construction. The threshold string is
 * parsed with float.Parse on every evaluation, not once, and the integer counter is widened to
 * float for the comparison.
 */
using System;

[Serializable]
public class Achievement
{
    #region Fields

    public string id;

    public AchievementType type;

    /// <summary>
    /// Evaluated by callers to decide whether the achievement is met. It stays null on an instance
    /// of the base class, since only the subclass constructors assign it.
    /// </summary>
    public Func<bool> condition;

    #endregion // Fields
}

[Serializable]
public class ChestAchievement : Achievement
{
    #region Builts

    public ChestAchievement(AchievementData achievementData, Game game)
    {
        id = achievementData.id;

        type = AchievementType.Chest;

        // Met once the play's chest count reaches the threshold; for example, a value of "5" is
        // true at a count of 5 or more. A value that is not a number throws from float.Parse when
        // the delegate runs, not when it is built.
        condition = () => (game.level.play.data.chestCount >= float.Parse(achievementData.value));
    }

    #endregion // Builts
}

[Serializable]
public class GoldenHelmetAchievement : Achievement
{
    #region Builts

    public GoldenHelmetAchievement(AchievementData achievementData, Game game)
    {
        id = achievementData.id;

        type = AchievementType.GoldenHelmet;

        condition = () => (game.level.play.data.goldenHelmetCount >= float.Parse(achievementData.value));
    }

    #endregion // Builts
}

[Serializable]
public class HeightAchievement : Achievement
{
    #region Builts

    public HeightAchievement(AchievementData achievementData, Game game)
    {
        id = achievementData.id;

        type = AchievementType.Height;

        // Height and Score read the play's Statistic values rather than PlayData counters.
        condition = () => (game.level.play.height.value >= float.Parse(achievementData.value));
    }

    #endregion // Builts
}

[Serializable]
public class KeyAchievement : Achievement
{
    #region Builts

    public KeyAchievement(AchievementData achievementData, Game game)
    {
        id = achievementData.id;

        type = AchievementType.Key;

        condition = () => (game.level.play.data.keyCount >= float.Parse(achievementData.value));
    }

    #endregion // Builts
}

[Serializable]
public class OffTheWallAchievement : Achievement
{
    #region Builts

    public OffTheWallAchievement(AchievementData achievementData, Game game)
    {
        id = achievementData.id;

        type = AchievementType.OffTheWall;

        condition = () => (game.level.play.data.offTheWallCount >= float.Parse(achievementData.value));
    }

    #endregion // Builts
}

[Serializable]
public class RowJumpAchievement : Achievement
{
    #region Builts

    public RowJumpAchievement(AchievementData achievementData, Game game)
    {
        id = achievementData.id;

        type = AchievementType.RowJump;

        condition = () => (game.level.play.data.rowJumpCount >= float.Parse(achievementData.value));
    }

    #endregion // Builts
}

[Serializable]
public class ScoreAchievement : Achievement
{
    #region Builts

    public ScoreAchievement(AchievementData achievementData, Game game)
    {
        id = achievementData.id;

        type = AchievementType.Score;

        condition = () => (game.level.play.score.value >= float.Parse(achievementData.value));
    }

    #endregion // Builts
}

[Serializable]
public class SpeedBonusAchievement : Achievement
{
    #region Builts

    public SpeedBonusAchievement(AchievementData achievementData, Game game)
    {
        id = achievementData.id;

        type = AchievementType.SpeedBonus;

        condition = () => (game.level.play.data.speedBonusCount >= float.Parse(achievementData.value));
    }

    #endregion // Builts
}
