using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Archery;

/// <summary>
/// Marker attribute only: the constructor keeps no state, so just its presence on a method matters.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}

[System.Serializable]
public class IAPItem
{
    public string productID;            //Android 商品ID

    public string productID_ios;        //IOS 商品ID

    public ProductType productType;     //商品类型

    public int value;                   //钻石数
}

public class PurchaseInfo {
    public IAPItem mIAPItem;
    public PurchaseEventArgs purchaseEventArgs;
}

//商品列表(需要保存到配置文件)
[System.Serializable]
public class IAPItems
{
    public List<IAPItem> data;
}

/// <summary>
/// Single persistent store manager. The static constructor creates it, and the Unity IAP callbacks
/// below report purchase outcomes through EventService.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    //商品列表
    public List<IAPItem> iapItems = null;

    /*---------------------------Unity IAP 商店-----------------------------*/
    static IStoreController m_StoreController;          // The Unity Purchasing system.
    static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static IAPManager instance;

    /// <summary>
    /// Runs once, the first time the type is touched. It creates a GameObject kept across scene
    /// loads and attaches this component, which later gets its own Start.
    /// </summary>
    static IAPManager()
    {
        GameObject iap = new GameObject("IAP");
        DontDestroyOnLoad(iap);
        instance = iap.AddComponent<IAPManager>();
        try
        {
            // Product list comes from the IAPProduct JSON text asset in Resources. If the asset is
            // missing or malformed, the error is logged and iapItems is left unset.
            string configFile = Resources.Load<TextAsset>("IAPProduct").text;
            instance.iapItems = JsonUtility.FromJson<IAPItems>(configFile).data;
        }
        catch (Exception ex)
        {
            Debug.LogError("load IAP products error:" + ex.StackTrace);
        }
    }

    public void init()
    {
    }

    // Use this for initialization
    void Start()
    {
        // The controller is static, so a second IAPManager component does not connect to the
        // stores again.
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        foreach (IAPItem item in iapItems)
        {
            // With an iOS ID, the general productID is mapped to productID_ios on the Apple store
            // and to itself on Google Play. Without one, productID is used unchanged on every
            // store.
            if (item.productID_ios != null && item.productID_ios != string.Empty) //iPhone商品ID
            {
                builder.AddProduct(item.productID, item.productType, new IDs(){{item.productID_ios, AppleAppStore.Name},{item.productID, GooglePlay.Name}});
            }
            else
            {
                builder.AddProduct(item.productID, item.productType);
            }
        }

        // Asynchronous. The result arrives in OnInitialized or OnInitializeFailed, and until then
        // IsInitialized stays false.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both are set together in OnInitialized, so either one being null means the store
        // connection is not ready.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductByID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                //在线商城不支持当前商品, 商品ID不正确
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                // Sent when the store does not know this ID or reports it as not purchasable. No
                // store callback follows in that case.
                EventService.Instance.GetEvent<Messages.PURCHASE_NO_PRODUCT>().Publish();
            }
        }
        else
        {
            // ... report the product look-up failure situation  
            Debug.LogError("BuyProductID FAIL. Not initialized.");
            // No purchase is attempted, so neither ProcessPurchase nor OnPurchaseFailed will fire
            // for this request.
            EventService.Instance.GetEvent<Messages.PURCHASE_NOT_INIT>().Publish();
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Callers get no event on this path or on the non-Apple path below; only a log line is
            // written.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.LogError("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }

    //购买商品回调
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Stays true unless Validate throws IAPSecurityException. Any other exception is not
        // caught here.
        bool validPurchase = true; // Presume valid for platforms with no R.V.

        // The receipt must match the store data and this app's bundle identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
            Application.identifier);

        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            // A Google Play receipt holds one product, while an Apple receipt can list several.
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        // An invalid receipt still returns Complete, so the store finishes the transaction and no
        // reward message is sent.
        if (!validPurchase)
        {
            return PurchaseProcessingResult.Complete;
        }

        //---------------------------------验证完成---------------------
        IAPItem product = null;
        // Matches on the general productID with ordinal, case-sensitive comparison. If IDs are
        // duplicated, the last matching entry wins.
        foreach (IAPItem iapItem in iapItems)
        {
            //appstore/android  productName 是一样的
            if (string.Equals(args.purchasedProduct.definition.id, iapItem.productID, StringComparison.Ordinal)) //购买成功后，获取该商品的ID值
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

                product = iapItem;
            }
        }

        // Consumable and NonConsumable both publish PURCHASE_SUCCESS. Subscription publishes
        // nothing.
        PurchaseInfo purchaseInfo = new PurchaseInfo();
        purchaseInfo.mIAPItem = product;
        purchaseInfo.purchaseEventArgs = args;

        //内购
        if (product.productType == ProductType.Consumable)  //消耗品
        {
            //发购买成功的消息
            EventService.Instance.GetEvent<Messages.PURCHASE_SUCCESS>().Publish(purchaseInfo);
        }
        else if (product.productType == ProductType.NonConsumable)  //非消耗品
        {
            // Same message as consumables, so subscribers tell them apart by mIAPItem.productType.
            EventService.Instance.GetEvent<Messages.PURCHASE_SUCCESS>().Publish(purchaseInfo);
        }
        else if (product.productType == ProductType.Subscription)  //订阅类型
        {
        }

        // Complete tells Unity IAP the purchase is finished and will not be delivered again.
        // Rewards must be granted inside the PURCHASE_SUCCESS handlers.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// 购买失败
    /// </summary>
    /// <param name="product">Product.</param>
    /// <param name="failureReason">Failure reason.</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Stays null when the failed product's ID is not in iapItems. PURCHASE_FAIL then carries
        // null.
        IAPItem product1 = null;
        foreach (IAPItem iapItem in iapItems)
        {
            //appstore/android  productName 是一样的
            if (string.Equals(product.definition.id, iapItem.productID, StringComparison.Ordinal))
            {
                product1 = iapItem;
            }
        }

        EventService.Instance.GetEvent<Messages.PURCHASE_FAIL>().Publish(product1);
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

}
