/*
 * Buys a catalog item at its listed price. Only after the purchase succeeds are the coins deducted
 * and the returned item stored; a failure rejects.
 */
using RSG;
using UnityEngine;

public static class ItemUnlockSystem
{
    public static Promise Apply(Player player, CatalogItem catalogItem)
    {
        Promise promise = new Promise();
        InventoryService.PurchaseItem(catalogItem.id, catalogItem.price.code, catalogItem.price.value)
            .Then(item =>
                {
                    player.coins.DecreaseValue(catalogItem.price.value);
                    player.inventory.SetItem(item);
                    promise.Resolve();
                })
            .Catch(promise.Reject);
        return promise;
    }
}
