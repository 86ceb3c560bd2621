// Stand-in for IronSourceEvents (IronSource mediation): the SDK's static ad events.
using System;
using System.Collections;
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
    public static Action onBannerAdLoadedEvent;
    public static Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static Action onBannerAdClickedEvent;
    public static Action onBannerAdScreenPresentedEvent;
    public static Action onBannerAdScreenDismissedEvent;
    public static Action onBannerAdLeftApplicationEvent;

    public static Action onInterstitialAdReadyEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static Action onInterstitialAdShowSucceededEvent;
    public static Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static Action onInterstitialAdClickedEvent;
    public static Action onInterstitialAdOpenedEvent;
    public static Action onInterstitialAdClosedEvent;

    public static Action onRewardedVideoAdClosedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;

    private static IronSourceEvents receiver;

    private void Awake()
    {
        receiver = this;
    }

    /// <summary>Runs raise on the next frame, as the SDK reports a load result from its own thread; without a live IronSourceEvents nothing hears it.</summary>
    internal static void Later(Action raise)
    {
        if (receiver != null)
        {
            receiver.StartCoroutine(NextFrame(raise));
        }
    }

    private static IEnumerator NextFrame(Action raise)
    {
        yield return null;
        raise();
    }

    internal static void Raise(string what, Action<IronSourceError> handlers, IronSourceError error)
    {
        Console.WriteLine("[IronSource] " + what + " failed: " + error.getDescription());
        handlers?.Invoke(error);
    }
}
