/*
 * Groups analytics events about a player's work on a picture as nested types, so each event is
 * reached as PlayerPerformance.Picture.<Label>.LogEvent and sends the CategoryName, ActionName and
 * LabelName values visible through its generic base types. Every label under Picture except
 * UndoUsed attaches the picture's ID under the key "pictureID", so events for one picture can be
 * matched across opening, coloring progress, finishing and closing. Callers only invoke static
 * methods, and no state is kept here between calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelbeDor
{
    public class PlayerPerformance : CA.AnalyticsCategory<PlayerPerformance>
    {
        public class Picture : AnalyticsAction<Picture>
        {
            public class Opened : AnalyticsLabel<Opened>
            {
                public static void LogEvent(string pictureID)
                {
                    var eventParameters = new Dictionary<string, object>()
                    {
                        { "pictureID", pictureID },
                    };
                    Analytics.LogEvent(CategoryName, ActionName, LabelName, eventParameters);
                }
            }
            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent(string pictureID)
                {
                    var eventParameters = new Dictionary<string, object>()
                    {
                        { "pictureID", pictureID },
                    };
                    Analytics.LogEvent(CategoryName, ActionName, LabelName, eventParameters);
                }
            }
            public class StartedColoringCorrectly : AnalyticsLabel<StartedColoringCorrectly>
            {
                public static void LogEvent(string pictureID)
                {
                    var eventParameters = new Dictionary<string, object>()
                    {
                        { "pictureID", pictureID },
                    };
                    Analytics.LogEvent(CategoryName, ActionName, LabelName, eventParameters);
                }
            }
            public class CompletedPercentage : AnalyticsLabel<CompletedPercentage>
            {
                /// <summary>
                /// The percentage is passed through as an int with no range check, so a caller
                /// reporting 50 logs {"pictureID": id, "percentage": 50}, and the scale of the
                /// value is whatever the caller uses.
                /// </summary>
                public static void LogEvent(string pictureID, int percentage)
                {
                    var eventParameters = new Dictionary<string, object>()
                    {
                        { "pictureID", pictureID },
                        { "percentage", percentage },
                    };
                    Analytics.LogEvent(CategoryName, ActionName, LabelName, eventParameters);
                }
            }
            public class FinishedColoring : AnalyticsLabel<FinishedColoring>
            {
                public static void LogEvent(string pictureID)
                {
                    var eventParameters = new Dictionary<string, object>()
                    {
                        { "pictureID", pictureID },
                    };
                    Analytics.LogEvent(CategoryName, ActionName, LabelName, eventParameters);
                }
            }
            public class UndoUsed : AnalyticsLabel<UndoUsed>
            {
                /// <summary>
                /// Uses the overload without a parameter dictionary, so undo events carry no
                /// picture ID and cannot be tied to a specific picture.
                /// </summary>
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }
    }
}
