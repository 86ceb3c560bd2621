/*
 * Reports player-level metrics under the PlayerInfo category: retention days, session time,
 * per-day engagement and per-picture mini sessions. Single numbers use the Analytics.LogEvent
 * overload taking an int, while two-field events build a dictionary with fixed string keys. Only
 * SessionTime flushes afterwards.
 */
using System.Collections.Generic;
using CA;

namespace SelbeDor
{
    public class PlayerInfo : AnalyticsCategory<PlayerInfo>
    {
        public class Retention : AnalyticsAction<Retention>
        {
            public static void LogEvent(int daysCount)
            {
                Analytics.LogEvent(CategoryName, ActionName, daysCount);
            }
        }

        public class SessionTime : AnalyticsAction<SessionTime>
        {
            public static void LogEvent(int sessionTime)
            {
                // The value is passed unchanged. No unit conversion or range check happens here,
                // so zero or negative numbers are sent as given.
                Analytics.LogEvent(CategoryName, ActionName, sessionTime);
                // Flushing right after logging includes this session-time event in whatever the
                // flush sends.
                Analytics.FlushAllEvents();
            }
        }

        public class Engagement : AnalyticsAction<Engagement>
        {
            public static void LogEvent(int day, int secondsSpentInDay)
            {
                // Both fields go into one event, so day and secondsSpentInDay stay paired, for
                // example day 3 with 540.
                var eventParams = new Dictionary<string, object> 
                {
                    { "day", day }, 
                    { "secondsSpentInDay", secondsSpentInDay }
                };
                
                Analytics.LogEvent(CategoryName, ActionName, eventParams);
            }
        }

        public class MiniSession : AnalyticsAction<MiniSession>
        {
            public static void LogEvent(string pictureID, int time)
            {
                // The picture ID and time share one event. A null pictureID is stored as a null
                // value under its key.
                var eventParams = new Dictionary<string, object> 
                {
                    { "pictureID", pictureID }, 
                    { "time", time } 
                };
                
                Analytics.LogEvent(CategoryName, ActionName, eventParams);
            }
        }
    }
}
