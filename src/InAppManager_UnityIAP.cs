/*
 * Connects the game's product database to Unity IAP. Awake creates the subscription tracker and
 * registers every InAppDB product with the store. Once Unity IAP calls OnInitialized, the
 * controller is stored, prices and Apple promotions are set up, and subscriptions refresh every
 * sixty seconds. BuyProduct starts a store purchase and raises isBuyingProduct; the store answers
 * through ProcessPurchase, which validates the receipt, grants the product and clears the flag, or
 * through OnPurchaseFailed. Purchases that arrive while the flag is down are handled as restores.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class InAppManager_UnityIAP : InAppManager_Base, IStoreListener
{
    /// <summary>
    /// Kept after initialization because subscriptionTracker.Init later needs the same builder.
    /// </summary>
    private ConfigurationBuilder configBuilder;
    private IStoreController storeController;
    private IExtensionProvider storeExtensionProvider;
    private ISubscriptionTracker_UnityIAP subscriptionTracker;

    /// <summary>
    /// Set just before InitiatePurchase and cleared in ProcessPurchase and OnPurchaseFailed;
    /// ProcessPurchase uses it to tell a purchase the user started from one the store delivers on
    /// its own, such as a restore.
    /// </summary>
    private bool isBuyingProduct;

    private const int REFRESH_SUBSCRIPTIONS_EVERY_SECONDS = 60;

    #region Mono Behaviour

    private void Awake()
    {
        // The tracker receives HardRefresh as a callback, and on Apple devices that callback makes
        // the next pause quit the app.
        subscriptionTracker = new SubscriptionTracker_UnityIAP(REFRESH_SUBSCRIPTIONS_EVERY_SECONDS, HardRefresh);

        // storeController is only assigned in OnInitialized, so on a fresh component it is null
        // here and initialization starts.
        if (storeController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// On resume, subscriptions refresh only if the tracker's interval has passed. On pause, a flag
    /// raised by HardRefresh closes the app; it is cleared first so that only one pause quits.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            RefreshSubscriptionsIfRequiredTimePassed();
        }
        else if (DeviceData.SubscriptionsShouldQuitApplicationWhenPaused)
        {
            DeviceData.SubscriptionsShouldQuitApplicationWhenPaused = false;
            Debug.Log("Subscriptions. Application.Quit");
            Application.Quit();
        }
    }

    #endregion

    #region Monitor In-App Transactions

    private bool IsInitialized()
    {
        return storeController != null && storeExtensionProvider != null;
    }

    private void InitializePurchasing()
    {
        // "If IsInitialized()",  no need to re-initialize UnityIAP multiple times.
        if (!IsInitialized())
        {
            configBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (InAppInfo inAppInfo in DBs.InAppDB.InAppInfos)
            {
                // Each product is registered under its store ID and type, and Unity IAP answers
                // asynchronously through OnInitialized or OnInitializeFailed.
                configBuilder.AddProduct(inAppInfo.ProductID, inAppInfo.ProductType);
            }

            UnityPurchasing.Initialize(this, configBuilder);
        }
    }

    #endregion

    #region InAppManager_Base Overrides

    public override void BuyProduct(InAppProduct product)
    {
        // Maps the game product to its store ID; the private overload handles a null ID with a
        // ProductUnavailable popup.
        BuyProduct(DBs.InAppDB.GetProductID(product));
    }

    public override bool IsSubscriptionActive(InAppProduct product)
    {
        // Before Awake has run the tracker is null, and every product then counts as inactive.
        if (subscriptionTracker != null)
            return subscriptionTracker.IsSubscriptionActive(product);
        return false;
    }

    public override bool RestorePurchases()
    {
        // "If IsInitialized()", no need to redo it.
        if (IsInitialized())
        {
            // Restore purchases for iOS
            if (PlatformRecognition.IsAppleDevice)
            {
                Debug.Log("RestorePurchases. Start");
                // Fetch the Apple store-specific subsystem, and call Restore. Wrap in a check if the platform is iOS
                IAppleExtensions apple = storeExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions(result =>
                {
                    Debug.Log("RestorePurchases. Continuing: " + result + ". If no further messages, no purchases available to restore.");
                });

                // True means a restore request was sent, not that anything was restored; restored
                // items come back through ProcessPurchase with isRestoring true, because
                // isBuyingProduct is false.
                return true;
            }
            // Restore purchases for any other platform
            else
            {
                Debug.Log("RestorePurchases. Not supported on this platform. Current platform:" + Application.platform);
                return false;
            }
        }
        // When calling to IAPManager.BuyProduct(InAppProduct product), we always check if is Initialized, and don't continue if it isn't.
        else
        {
            Debug.LogError("RestorePurchases. Called when InAppManager is not initialized");
            return false;
        }
    }

    #endregion

    #region Private Methods

    private void BuyProduct(string productId)
    {
        if (productId != null)
        {
            // Buy the consumable product using its general identifier. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
            if (IsInitialized())
            {
                Product product = storeController.products.WithID(productId);

                // A missing or unavailable product is only logged, with no popup and no loading
                // object.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log("BuyProduct. Purchasing product asychronously:" + product.definition.id);

                    // The loading object is shown before the asynchronous purchase starts, and
                    // ProcessPurchase or OnPurchaseFailed reports the outcome later.
                    ui.ShowLoadingObject();

                    isBuyingProduct = true;
                    storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.LogError("BuyProduct. Product either is not found or is not available for purchase. Product id: " + productId);
                }
            }
            else
            {
                ui.ShowFailurePopup(PurchaseFailureReason.PurchasingUnavailable);
                Debug.LogError("BuyProduct. Called when InAppManager is not initialized");
            }
        }
        else
        {
            ui.ShowFailurePopup(PurchaseFailureReason.ProductUnavailable);
            Debug.LogError("BuyProduct. Product id is null");
        }
    }
    #endregion

    #region IStoreListener Callbacks

    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized. Success");

        storeController = controller;
        storeExtensionProvider = extensions;

        // These steps read storeController, so they must come after it is assigned above;
        // DownloadLocalizedPrices would throw while it is null.
        UpdateApplePromotionalIAP(controller, extensions);
        DownloadLocalizedPrices();
        subscriptionTracker.Init(configBuilder, storeController);

        // One immediate refresh, after which the coroutine repeats the time-gated refresh every
        // sixty seconds for the rest of the component's life.
        RefreshSubscriptions();

        StartCoroutine(RefreshSubscriptionsEverySeconds());
    }

    void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("OnInitializeFailed. InitializationFailureReason:" + error);
    }

    // syntax for guided (initiated by user) in-app purchases:

    // https://docs.unity3d.com/Manual/UnityIAPCheckingConsumableReceipts.html

    PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs args)
    {
        // Convert from Unity IAP type to CrimsonAttack type
        InAppProduct product = DBs.InAppDB.GetProductByID(args.purchasedProduct.definition.id);
        ProductType productType = DBs.InAppDB.GetInAppInfo(product).ProductType;
        // For example, a restore on iOS calls this with no purchase started, so isBuyingProduct is
        // false and isRestoring is true; the product is granted without the analytics event or the
        // success popup.
        bool isRestoring = !isBuyingProduct;

        // guided in-app purchses can be processed if a receipt is valid.
        if (CheckIfIsPurchaseValidAndRefreshSubscriptions(args))
        {
            InAppGranter.GrantInApp(product, isRestoring);
            OnProductBought.Invoke(product, isRestoring);
            if (!isRestoring)
            {
                SelbeDor.Transaction.InApp.LogEvent(product);
                ui.ShowSuccessPopup(product);
            }

            Debug.Log("ProcessPurchase. Product:" + args.purchasedProduct.definition.id + "   IsRestoring: " + isRestoring);
        }
        else
        {
            ui.ShowFailurePopup(PurchaseFailureReason.SignatureInvalid);
            Debug.LogError("ProcessPurchase. Receipt is invalid.");
        }

        // Complete is returned for valid and invalid receipts alike, so Unity IAP treats the
        // transaction as finished in both cases.
        isBuyingProduct = false;
        return PurchaseProcessingResult.Complete;
    }

    void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Clearing the flag here keeps a later store-initiated ProcessPurchase from being mistaken
        // for a user purchase.
        isBuyingProduct = false;
        ui.ShowFailurePopup(failureReason);
        Debug.Log(string.Format("OnPurchaseFailed: Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    #endregion

    #region Promotional unguided in-app purchases (Apple)

    // https://stackoverflow.com/questions/43701320/setstorepromotionorder-gets-called-but-app-store-does-not-show-iap


    private void UpdateApplePromotionalIAP(IStoreController controller, IExtensionProvider extensions)
    {
        if (PlatformRecognition.IsIOSMobile)
        {
            IAppleExtensions appleExtensions = extensions.GetExtension<IAppleExtensions>();

            List<Product> visibleInAppProductList = GetProductList(controller,
                DBs.InAppDB.InAppInfos.Select(x => x.Product).ToList());

            // Sorting by a random key from 0 to 99 shuffles the list, so the promotion order
            // changes each time the store initializes on iOS; equal keys keep their original
            // relative order.
            List<Product> orderedVisibleInAppProductList = visibleInAppProductList.OrderBy(x => Random.Range(0, 100)).ToList();

            List<Product> notAvailableInAppProductList = GetProductList(controller,
                StoredDataHelper.GetInAppsAvailableToBuy());

            appleExtensions.SetStorePromotionOrder(orderedVisibleInAppProductList);

            // Every product from InAppDB is hidden first, and only those returned by
            // StoredDataHelper.GetInAppsAvailableToBuy are then shown, so for products in both
            // lists the later Show wins.
            foreach (Product product in visibleInAppProductList)
            {
                appleExtensions.SetStorePromotionVisibility(product, AppleStorePromotionVisibility.Hide);
            }

            foreach (Product product in notAvailableInAppProductList)
            {
                appleExtensions.SetStorePromotionVisibility(product, AppleStorePromotionVisibility.Show);
            }
        }
    }

    private List<Product> GetProductList(IStoreController controller, List<InAppProduct> inAppProducts)
    {
        // The result has the same order and count as the input, with one Product per InAppProduct
        // looked up by its store ID.
        List<string> productIdList = inAppProducts.Select(x => DBs.InAppDB.GetProductID(x)).ToList();

        List<Product> products = productIdList.Select(x => controller.products.WithID(x)).ToList();

        return products;
    }

    private void DownloadLocalizedPrices()
    {
        localizedPrices = new Dictionary<InAppProduct, string>();
        foreach (InAppInfo inAppInfo in DBs.InAppDB.InAppInfos)
        {
            ProductMetadata metadata = storeController.products.WithID(inAppInfo.ProductID).metadata;
            // For example, a localizedPrice of 0.99 with currency code USD is stored as "0.99
            // USD", with the decimal formatted in the current culture. Dictionary.Add throws if
            // two InAppInfos share a Product.
            localizedPrices.Add(inAppInfo.Product, metadata.localizedPrice.ToString() + " " + metadata.isoCurrencyCode);
        }
    }

    #endregion

    #region Check If Receipt Is Valid

    private bool CheckIfIsPurchaseValidAndRefreshSubscriptions(PurchaseEventArgs args)
    {
        // In the Editor, receipts are not checked and every purchase counts as valid.
        if (!Application.isEditor)
        {
            if (PlatformRecognition.IsAndroidDevice || PlatformRecognition.IsAppleDevice)
            {
                // The validator is built from the Google Play and Apple tangle data plus the
                // application identifier.
                var validator = new CrossPlatformValidator(
                      GooglePlayTangle.Data(),
                      AppleTangle.Data(),
                      Application.identifier);

                try
                {
                    // On Google Play, result has a single product ID.
                    // On Apple stores, receipts contain multiple products.
                    IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
                    string purchasedStoreId = args.purchasedProduct.definition.storeSpecificId;
                    string purchasedId = args.purchasedProduct.definition.id;
                    bool containsPurchasedProduct = false;
                    // We list the receipt(s) and look for the purchased product among them
                    foreach (IPurchaseReceipt productReceipt in result ?? new IPurchaseReceipt[0])
                    {
                        Debug.Log(string.Format("Product receipt: productID={0} purchaseDate={1} transactionID={2}",
                              productReceipt.productID, productReceipt.purchaseDate, productReceipt.transactionID));

                        // A receipt matches on either the store-specific ID or the general product
                        // ID.
                        if (productReceipt.productID == purchasedStoreId || productReceipt.productID == purchasedId)
                        {
                            containsPurchasedProduct = true;
                        }

                        RefreshSubscriptionAfterPurchase(productReceipt);
                    }

                    if (!containsPurchasedProduct)
                    {
                        Debug.LogError("Cannot validate purchase. Receipt does not contain the purchased product: " + purchasedStoreId);
                    }

                    return containsPurchasedProduct;
                }
                catch (IAPSecurityException)
                {
                    // A receipt that fails the signature check throws IAPSecurityException, and
                    // the purchase is rejected.
                    Debug.LogError("Cannot validate purchase. Cheater/Hacker detected");
                    return false;
                }
            }
            else
            {
                Debug.LogError("Cannot validate purchase. Not supported platform");
                return true;
            }
        }
        else
        {
            // No validation in Editor
            return true;
        }
    }

    #endregion

    #region Subscriptions

    private void RefreshSubscriptions()
    {
        if (subscriptionTracker != null)
            subscriptionTracker.RefreshSubscriptions();
    }

    private void RefreshSubscriptionsIfRequiredTimePassed()
    {
        if (subscriptionTracker != null)
            subscriptionTracker.RefreshSubscriptionsIfRequiredTimePassed();
    }

    private void RefreshSubscriptionAfterPurchase(IPurchaseReceipt productReceipt)
    {
        if (subscriptionTracker != null)
            subscriptionTracker.RefreshSubscriptionAfterPurchase(productReceipt);
    }

    private IEnumerator RefreshSubscriptionsEverySeconds()
    {
        // This loop has no exit; it runs until the GameObject is deactivated or destroyed.
        while (true)
        {
            yield return new WaitForSeconds(REFRESH_SUBSCRIPTIONS_EVERY_SECONDS);

            RefreshSubscriptionsIfRequiredTimePassed();
        }
    }

    private void HardRefresh()
    {
        if (PlatformRecognition.IsAndroidDevice)
        {
        }
        else if (PlatformRecognition.IsAppleDevice)
        {
            // The flag is read in OnApplicationPause, which quits the app at the next pause.
            DeviceData.SubscriptionsShouldQuitApplicationWhenPaused = true;
        }
    }

    #endregion
}
