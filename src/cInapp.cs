/*
 * Wraps Unity IAP. Initialize builds a configuration from the given product definitions and
 * registers this object as the store listener. The store's callbacks then fill the static
 * controller and extension provider that IsInitialized checks before every store call. Purchase
 * logs a click event and starts the store purchase. ProcessPurchase turns a completed purchase
 * into a receipt model, records it as pending and reports success to cInappHelper, while failed
 * purchases are sent as cancel events. Price text and the store user id come from the same cached
 * controller and are empty until initialization succeeds.
 */
using System.Collections.Generic;
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.Purchasing;

public class kInapps
{
    public const string kPublicKey = "";
    public const string kJson = "json";
    public const string kSignature = "signature";
    public const string kUserId = "userId";
    public const string kReceiptId = "receiptId";
    public const string kPayLoad = "Payload";
}

public class cInapp : Singleton<cInapp>, IStoreListener
{

    /// <summary>
    /// These fields are static, so all instances share them. Both stay null until OnInitialized
    /// runs, which is the state IsInitialized tests.
    /// </summary>
    static private IStoreController storeController = null;
    static private IExtensionProvider iStoreExtensionProvider = null;
    private bool m_PurchaseInProgress = false;

    public void Open()
    {
    }

    public void Close()
    {
    }

    bool IsInitialized()
    {
        if (storeController == null)
        {
            Debug.Log("storeController is null");
        }
        if (iStoreExtensionProvider == null)
        {
            Debug.Log("iStoreExtensionProvider is null");
        }
        return storeController != null && iStoreExtensionProvider != null;
    }

    public void Initialize(List<ProductDefinition> prods)
    {
        // Calls made after a successful initialization are ignored, so the product list from that
        // first initialization stays in force.
        if (IsInitialized())
        {
            Debug.Log("Already Initialize");
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProducts(prods);

        // Initialization finishes later, and its result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        iStoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError(" FAIL to Initialized. " + error.ToString());
    }

    public void Purchase(string productId)
    {

        // The click event is sent before any check, so it is logged even when the purchase cannot
        // start.
        PMSServerController.SharedInstance().SendPurchaseEvent(PMSEventName.iAPClicked, string.Empty, productId, string.Empty, 0, 0, 0, string.Empty);
        if (IsInitialized())
        {
            Product product = storeController.products.WithID(productId);
            // Unknown ids and products that are not available for purchase only log an error here.
            // The cancel event is sent only in the not-initialized branch below.
            if (product != null && product.availableToPurchase)
            {
                storeController.InitiatePurchase(product);
            }
            else
            {
                Debug.LogError(productId + " : FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.LogError(productId + " FAIL. Not initialized.");
            PMSServerController.SharedInstance().SendPurchaseEvent(PMSEventName.iAPCancelled, "not initialized", productId, string.Empty, 0, 0, 0, string.Empty);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Product purchasedProduct = args.purchasedProduct;
        mStoreRecipt theStoreRecieptModel = Singleton<cInappHelper>.Instance.GetStoreReciept(purchasedProduct.receipt);

        theStoreRecieptModel.CurrencyCode = args.purchasedProduct.metadata.isoCurrencyCode;
        // The price is stored in hundredths as an unsigned integer, and the cast truncates. For
        // example, localizedPrice 4.99 gives 499.
        theStoreRecieptModel.PurchasePrice = (uint)(args.purchasedProduct.metadata.localizedPrice * 100);
        theStoreRecieptModel.ProductID = args.purchasedProduct.definition.id;
        // The receipt is recorded as pending before PurchaseSuccess is called with the same model.
        Singleton<cInappHelper>.Instance.AddPendingPurchase(theStoreRecieptModel);

        Singleton<cInappHelper>.Instance.PurchaseSuccess(theStoreRecieptModel);
        // Returning Complete tells the store the purchase is finished immediately, so the store
        // does not deliver it again on a later launch.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        PMSServerController.SharedInstance().SendPurchaseEvent(PMSEventName.iAPCancelled, failureReason.ToString(), product.definition.id, string.Empty, 0, 0, 0, string.Empty);
    }

    public string GetLocalizePriceByProductID(string productID)
    {
        string txt = string.Empty;
        if (IsInitialized())
        {
            Product product = storeController.products.WithID(productID);

            if (product == null || product.metadata == null)
            {
                return string.Empty;
            }

            // The result is the ISO currency code, a space and the numeric price, for example "USD
            // 0.99". It is empty when the store is not initialized or the product or its metadata
            // is missing.
            txt = product.metadata.isoCurrencyCode + " ";
            txt += product.metadata.localizedPrice.ToString();
        }
        return txt;
    }

    public string GetAmazonUserId()
    {
        string txt = string.Empty;
        if (IsInitialized())
        {
            // The user id comes from the store extension and is empty when the store is not
            // initialized.
            var extensions = iStoreExtensionProvider.GetExtension<IAmazonExtensions>();
            txt = extensions.amazonUserId;
        }
        return txt;
    }
}
