/*
 * Static, read-only shortcuts to named values in the GoogleTagManagerPlugin singleton. Each getter
 * looks the value up again on every access, so it goes through the plugin's cache, its editor
 * values in dummy mode, or its editor fallback when a container read throws. Integer properties go
 * through GetInt, which narrows a long with Convert.ToInt32.
 */
using UnityEngine;

public class GTMParameters : MonoBehaviour
{
    public static int AdsFreeTimeAfterAppInstalled
    {
        // When the key is absent from the editor values on the editor path, this yields 0. A value
        // outside the int range throws OverflowException from GetInt.
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("AdsFreeTimeAfterAppInstalled"); }
    }

    public static int AdsFreeTimeAfterAppStarted
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("AdsFreeTimeAfterAppStarted"); }
    }

    public static int AdsFreeTimeAfterLastInterstitialShowed
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("AdsFreeTimeAfterLastInterstitialShowed"); }
    }

    public static int OffersFreeTimeAfterAppInstalled
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("OffersFreeTimeAfterAppInstalled"); }
    }

    public static int OffersFreeTimeBetweenOffers
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("OffersFreeTimeBetweenOffers"); }
    }

    public static int OffersFreeTimeAfterAppStarted
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("OffersFreeTimeAfterAppStarted"); }
    }

    public static int MicroAnalyticsSendTimeSpan
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("MicroAnalyticsSendTimeSpan"); }
    }

    public static int MicroAnalyticsSendEventsThreshold
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("MicroAnalyticsSendEventsThreshold"); }
    }

    public static int MicroAnalyticsMaxEventsInPack
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("MicroAnalyticsMaxEventsInPack"); }
    }

    public static int MicroAnalyticsMaxEventsInQueueBeforeDrop
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetInt("MicroAnalyticsMaxEventsInQueueBeforeDrop"); }
    }

    public static string MicroAnalyticsURL
    {
        // On the editor path a missing key gives null, so callers should expect that.
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetString("MicroAnalyticsURL"); }
    }

    public static bool EnableCrossPromoAds
    {
        // The editor path parses the stored string with bool rules, so it must read "true" or
        // "false" in any letter case.
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetBool("EnableCrossPromoAds"); }
    }

    public static string CrossPromoURL
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetString("CrossPromoURL"); }
    }

    public static string ExperimentWeights
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetString("ExperimentWeights"); }
    }
}
