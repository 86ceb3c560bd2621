using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public interface ISubscriptionTracker_UnityIAP
{
    void Init(ConfigurationBuilder configBuilder, IStoreController storeController);
    bool IsSubscriptionActive(InAppProduct product);
    void RefreshSubscriptions();
    void RefreshSubscriptionsIfRequiredTimePassed();
    void RefreshSubscriptionAfterPurchase(IPurchaseReceipt productReceipt);
}
