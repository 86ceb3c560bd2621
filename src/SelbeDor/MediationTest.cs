/*
 * Groups event-logging entry points into three levels of nesting: category, ad action and label.
 * Each innermost class logs one event by passing the inherited CategoryName, ActionName and
 * LabelName to Analytics.LogEvent. The outer class sets the category through its generic argument,
 * and each nested action and label class passes itself as its own type argument, so every label's
 * names come from the generic bases rather than from state in this file. No instance is created or
 * shared; callers invoke the static LogEvent on the label for the event that happened.
 */
using Firebase.Analytics;
using System.Collections.Generic;

namespace SelbeDor
{

    public class MediationTest : CA.AnalyticsCategory<MediationTest>
    {
        /// <summary>
        /// Label classes with the same name, such as Closed and Clicked, appear under several
        /// actions. They stay distinct types because each is nested in a different action, so
        /// callers must qualify them, e.g. MediationTest.IronSource_Interstitial.Closed versus
        /// MediationTest.IronSource_Rewarded.Closed.
        /// </summary>
        public class IronSource_Interstitial : CA.AnalyticsCategory<MediationTest>.AnalyticsAction<IronSource_Interstitial>
        {
            /// <summary>
            /// The unqualified AnalyticsLabel&lt;Closed&gt; is found through this action's base
            /// type, so it is the label type nested in
            /// CA.AnalyticsCategory&lt;MediationTest&gt;.AnalyticsAction&lt;IronSource_Interstitial&gt;.
            /// </summary>
            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            public class ShowAd : AnalyticsLabel<ShowAd>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            public class ShowAdFailed : AnalyticsLabel<ShowAdFailed>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class Fetched : AnalyticsLabel<Fetched>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            /// <summary>
            /// Unlike the labels that take no arguments, this one attaches the caller's count as a
            /// single parameter keyed fetchFailedCount. A new dictionary is built on each call, so
            /// passing 3 logs one event with fetchFailedCount = 3.
            /// </summary>
            public class FetchFailed : AnalyticsLabel<FetchFailed>
            {
                public static void LogEvent(int fetchFailedCount)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>() {
                        {"fetchFailedCount",fetchFailedCount },
                    };

                    Analytics.LogEvent(CategoryName, ActionName, LabelName,parameters);
                }
            }
            /// <summary>
            /// Uses the same parameter key as FetchFailed, so the two events differ only in
            /// LabelName and reports on both can read the count the same way.
            /// </summary>
            public class FetchFailedNoInternet : AnalyticsLabel<FetchFailedNoInternet>
            {
                public static void LogEvent(int fetchFailedCount)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>() {
                        {"fetchFailedCount",fetchFailedCount },
                    };

                    Analytics.LogEvent(CategoryName, ActionName, LabelName, parameters);
                }
            }
        }
        /// <summary>
        /// ShowVideo, ShowFailed, Closed and Loaded take a float and pass it as the fourth argument
        /// of Analytics.LogEvent instead of a parameter dictionary; the fetch-failure labels use
        /// the dictionary form and Clicked takes no argument.
        /// </summary>
        public class IronSource_Rewarded : CA.AnalyticsCategory<MediationTest>.AnalyticsAction<IronSource_Rewarded>
        {
            public class ShowVideo : AnalyticsLabel<ShowVideo>
            {
                public static void LogEvent(float value)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName, value);
                }
            }
            public class ShowFailed : AnalyticsLabel<ShowFailed>
            {
                public static void LogEvent(float value)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName, value);
                }
            }
            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent(float value)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName, value);
                }
            }

            public class Loaded : AnalyticsLabel<Loaded>
            {
                public static void LogEvent(float value)
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName, value);
                }
            }

            public class FetchFailed : AnalyticsLabel<FetchFailed>
            {
                public static void LogEvent(int fetchFailedCount)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>() {
                        {"fetchFailedCount",fetchFailedCount },
                    };

                    Analytics.LogEvent(CategoryName, ActionName, LabelName, parameters);
                }
            }
            public class FetchFailedNoInternet : AnalyticsLabel<FetchFailedNoInternet>
            {
                public static void LogEvent(int fetchFailedCount)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>() {
                        {"fetchFailedCount",fetchFailedCount },
                    };

                    Analytics.LogEvent(CategoryName, ActionName, LabelName, parameters);
                }
            }

            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }
        /// <summary>
        /// Banner labels take no arguments and log only the three names.
        /// </summary>
        public class IronSource_Banner : CA.AnalyticsCategory<MediationTest>.AnalyticsAction<IronSource_Banner>
        {
            public class AvailableInSession : AnalyticsLabel<AvailableInSession>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }
    }


}
