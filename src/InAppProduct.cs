public enum InAppProduct
{
    VipAccess,
    SubscriptionWeekly
}
