/*
 * Connects the game to Unity IAP. Init registers each ID as a consumable product, using the same
 * ID for the Apple and Google Play stores, and starts initialization with this object as the
 * listener. On success OnInitialized keeps the store controller and extension provider, and only
 * then is IsInitialized true. InitiatePurchase asks the controller to buy a product by ID.
 * ProcessPurchase raises the static ProcessPurchaseEvent with the bought ID and marks the purchase
 * complete. Initialization and purchase failures are only logged.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPSystem : SingletonMonoBehaviour<IAPSystem>, IStoreListener
{
    IStoreController iStoreController;
    IExtensionProvider iExtensionProvider;
    
    public bool IsInitialized { get { return iStoreController != null && iExtensionProvider != null; } }

    /// <summary>
    /// Restoring purchases is offered only on iPhone and macOS players.
    /// </summary>
    public bool IsRestorePurchasesAvailable { get { return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer; } }

    public void Init(List<string> ids)
    {
        StandardPurchasingModule module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        ids.ForEach(id =>
            {
                builder.AddProduct(id, ProductType.Consumable, new IDs
                    {
                        { id, AppleAppStore.Name },
                        { id, GooglePlay.Name }
                    });
            }
        );

        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController iStoreController, IExtensionProvider iExtensionProvider)
    {
        Debug.Log("OnInitialized: PASS");
        this.iStoreController = iStoreController;
        this.iExtensionProvider = iExtensionProvider;
    }

    public void OnInitializeFailed(InitializationFailureReason error) { Debug.Log("OnInitializeFailed InitializationFailureReason:" + error); }

    /// <summary>
    /// Call only once IsInitialized is true; until OnInitialized runs the controller field is null.
    /// </summary>
    public void InitiatePurchase(string id) { iStoreController.InitiatePurchase(iStoreController.products.WithID(id)); }

    public delegate void ProcessPurchaseEventHandler(string iapItemID);
    /// <summary>
    /// The empty default handler lets the event be raised when nothing has subscribed.
    /// </summary>
    public static event ProcessPurchaseEventHandler ProcessPurchaseEvent = delegate { };

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.LogWarning("args.purchasedProduct.definition.id " + args.purchasedProduct.definition.id);
        ProcessPurchaseEvent(args.purchasedProduct.definition.id);
        // Complete is returned straight after raising the event, so the store treats the purchase
        // as finished whatever the subscribers do.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) { Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason)); }
}
