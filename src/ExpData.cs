/*
 * Static shortcuts that read settings for the active experiment variation from the experiment
 * manager singleton. Each access calls GetData. That call reuses the manager's cached data while
 * the active variation index is unchanged, and rebuilds it from the config when the index changes.
 */
using FenleZa;
using Sirenix.OdinInspector;
using UnityEngine;

public static class ExpData
{
    public enum AdsAndIapExperiment
    {
        Default,
        StaticWithDefault,
        InapInstedOfSub,
        OnlyStatic
    }

    /// <summary>
    /// The stored value is in minutes and is converted here, so a configured 2.5 becomes 150
    /// seconds.
    /// </summary>
    public static float VideoPremiumTimeInSeconds => ExperimentManager.Instance.GetData().VideoPremiumTime * 60f;
    public static float FreeContentRatio => ExperimentManager.Instance.GetData().FreeContentRatio;
    public static bool HasIntersistial => ExperimentManager.Instance.GetData().HasInterstitials;
    public static bool HasInappInsteadSub => ExperimentManager.Instance.GetData().HasInappInsteadSub;
    public static bool HasOfferPopup => ExperimentManager.Instance.GetData().HasOfferPopup;
    public static bool ForApple => ExperimentManager.Instance.GetData().ForApple;
    public static bool TopBanner => ExperimentManager.Instance.GetData().TopBanner;
    public static bool BottomBanner => ExperimentManager.Instance.GetData().BottomBanner;
    public static bool OnlySub => ExperimentManager.Instance.GetData().OnlySub;
    public static bool StaticInsteadOfVideo => ExperimentManager.Instance.GetData().StaticInsteadOfVideo;
    public static bool ShowOfferOnStart => ExperimentManager.Instance.GetData().ShowOfferOnStart;
}
