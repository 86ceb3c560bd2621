using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Judges each subscription product of the store: active while the store holds a receipt for it. The store's
/// receipts are read when asked, so a refresh has nothing to do.
/// </summary>
public class SubscriptionTracker_UnityIAP : ISubscriptionTracker_UnityIAP
{
    private readonly HashSet<string> subscriptions = new HashSet<string>();
    private IStoreController storeController;

    public SubscriptionTracker_UnityIAP(int refreshSeconds, Action hardRefresh)
    {
    }

    public void Init(ConfigurationBuilder configBuilder, IStoreController storeController)
    {
        this.storeController = storeController;
        subscriptions.Clear();
        foreach (ProductDefinition definition in configBuilder.products)
        {
            if (definition.type == ProductType.Subscription)
            {
                subscriptions.Add(definition.id);
            }
        }
    }

    public bool IsSubscriptionActive(InAppProduct product)
    {
        InAppInfo info = DBs.InAppDB.GetInAppInfo(product);
        if (info == null || !subscriptions.Contains(info.ProductID))
        {
            return false;
        }
        Product stored = storeController.products.WithID(info.ProductID);
        return stored != null && stored.hasReceipt;
    }

    public void RefreshSubscriptions()
    {
    }

    public void RefreshSubscriptionsIfRequiredTimePassed()
    {
    }

    public void RefreshSubscriptionAfterPurchase(IPurchaseReceipt productReceipt)
    {
    }
}
