using CA;

namespace SelbeDor
{
    public class Premium : AnalyticsCategory<Premium>
    {
        public class PopupAtStart : AnalyticsAction<PopupAtStart>
        {
            public class Displayed : AnalyticsLabel<Displayed>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class BuyVipClicked : AnalyticsLabel<BuyVipClicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class SubscribeClicked : AnalyticsLabel<SubscribeClicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class VideoClicked : AnalyticsLabel<VideoClicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class DetailsClicked : AnalyticsLabel<DetailsClicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }

        public class PopupInScroll : AnalyticsAction<PopupInScroll>
        {
            public class Displayed : AnalyticsLabel<Displayed>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class BuyVipClicked : AnalyticsLabel<BuyVipClicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class SubscribeClicked : AnalyticsLabel<SubscribeClicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class VideoClicked : AnalyticsLabel<VideoClicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class DetailsClicked : AnalyticsLabel<DetailsClicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }

        public class InGameplay : AnalyticsAction<InGameplay>
        {
            public class VideoClicked : AnalyticsLabel<VideoClicked>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

            public class VideoExpired : AnalyticsLabel<VideoExpired>
            {
                public static void LogEvent()
                {
                    Analytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }
    }
}
