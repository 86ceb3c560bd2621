/*
 * Logs monetisation events: rewarded video and interstitial send only category and action names,
 * while InApp also reports the product and its price.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelbeDor
{
    public class Transaction : CA.AnalyticsCategory<Transaction>
    {
        public class RewardedVideo : AnalyticsAction<RewardedVideo>
        {
            public static void LogEvent()
            {
                Analytics.LogEvent(CategoryName, ActionName);
            }
        }
        public class Interstitial : AnalyticsAction<Interstitial>
        {
            public static void LogEvent()
            {
                Analytics.LogEvent(CategoryName, ActionName);
            }
        }
        public class InApp : AnalyticsAction<InApp>
        {
            /// <summary>
            /// The price comes from DBs.InAppDB at logging time rather than from the caller, so it
            /// reflects whatever that lookup returns when the event fires.
            /// </summary>
            public static void LogEvent(InAppProduct product)
            {
                var eventParameters = new Dictionary<string, object>()
                    {
                        { "product", product },
                        { "price", DBs.InAppDB.GetInAppInfo(product).Price },
                    };
                Analytics.LogEvent(CategoryName, ActionName, eventParameters);
            }
        }
    }
}
