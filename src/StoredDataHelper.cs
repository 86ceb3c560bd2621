/*
 * Static helpers over purchase state, reading and writing the bought-products list in DeviceData,
 * checking the subscription and reading the experiment banner flags.
 */
using System.Collections.Generic;
using System.Linq;

public class StoredDataHelper
{
    public static void AddBoughtProduct(InAppProduct product)
    {
        // Read, append and assign back through the setter; no duplicate check, so adding a product
        // twice stores it twice.
        List<InAppProduct> inAppsBought = DeviceData.InAppsBought;
        inAppsBought.Add(product);
        DeviceData.InAppsBought = inAppsBought;
    }

    public static bool IsInAppBought(InAppProduct product)
    {
        List<InAppProduct> inAppProducts = DeviceData.InAppsBought;
        return inAppProducts.Contains(product);
    }

    public static bool HasVipAccess() => IsInAppBought(InAppProduct.VipAccess);

    /// <summary>
    /// Ad-free while the weekly subscription is active or VIP access was bought.
    /// </summary>
    public static bool HasNoAds() =>
    InAppManager.Instance.IsSubscriptionActive(InAppProduct.SubscriptionWeekly) ||
    IsInAppBought(InAppProduct.VipAccess);

    public static bool SupportBanner() => ExpData.TopBanner || ExpData.BottomBanner;

    /// <summary>
    /// Every product listed in InAppDB, whether bought or not.
    /// </summary>
    public static List<InAppProduct> GetInAppsAvailableToBuy()
    {
        return DBs.InAppDB.InAppInfos.Select(x => x.Product).ToList();
    }
}
