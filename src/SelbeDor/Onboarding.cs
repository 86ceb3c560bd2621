/*
 * Defines a three-level tree of nested analytics types, Onboarding, then Milestones, then one
 * label type per tracked step, from app start through coloring, navigation and undo. Each label
 * class passes itself as the type argument of its generic base, so each label has its own closed
 * base type without any per-class code. Callers invoke the label's static LogEvent. It hands a
 * delegate wrapping Analytics.LogEvent to TryReportOneTimeEvent, so whether and when the event is
 * sent is decided there and not by the label.
 */
using CA;

namespace SelbeDor
{
    /// <summary>
    /// Inside the nested labels, unqualified CategoryName, ActionName and LabelName are found by C#
    /// name lookup: first in the label's own base chain, then in Milestones and Onboarding and
    /// their bases.
    /// </summary>
    public class Onboarding : AnalyticsCategory<Onboarding>
    {
        /// <summary>
        /// All labels below sit under this one action, so the events they send share CategoryName
        /// and ActionName and differ only in LabelName.
        /// </summary>
        public class Milestones : AnalyticsAction<Milestones>
        {
            public class AppStarted : AnalyticsLabel<AppStarted>
            {
                /// <summary>
                /// Takes no arguments. The event carries only the three names, so no picture, count
                /// or timing detail is attached.
                /// </summary>
                public static void LogEvent()
                {
                    // The anonymous delegate is not run here. Analytics.LogEvent executes only if
                    // TryReportOneTimeEvent invokes it, and any exception it throws surfaces
                    // inside that call.
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            /// <summary>
            /// The body is the same in every label. Adding a step means copying a class and
            /// changing its name and its type argument. The type argument must be the class itself
            /// so that the generic base is closed over the new type and not shared with another
            /// label.
            /// </summary>
            public class PictureOpened : AnalyticsLabel<PictureOpened>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            /// <summary>
            /// PictureZoomed and PinchZoomUsed are distinct labels. Calling one records nothing for
            /// the other, so a pinch that zooms needs both calls if both are wanted.
            /// </summary>
            public class PictureZoomed : AnalyticsLabel<PictureZoomed>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }

            public class PictureStartedColoring : AnalyticsLabel<PictureStartedColoring>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }

            public class PictureStartedColoringCorrectly : AnalyticsLabel<PictureStartedColoringCorrectly>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }

            /// <summary>
            /// The five percentage labels, 5, 10, 30, 50 and 80, are separate types with separate
            /// names. Nothing here measures progress, so the caller chooses which one to call. For
            /// example, at 35 percent the highest threshold passed is 30.
            /// </summary>
            public class PictureColoredPercentage5 : AnalyticsLabel<PictureColoredPercentage5>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }

            public class PictureColoredPercentage10 : AnalyticsLabel<PictureColoredPercentage10>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }

            public class PictureColoredPercentage30 : AnalyticsLabel<PictureColoredPercentage30>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }

            public class PictureColoredPercentage50 : AnalyticsLabel<PictureColoredPercentage50>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            public class PictureColoredPercentage80 : AnalyticsLabel<PictureColoredPercentage80>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }

            /// <summary>
            /// PictureFinished is independent of the percentage labels. Reaching 100 percent sends
            /// nothing unless this LogEvent is called too.
            /// </summary>
            public class PictureFinished : AnalyticsLabel<PictureFinished>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }

            /// <summary>
            /// Single-finger and two-finger drags are reported as two labels, so the caller has to
            /// tell them apart before calling.
            /// </summary>
            public class PictureMovedByDragSingleFinger : AnalyticsLabel<PictureMovedByDragSingleFinger>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            public class PictureMovedByDragDoubleFingers : AnalyticsLabel<PictureMovedByDragDoubleFingers>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }

            public class PinchZoomUsed : AnalyticsLabel<PinchZoomUsed>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            public class ContinuousColoringUsed : AnalyticsLabel<ContinuousColoringUsed>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            public class ColorInPaletteChanged : AnalyticsLabel<ColorInPaletteChanged>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            public class EraserSelected : AnalyticsLabel<EraserSelected>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            /// <summary>
            /// The tab labels cover category tabs in general plus the My Art and Sandbox tabs
            /// specifically. SandboxCreateArtClicked is a separate step from opening the Sandbox
            /// tab.
            /// </summary>
            public class CategoryTabChanged : AnalyticsLabel<CategoryTabChanged>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            public class MyArtTabClicked : AnalyticsLabel<MyArtTabClicked>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            public class SandboxTabClicked : AnalyticsLabel<SandboxTabClicked>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            public class SandboxCreateArtClicked : AnalyticsLabel<SandboxCreateArtClicked>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
            
            /// <summary>
            /// UndoUsed follows the same deferred pattern as every other label above.
            /// </summary>
            public class UndoUsed : AnalyticsLabel<UndoUsed>
            {
                public static void LogEvent()
                {
                    TryReportOneTimeEvent(delegate { Analytics.LogEvent(CategoryName, ActionName, LabelName); });
                }
            }
        }
    }
}
