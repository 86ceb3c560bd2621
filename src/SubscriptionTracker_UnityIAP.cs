using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class SubscriptionTracker_UnityIAP : ISubscriptionTracker_UnityIAP
{
    private readonly int refreshSeconds;
    private readonly Action hardRefresh;

    public SubscriptionTracker_UnityIAP(int refreshSeconds, Action hardRefresh)
    {
        this.refreshSeconds = refreshSeconds;
        this.hardRefresh = hardRefresh;
    }

    public void Init(ConfigurationBuilder configBuilder, IStoreController storeController)
    {
    }

    public bool IsSubscriptionActive(InAppProduct product)
    {
        return false;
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
