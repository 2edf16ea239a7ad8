/*
 * Gives a new player the starting skin. When the inventory is empty, Apply buys the configured
 * skin for zero coins, fetches the refreshed inventory and resolves with it; either failure
 * rejects.
 */
using UnityEngine;
using RSG;

public static class InitialInventorySystem
{
    public static bool CanApply(Player player) { return player.inventory.IsEmpty; }

    public static Promise<Inventory> Apply()
    {
        Promise<Inventory> promise = new Promise<Inventory>();
        InventoryService.PurchaseItem(SingletonScriptableObject<Config>.Instance.initialSkinID.ToString(), CurrencyCode.CO, 0)
            .Then(item =>
            {
                InventoryService.GetInventory().Then(inventory => promise.Resolve(inventory)).Catch(promise.Reject);
            })
            .Catch(promise.Reject);
        return promise;
    }
}
