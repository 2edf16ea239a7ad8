/*
 * Loads the player's PlayFab inventory and buys catalog items, turning PlayFab item instances into
 * the game's Item and Inventory types. Requests run asynchronously and settle a promise. Server
 * errors reject with PlayFab's message, and exceptions raised while converting the reply are
 * caught and reject instead. Purchases use the configured catalog version, so item ids must belong
 * to that version.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using System;
using RSG;

public static class InventoryService 
{
    const string INVENTORY_ERROR_MESSAGE = "There's been and error loading the player's inventory!";
    const string CONSUME_ITEM_ERROR_MESSAGE = "There's been and error consuming this catalog item!";
    const string PURCHASE_ITEM_ERROR_MESSAGE = "There's been and error purchasing this catalog item!";

    public static Promise<Inventory> GetInventory()
    {
        var promise = new Promise<Inventory>();

        var req = new GetUserInventoryRequest();

        PlayFabClientAPI.GetUserInventory(req, result => 
        {
            try
            {
                var inventory = InventoryFromPlayFabInventory(result.Inventory);

                promise.Resolve(inventory);
            }
            catch(Exception e)
            {
                promise.Reject(e);
            }
        }, error => 
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Promise<Item> PurchaseItem(string itemID, CurrencyCode currencyCode = CurrencyCode.CO, int price = 0)
    {
        var promise = new Promise<Item>();

        // The currency is sent by its CurrencyCode name, the same form
        // GetCurrenciesFromPlayFabCurrencies looks up in catalog prices.
        var req = new PurchaseItemRequest 
        {
            CatalogVersion = Config.Instance.catalogVersion,
            ItemId = itemID,
            Price = price,
            VirtualCurrency = currencyCode.ToString()
        };

        PlayFabClientAPI.PurchaseItem(req, result => 
        {
            try
            {
                // Only the first granted instance is returned; an empty Items list throws here and
                // rejects the promise.
                var item = new Item(result.Items[0].ItemId, result.Items[0].ItemInstanceId, result.Items[0].ItemClass.ToItemClass());
                promise.Resolve(item);
            }
            catch(Exception e)
            {
                promise.Reject(e);
            }
        }, error => 
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }


    public static Inventory InventoryFromPlayFabInventory(List<ItemInstance> playFabInventory)
    {
        var inventory = new Inventory();

        foreach(var playFabItem in playFabInventory) 
        {
            // Every instance with a non-empty class goes into skins, whatever that class is;
            // class-less instances are left out.
            if (string.IsNullOrEmpty(playFabItem.ItemClass) == false)
            {
                var itemClass = playFabItem.ItemClass.ToItemClass();
                inventory.skins.Add(new Item(playFabItem.ItemId, playFabItem.ItemInstanceId, itemClass)); 
            }
        }

        return inventory;
    }
}
