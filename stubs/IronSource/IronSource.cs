// Stand-in for the IronSource SDK agent (IronSource mediation): no ad ever fills; load results come on a later frame.
using System;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public void init(string appKey, params string[] adUnits)
    {
        Console.WriteLine("[IronSource] init " + string.Join(",", adUnits));
        if (Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0)
        {
            IronSourceEvents.Later(() =>
            {
                Console.WriteLine("[IronSource] rewarded video load failed: No fill");
                IronSourceEvents.onRewardedVideoAvailabilityChangedEvent?.Invoke(false);
            });
        }
    }

    public void validateIntegration()
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isInterstitialReady()
    {
        return false;
    }

    /// <summary>Raises onInterstitialAdLoadFailedEvent (509, no fill) on the next frame.</summary>
    public void loadInterstitial()
    {
        IronSourceEvents.Later(() => IronSourceEvents.Raise("interstitial load", IronSourceEvents.onInterstitialAdLoadFailedEvent, new IronSourceError(509, "No fill")));
    }

    public void showInterstitial()
    {
        IronSourceEvents.Raise("interstitial show", IronSourceEvents.onInterstitialAdShowFailedEvent, new IronSourceError(509, "No ads to show"));
    }

    /// <summary>Raises onBannerAdLoadFailedEvent (606, no fill) on the next frame.</summary>
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        IronSourceEvents.Later(() => IronSourceEvents.Raise("banner load", IronSourceEvents.onBannerAdLoadFailedEvent, new IronSourceError(606, "No fill")));
    }

    public void displayBanner()
    {
    }

    public void hideBanner()
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return false;
    }

    public void showRewardedVideo()
    {
        IronSourceEvents.Raise("rewarded video show", IronSourceEvents.onRewardedVideoAdShowFailedEvent, new IronSourceError(509, "No ads to show"));
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition { TOP = 1, BOTTOM = 2 }

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int getCode()
    {
        return code;
    }

    public int getErrorCode()
    {
        return code;
    }

    public string getDescription()
    {
        return description;
    }
}

public class IronSourcePlacement
{
}
