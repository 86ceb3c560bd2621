using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Judges each subscription product of the store: active while the store holds a receipt for it.
/// </summary>
public class SubscriptionTracker_UnityIAP : ISubscriptionTracker_UnityIAP
{
    private readonly int refreshSeconds;
    private readonly Dictionary<string, bool> active = new Dictionary<string, bool>();
    private readonly Dictionary<string, string> judgedReceipts = new Dictionary<string, string>();
    private IStoreController storeController;
    private float lastRefreshTime;

    public SubscriptionTracker_UnityIAP(int refreshSeconds, Action hardRefresh)
    {
        this.refreshSeconds = refreshSeconds;
    }

    public void Init(ConfigurationBuilder configBuilder, IStoreController storeController)
    {
        this.storeController = storeController;
        active.Clear();
        judgedReceipts.Clear();
        foreach (ProductDefinition definition in configBuilder.products)
        {
            if (definition.type == ProductType.Subscription)
            {
                active[definition.id] = false;
                judgedReceipts[definition.id] = null;
            }
        }
    }

    public bool IsSubscriptionActive(InAppProduct product)
    {
        InAppInfo info = DBs.InAppDB.GetInAppInfo(product);
        if (info == null || !active.ContainsKey(info.ProductID))
        {
            return false;
        }
        // A receipt not judged yet comes from a purchase or restore since the last refresh.
        if (ReceiptOf(info.ProductID) != judgedReceipts[info.ProductID])
        {
            Refresh(info.ProductID);
        }
        return active[info.ProductID];
    }

    public void RefreshSubscriptions()
    {
        foreach (string id in active.Keys.ToList())
        {
            Refresh(id);
        }
        lastRefreshTime = Time.unscaledTime;
    }

    public void RefreshSubscriptionsIfRequiredTimePassed()
    {
        if (storeController != null && Time.unscaledTime - lastRefreshTime >= refreshSeconds)
        {
            RefreshSubscriptions();
        }
    }

    public void RefreshSubscriptionAfterPurchase(IPurchaseReceipt productReceipt)
    {
        Product product = storeController.products.all.FirstOrDefault(p =>
            p.definition.id == productReceipt.productID || p.definition.storeSpecificId == productReceipt.productID);
        if (product == null || !active.ContainsKey(product.definition.id))
        {
            return;
        }
        Refresh(product.definition.id);
    }

    private string ReceiptOf(string id)
    {
        Product product = storeController.products.WithID(id);
        return product != null && product.hasReceipt ? product.receipt : null;
    }

    private void Refresh(string id)
    {
        string receipt = ReceiptOf(id);
        judgedReceipts[id] = receipt;
        active[id] = receipt != null;
    }
}
