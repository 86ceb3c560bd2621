using System;

public interface IInAppManager
{
    void BuyProduct(InAppProduct product);
    bool IsSubscriptionActive(InAppProduct product);
    bool RestorePurchases();
    string GetLocalizedPrice(InAppProduct product);
    void RegisterToOnProductBought(Action<InAppProduct, bool> action);
    void UnregisterFromOnProductBought(Action<InAppProduct, bool> action);
}
