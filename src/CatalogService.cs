/*
 * Fetches the title's store catalog for the configured catalog version and converts PlayFab items
 * into the game's own catalog types. Both fetches wrap the PlayFab callback in a promise. A
 * request error rejects with the server message. Any exception thrown while converting, such as an
 * item class name the ItemClass enum lacks, is caught and rejects the same promise. Only skins
 * reach the Catalog, and only the CO price is read.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using System;
using RSG;
using System.Linq;

public static class CatalogService 
{
    const string CATALOG_ITEM_ERROR_MESSAGE = "There's been and error loading this game catalog item!";
    public static Promise<Catalog> GetCatalog()
    {
        var promise = new Promise<Catalog>();

        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest {CatalogVersion = Config.Instance.catalogVersion}, result => 
        {
            try
            {
                var catalog = CatalogFromPlayFabCatalog(result.Catalog);
                promise.Resolve(catalog);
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

    /// <summary>
    /// Return a sigle catalog item using its ID property
    /// </summary>
    /// <param name="id">Item id.</param>
    public static Promise<CatalogItem> GetCatalogItem(string id)
    {
        var promise = new Promise<CatalogItem>();

        // The whole catalog is downloaded and searched locally; an id that is not present rejects
        // with the catalog item message.
        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest {CatalogVersion = Config.Instance.catalogVersion}, result => 
        {
            try
            {
                var catalogItem = result.Catalog.FirstOrDefault(item => item.ItemId == id);
                if(catalogItem != null)
                    promise.Resolve(CatalogItemFromPlayFabCatalogItem(catalogItem)); 
                else
                    promise.Reject(new Exception(CATALOG_ITEM_ERROR_MESSAGE));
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
        
    public static Catalog CatalogFromPlayFabCatalog(List<PlayFab.ClientModels.CatalogItem> catalogItems)
    {
        var catalog = new Catalog();

        catalogItems.ForEach(catalogItem => 
        {
            // Items with no class are skipped, and classes other than Skin are converted but then
            // dropped by the switch.
            if (string.IsNullOrEmpty(catalogItem.ItemClass) == false)
            {
                var item = CatalogItemFromPlayFabCatalogItem(catalogItem);
                switch(item.itemClass)
                {
                case ItemClass.Skin:
                    catalog.skins.Add(item);
                    break;
                default:
                    break;
                }   
            }
        });

        return catalog;
    }

    public static CatalogItem CatalogItemFromPlayFabCatalogItem(PlayFab.ClientModels.CatalogItem catalogItem)
    {
        // The class string must spell an ItemClass member exactly, because Enum.Parse throws
        // otherwise; an empty class maps to ItemClass.none.
        ItemClass itemClass = string.IsNullOrEmpty(catalogItem.ItemClass) ? ItemClass.none : (ItemClass) Enum.Parse(typeof(ItemClass), catalogItem.ItemClass);

        CatalogItem item;

        switch (itemClass)
        {
        case ItemClass.Skin:
            // Only skins carry a price, taken as the first currency found, which is null when the
            // item has no CO price.
            item = new CatalogItem(catalogItem.ItemId, itemClass, catalogItem.DisplayName, catalogItem.Description, GetCurrenciesFromPlayFabCurrencies(catalogItem.VirtualCurrencyPrices).FirstOrDefault());
            break;
        default:
            item = new CatalogItem(catalogItem.ItemId, itemClass, catalogItem.DisplayName, catalogItem.Description);
            break;
        }

        return item;
    }

    private static List<Currency> GetCurrenciesFromPlayFabCurrencies(Dictionary<string, uint> playFabCurrency)
    {
        var currencies = new List<Currency>();
        uint amount = 0;

        // Prices arrive as unsigned amounts keyed by currency code text. For example, {"CO": 150}
        // yields one Currency(CO, 150), and a price list without "CO" yields an empty list.
        if(playFabCurrency.TryGetValue(CurrencyCode.CO.ToString(), out amount))
            currencies.Add(new Currency(CurrencyCode.CO, (int)amount));

        return currencies;
    }

}
