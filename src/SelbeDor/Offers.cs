/*
 * Declares offer-related analytics events as a nested hierarchy of category, action and label,
 * where each label's static LogEvent sends only the inherited CategoryName, ActionName and
 * LabelName to Analytics.LogEvent. The two bottom-popup actions carry Displayed, Skipped and
 * Collected labels, and the two interstitial actions carry just Collected.
 */
using Firebase.Analytics;

namespace SelbeDor
{

    public class Offers : CA.AnalyticsCategory<Offers>
    {

        /// <summary>
        /// Displayed, Skipped and Collected here are separate types from the labels of the same
        /// name under BottomPopupFacebook, so each must be reached through its own action, e.g.
        /// Offers.BottomPopupInstagram.Collected.
        /// </summary>
        public class BottomPopupInstagram : CA.AnalyticsCategory<Offers>.AnalyticsAction<BottomPopupInstagram>
        {
            /// <summary>
            /// The base type is written out in full here, while the interstitial labels below use
            /// the short AnalyticsLabel&lt;T&gt;. Both name the same nested generic type, since the
            /// short form is found through the enclosing action's base class.
            /// </summary>
            public class Displayed : CA.AnalyticsCategory<Offers>.AnalyticsAction<BottomPopupInstagram>.AnalyticsLabel<Displayed>
            {
                public static void LogEvent(GameMode gameMode)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            public class Skipped : CA.AnalyticsCategory<Offers>.AnalyticsAction<BottomPopupInstagram>.AnalyticsLabel<Skipped>
            {
                public static void LogEvent(GameMode gameMode)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            public class Collected : CA.AnalyticsCategory<Offers>.AnalyticsAction<BottomPopupInstagram>.AnalyticsLabel<Collected>
            {
                public static void LogEvent(GameMode gameMode)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }

        public class BottomPopupFacebook : CA.AnalyticsCategory<Offers>.AnalyticsAction<BottomPopupFacebook>
        {
            public class Displayed : CA.AnalyticsCategory<Offers>.AnalyticsAction<BottomPopupFacebook>.AnalyticsLabel<Displayed>
            {
                public static void LogEvent(GameMode gameMode)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            public class Skipped : CA.AnalyticsCategory<Offers>.AnalyticsAction<BottomPopupFacebook>.AnalyticsLabel<Skipped>
            {
                public static void LogEvent(GameMode gameMode)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            public class Collected : CA.AnalyticsCategory<Offers>.AnalyticsAction<BottomPopupFacebook>.AnalyticsLabel<Collected>
            {
                public static void LogEvent(GameMode gameMode)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }

        public class InterstitialWhenPictureOpened : CA.AnalyticsCategory<Offers>.AnalyticsAction<InterstitialWhenPictureOpened>
        {
            public class Collected : AnalyticsLabel<Collected>
            {
                public static void LogEvent(GameMode gameMode)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

        }

        /// <summary>
        /// Its Collected label has the same name as InterstitialWhenPictureOpened.Collected but
        /// inherits its names through AnalyticsAction&lt;InterstitialWhenReturnedFromBG&gt;, so any
        /// difference between the two logged events comes from that type argument.
        /// </summary>
        public class InterstitialWhenReturnedFromBG : CA.AnalyticsCategory<Offers>.AnalyticsAction<InterstitialWhenReturnedFromBG>
        {
            public class Collected : AnalyticsLabel<Collected>
            {
                public static void LogEvent(GameMode gameMode)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }
    }


}
