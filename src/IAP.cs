/*
 * Game-side front end for in-app purchases. Init creates one IAPManager and subscribes to its
 * success and failure callbacks, and the Buy and Restore methods forward requests to it. A single
 * isProcessing flag lets only one request run at a time: it is set when a request is sent and
 * cleared by whichever result handler runs. Every outcome ends in a header-less MessageBox, except
 * a purchase failure whose reason is UserCancelled or unlisted. Purchase success and restore
 * results also update GameManager.HasSupportedUs.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAP : Singleton<IAP>
{
    /// <summary>
    /// Stays null until Init runs. The Buy and Restore methods read it without a null check, so
    /// Init has to be called before any of them.
    /// </summary>
    private IAPManager iapManager;
    /// <summary>
    /// True from the moment a request is sent until a result handler reports back; while it is set,
    /// further requests are not sent.
    /// </summary>
    private bool      isProcessing;

    public IAP()
    {

    }

    /// <summary>
    /// Subscribed to IAPManager.OnPurchaseSuccessCallback in Init; every tier reaches the same code
    /// after the switch.
    /// </summary>
    private void OnPurchaseSuccess(string productId)
    {
        string msg = "Thank you so much for Spooqing with us!";
        switch (productId)
        {
            case "tier_1":
                break;
            case "tier_2":
                break;
            case "tier_3":
                break;
        }

		Debug.Log("Purchase success!");
        // Any completed purchase marks the player as a supporter, whichever tier was bought.
        GameManager.HasSupportedUs = true;
        // A null callback means the OK button only closes the box.
        SingletonObject<MessageBox>.Instance.Init(MSG_TYPE.NO_HEADER, msg, null);
        // Clearing the flag last lets the next Buy or Restore call through.
        isProcessing = false;
    }

    /// <summary>
    /// Subscribed to IAPManager.OnPurchaseFailedCallback. The listed reasons show an apology box,
    /// while UserCancelled and any unlisted reason close silently. In every case the flag is
    /// cleared at the end, so the player can try again.
    /// </summary>
    private void OnPurchaseFailed(string productId, PurchaseFailureReason reason)
    {
        switch (reason)
        {
            case PurchaseFailureReason.PurchasingUnavailable:
            case PurchaseFailureReason.ExistingPurchasePending:
            case PurchaseFailureReason.ProductUnavailable:
            case PurchaseFailureReason.SignatureInvalid:
            case PurchaseFailureReason.PaymentDeclined:
            case PurchaseFailureReason.DuplicateTransaction:
            case PurchaseFailureReason.Unknown:
				Debug.Log("Purchase failed.");

                string msg = "Spooqs, something went wrong... promise you'll come back later?";
                SingletonObject<MessageBox>.Instance.Init(MSG_TYPE.NO_HEADER, msg, null);
                break;

            case PurchaseFailureReason.UserCancelled:
                break;

            default:
                break;
        }

        isProcessing = false;
    }

    /// <summary>
    /// Passed to IAPManager.RestorePurchases as its callback. HasSupportedUs takes the result
    /// directly, so a failed restore sets it to false even if it was true before.
    /// </summary>
    private void OnRestorePurchase(bool success)
    {
		Debug.Log("Restore purchase: " + success);
        GameManager.HasSupportedUs = success;
        string msg = string.Empty;
        if (success)
        {
            msg = "You have been restored.";
        }
        else
        {
            msg = "Spooqs, we couldn't restore you...";
        }

        SingletonObject<MessageBox>.Instance.Init(MSG_TYPE.NO_HEADER, msg, null);
        isProcessing = false;
    }
    
    /// <summary>
    /// Returns true if this call started a purchase or one is already running, and false only when
    /// the store is not initialized and nothing is pending. Example: the first tap after
    /// initialization sends tier_1 and returns true. A second tap before the result arrives also
    /// returns true but sends nothing.
    /// </summary>
    public bool BuyProduct1()
    {
        if (iapManager.IsInitialized && !isProcessing)
        {
            isProcessing = true;
            iapManager.BuyProduct("tier_1");
            return true;
        }
        else
        {
            return isProcessing;
        }
    }

    /// <summary>
    /// Same flow and return value as BuyProduct1, for tier_2.
    /// </summary>
    public bool BuyProduct2()
    {
        if (iapManager.IsInitialized && !isProcessing)
        {
            isProcessing = true;
            iapManager.BuyProduct("tier_2");
            return true;
        }
        else
        {
            return isProcessing;
        }
    }

    /// <summary>
    /// Same flow and return value as BuyProduct1, for tier_3.
    /// </summary>
    public bool BuyProduct3()
    {
        if (iapManager.IsInitialized && !isProcessing)
        {
            isProcessing = true;
            iapManager.BuyProduct("tier_3");
            return true;
        }
        else
        {
            return isProcessing;
        }
    }

    /// <summary>
    /// Same gating and return value as the Buy methods; the result arrives later through
    /// OnRestorePurchase.
    /// </summary>
    public bool RestorePurchases()
    {
        if (iapManager.IsInitialized && !isProcessing)
        {
            isProcessing = true;
            iapManager.RestorePurchases(OnRestorePurchase);
            return true;
        }
        else
        {
            return isProcessing;
        }
    }

    /// <summary>
    /// The null check makes repeated calls harmless, because the manager is built and its callbacks
    /// subscribed only once. Callbacks are attached before iapManager.Init, so no result reported
    /// after store setup starts goes unhandled.
    /// </summary>
    public void Init()
    {
        if (iapManager == null)
        {
            iapManager = new IAPManager();
            iapManager.OnPurchaseSuccessCallback += OnPurchaseSuccess;
            iapManager.OnPurchaseFailedCallback += OnPurchaseFailed;
            iapManager.Init();
        }
    }
}
