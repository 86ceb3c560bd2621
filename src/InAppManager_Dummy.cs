/*
 * Simulates a store without contacting any backend. Awake fills localizedPrices from the local
 * InAppDB, and BuyProduct starts a coroutine that shows the loading UI, waits, then randomly
 * succeeds or fails. A success grants the product, fires OnProductBought and shows the success
 * popup. Subscription products are also kept in activeSubscriptions for sixty seconds, and
 * IsSubscriptionActive reads that list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppManager_Dummy : InAppManager_Base
{
    [SerializeField]
    private float loadingTime = 1;

    /// <summary>
    /// The chance that a simulated purchase succeeds is passed to CommonMethods.RandomBool; a
    /// failed purchase shows the Unknown failure reason.
    /// </summary>
    [Range(0, 1)]
    [SerializeField]
    private float successProbability = 0.75f;

    /// <summary>
    /// The same product can appear more than once: buying a subscription twice within the window
    /// adds two entries, so it stays active until the later coroutine removes the last one.
    /// </summary>
    private List<InAppProduct> activeSubscriptions = new List<InAppProduct>();

    #region Mono Behaviour

    private void Awake()
    {
        DownloadLocalizedPrices();
    }

    #endregion

    #region InAppManager_Base Overrides

    public override void BuyProduct(InAppProduct product)
    {
        StartCoroutine(BuyProductSimulation(product));
    }

    public override bool IsSubscriptionActive(InAppProduct product)
    {
        return activeSubscriptions.Contains(product);
    }

    /// <summary>
    /// Restoring is not simulated, and false reports that no restore was started.
    /// </summary>
    public override bool RestorePurchases()
    {
        return false;
    }

    #endregion

    #region Private Methods

    private IEnumerator BuyProductSimulation(InAppProduct product)
    {
        ui.ShowLoadingObject();
        yield return new WaitForSeconds(loadingTime);

        bool success = CommonMethods.RandomBool(successProbability);
        if (success)
        {
            // Simulated purchases are never restores, so every success also shows the success
            // popup below.
            bool isRestoring = false;
            InAppGranter.GrantInApp(product, isRestoring);

            if (DBs.InAppDB.GetInAppInfo(product).ProductType == ProductType.Subscription)
            {
                StartCoroutine(ActivateAndExpireSubscription(product));
            }

            OnProductBought.Invoke(product, isRestoring);
            if (!isRestoring)
            {
                ui.ShowSuccessPopup(product);
            }
        }
        else
        {
            ui.ShowFailurePopup(PurchaseFailureReason.Unknown);
        }
    }

    private IEnumerator ActivateAndExpireSubscription(InAppProduct product)
    {
        activeSubscriptions.Add(product);
        yield return new WaitForSeconds(60);  // 1 minute to make tests
        activeSubscriptions.Remove(product);
    }

    private void DownloadLocalizedPrices()
    {
        localizedPrices = new Dictionary<InAppProduct, string>();
        foreach (InAppInfo inAppInfo in DBs.InAppDB.InAppInfos)
        {
            // Every price is shown as "$ " followed by the DB price text, whatever the device
            // locale.
            localizedPrices.Add(inAppInfo.Product, string.Format("$ " + inAppInfo.Price.GetPriceAsStringWith99()));
        }
    }

    #endregion
}
