/*
 * Groups miscellaneous analytics under the Other category: an installed-app report, a
 * dropped-events count, app focus changes and a bare test event. None of them goes through a
 * one-time guard, so each LogEvent call reaches Analytics.LogEvent directly.
 */
using System.Collections.Generic;
using CA;

namespace SelbeDor
{
    public class Other : AnalyticsCategory<Other>
    {
        public class InstalledAppsReporter : AnalyticsAction<InstalledAppsReporter>
        {
            public static void LogEvent(string appBundleID)
            {
                // The bundle ID travels as a named parameter under the fixed key "appBundleID". A
                // null argument is stored as a null value.
                var eventParams = new Dictionary<string, object> { { "appBundleID", appBundleID } };

                Analytics.LogEvent(CategoryName, ActionName, eventParams);
                // The flush runs right after logging, so whatever it does also covers this event.
                Analytics.FlushAllEvents(); 
            }            
        }
        
        public class MicroAnalyticsEventsDropped : AnalyticsAction<MicroAnalyticsEventsDropped>
        {
            public static void LogEvent(int eventsDroppedCount)
            {
                // The count is passed through the int-value overload, not a parameter dictionary,
                // so it carries no key name.
                Analytics.LogEvent(CategoryName, ActionName, eventsDroppedCount);
            }
        }
        
        public class AppFocus : AnalyticsAction<AppFocus>
        {
            /// <summary>
            /// Maximized and Minimized share the AppFocus action and differ only by label.
            /// </summary>
            public class Maximized : AnalyticsLabel<Maximized>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            
            public class Minimized : AnalyticsLabel<Minimized>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }

        public class Test : AnalyticsAction<Test>
        {
            public static void LogEvent()
            {
                // Sends only category and action, with no label, value or parameters.
                Analytics.LogEvent(CategoryName, ActionName);
            }
        }
    }
}
