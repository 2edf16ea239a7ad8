/*
 * Groups the account, saved data, coins, high score and owned skins, and decides how a catalog
 * item appears to this player.
 */
using JetBrains.Annotations;
using System;

[Serializable]
public class Player
{
    #region Fields

    public User user = new User();

    public PlayerData data = new PlayerData();

    public Currency coins = new Currency(code: CurrencyCode.CO, value: 0);

    public Statistic highScore = new Statistic(StatisticType.Score, 0);

    public Inventory inventory = new Inventory();

    #endregion // Fields

    #region Properties

    #region Non Static

    public bool IsOffline => (user.state == UserState.Offline);

    #endregion Non Static

    #endregion // Properties

    #region Methods

    #region Non Static

    [ContractAnnotation("null => halt")]
    public ItemState GetCatalogItemState(CatalogItem catalogItem)
    {
        // Ownership is checked before price, so an owned item reads InInventory even when the
        // player could not afford it now. A null catalog item throws here, and one with no price
        // throws at the comparison.
        Item item = inventory.GetItemByID(catalogItem.id);

        if (item != null)
        {
            return ItemState.InInventory;
        }
        
        // Coins equal to the price count as affordable.
        if (coins.value < catalogItem.price.value)
        {
            return ItemState.TooExpensive;
        }

        return ItemState.Available;
    }

    #endregion // Non Static

    #endregion // Methods
}
