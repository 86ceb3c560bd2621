using System;
using UnityEngine;

namespace CA
{
    /// <summary>
    /// Names an analytics event by type: the category, action and label classes' own names.
    /// </summary>
    public class AnalyticsCategory<TCategory>
    {
        public static string CategoryName => typeof(TCategory).Name;

        public class AnalyticsAction<TAction>
        {
            public static string ActionName => typeof(TAction).Name;

            public class AnalyticsLabel<TLabel>
            {
                public static string LabelName => typeof(TLabel).Name;

                /// <summary>
                /// Runs report only the first time ever for this label (remembered in PlayerPrefs).
                /// </summary>
                public static void TryReportOneTimeEvent(Action report)
                {
                    string key = "CA.OneTimeEvent." + CategoryName + "." + ActionName + "." + LabelName;
                    if (PlayerPrefs.GetInt(key, 0) == 0)
                    {
                        PlayerPrefs.SetInt(key, 1);
                        report();
                    }
                }
            }
        }
    }
}
