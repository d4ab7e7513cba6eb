/*
 * Wraps Unity IAP. Init registers three non-consumable products and starts asynchronous store
 * initialization, and the store reports back through the IStoreListener methods. OnInitialized
 * keeps the controller and extension provider that BuyProduct and RestorePurchases use later. It
 * also sets IsInitialized, so callers can tell when those are available. Purchase results are
 * forwarded as plain product ids through two public delegate fields, which IAP subscribes to.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : IStoreListener
{
    /// <summary>
    /// Invoked with the product id from ProcessPurchase. It is null when nobody has subscribed,
    /// which ProcessPurchase checks before calling.
    /// </summary>
    public System.Action<string> OnPurchaseSuccessCallback;
    public System.Action<string, PurchaseFailureReason> OnPurchaseFailedCallback;

    /// <summary>
    /// Both stay null until OnInitialized. BuyProduct and RestorePurchases dereference them, so
    /// callers check IsInitialized first.
    /// </summary>
    private IStoreController iapController;
    private IExtensionProvider iapExtension;

    public IAPManager()
    {
        
    }
    
    public bool IsInitialized { get; set; }

    public void Init()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Each tier uses the same id on Google Play and the Apple App Store, so the id the game
        // passes to BuyProduct is also the store id.
        builder.AddProduct("tier_1", ProductType.NonConsumable, new IDs
            {
                { "tier_1", GooglePlay.Name },
                { "tier_1", AppleAppStore.Name },
            });
        
        builder.AddProduct("tier_2", ProductType.NonConsumable, new IDs
            {
                { "tier_2", GooglePlay.Name },
                { "tier_2", AppleAppStore.Name },
            });
        
        builder.AddProduct("tier_3", ProductType.NonConsumable, new IDs
            {
                { "tier_3", GooglePlay.Name },
                { "tier_3", AppleAppStore.Name },
            });

        // Returns before the store answers; the outcome arrives later in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.iapController    = controller;
        this.iapExtension     = extensions;
        this.IsInitialized    = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("Unable to initialize IAP");
        // Leaves IsInitialized false, so IAP keeps refusing to send requests.
        this.IsInitialized = false;
    }

    #endregion

    /// <summary>
    /// Uses the Apple-specific extension, which runs the callback with true or false when the
    /// restore finishes.
    /// </summary>
    public void RestorePurchases(Action<bool> callback)
    {
        iapExtension.GetExtension<IAppleExtensions>().RestoreTransactions(callback);
    }

    #region IStoreListener

    /// <summary>
    /// Called by Unity IAP for each purchase it delivers. The success callback runs first,
    /// synchronously. Returning Complete tells the store the purchase is finished, so it is not
    /// delivered again as pending.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (OnPurchaseSuccessCallback != null)
        {
            OnPurchaseSuccessCallback(e.purchasedProduct.definition.id);
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Forwards the failing product's id and the store's reason unchanged.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        if (OnPurchaseFailedCallback != null)
        {
            OnPurchaseFailedCallback(i.definition.id, p);
        }
    }

    #endregion

    /// <summary>
    /// Looks the id up among the registered products; an unknown id is logged and no callback
    /// fires.
    /// </summary>
    public void BuyProduct(string productId)
    {
        var item = iapController.products.WithID(productId);

        if (item == null)
        {
            Debug.LogError("This productId does not existed");
            return;
        }

        iapController.InitiatePurchase(item);
    }
}
