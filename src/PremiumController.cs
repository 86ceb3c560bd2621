/*
 * Singleton that answers whether the user is premium and manages the timed premium earned by
 * watching a rewarded video or static ad. Premium comes from an active weekly subscription, the
 * VIP access purchase, a fake-premium flag or the ad reward. The reward's remaining seconds are
 * saved in DeviceData and counted down by PremiumForVideoController only while the timer is
 * unpaused and the reward is active. Pausing the timer or the app saves the seconds left, and
 * resuming reloads them. Purchases go through InAppManager with a one-shot callback and end any ad
 * premium.
 */
using JalvoVio;
using System;
using UnityEngine;

public class PremiumController : Singleton<PremiumController>
{
    [SerializeField] private PremiumForVideoController premiumForVideoController;

    private const InAppProduct weeklySubscription = InAppProduct.SubscriptionWeekly;
    private const InAppProduct vipAccessProduct = InAppProduct.VipAccess;

    /// <summary>
    /// Each callback is held until its product is bought, then called once and cleared.
    /// </summary>
    private Action buyIapBoughtCallback;
    private Action subscriptionBoughtCallback;

    /// <summary>
    /// Seconds to add on the next successful ad. It is set just before the ad is shown.
    /// </summary>
    private float durationToReward;
    /// <summary>
    /// True between UnPauseTimer and PauseTimer. The countdown starts, and app pauses save state,
    /// only while it is set.
    /// </summary>
    private bool premiumForVideoTimeWorking;

    public static Action OnPremiumForVideoTimeEnd = () => { };

    public bool IsPremium => IsPremiumFromSubscription || IsPremiumForVideo || DeviceData.FakePremiumUser || IsPremiumFromIap;
    public bool IsPremiumFromSubscription => InAppManager.Instance.IsSubscriptionActive(InAppProduct.SubscriptionWeekly);
    public bool IsPremiumFromIap => StoredDataHelper.HasVipAccess();

    public bool IsPremiumForVideo { get; private set; }
    public float PremiumDurationForVideo { get; private set; }
    /// <summary>
    /// Clamped at zero, so once the end time has passed this reads 0, never a negative value.
    /// </summary>
    public float TimeToEndPremiumForVideo => Mathf.Clamp((float)(EndTimePremiumForVideo - DateTime.UtcNow).TotalSeconds, 0, float.MaxValue);
    /// <summary>
    /// Reset to now on every load or reward. PremiumDurationForVideo then holds the seconds left
    /// from that moment, not the original total.
    /// </summary>
    public DateTime StartTimePremiumForVideo { get; private set; }
    public DateTime EndTimePremiumForVideo => StartTimePremiumForVideo + TimeSpan.FromSeconds(PremiumDurationForVideo);

    protected override void Awakened()
    {
        base.Awakened();
        // Restores the saved flag and seconds left. The countdown waits for UnPauseTimer.
        LoadCurrentState();
    }

    public void UnPauseTimer()
    {
        premiumForVideoTimeWorking = true;
        // Loads before starting so the countdown uses the most recently saved seconds left.
        LoadCurrentState();
        UnPausePremiumVideoIfAvailable();
    }

    public void PauseTimer()
    {
        premiumForVideoTimeWorking = false;
        // Saving before stopping the controller stores the seconds left at this moment.
        SaveCurrentPremiumForVideoState();
        premiumForVideoController.Stop();
    }

    public void BuyVipAccess(Action buyIapBoughtCallback = null)
    {
        this.buyIapBoughtCallback = buyIapBoughtCallback;
        // Registers before buying so the purchase result reaches OnProductBought, which
        // unregisters itself afterwards.
        InAppManager.Instance.RegisterToOnProductBought(OnProductBought);
        InAppManager.Instance.BuyProduct(vipAccessProduct);
    }

    public void BuySubscription(Action subscriptionBoughtCallback = null)
    {
        this.subscriptionBoughtCallback = subscriptionBoughtCallback;
        InAppManager.Instance.RegisterToOnProductBought(OnProductBought);
        InAppManager.Instance.BuyProduct(weeklySubscription);
    }

    public string GetLocalizedPrice()
    {
        return InAppManager.Instance.GetLocalizedPrice(weeklySubscription);
    }

    public void WatchStaticAds(Action<bool> staticWatchedCallback)
    {
        if (AdAdapter.Instance.IsStaticRewardReady())
        {
            durationToReward = ExpData.VideoPremiumTimeInSeconds;
            // The static reward callback carries no result, so it always counts as success.
            AdAdapter.Instance.ShowStaticReward(()=>
            {
                RewardPlayer(true);
                staticWatchedCallback(true);
            });
        }
        else
        {
            staticWatchedCallback(false);
        }
    }

    public void WatchVideo(Action<bool> videoWatchedCallback)
    {
        if (AdAdapter.Instance.IsRewardedVideoReady())
        {
            durationToReward = ExpData.VideoPremiumTimeInSeconds;
            AdAdapter.Instance.ShowRewardedVideo((success) =>
            {
                RewardPlayer(success);
                videoWatchedCallback(success);
            });
        }
        else
        {
            videoWatchedCallback(false);
        }
    }
    
    private void OnProductBought(InAppProduct product, bool isRestoring)
    {
        if (product == weeklySubscription)
        {
            // Owning the subscription makes ad premium redundant, so its flag is cleared in memory
            // and in saved state.
            IsPremiumForVideo = false;
            DeviceData.IsPremiumForVideo = false;

            if (subscriptionBoughtCallback != null)
            {
                subscriptionBoughtCallback();
                subscriptionBoughtCallback = null;
            }
        }
        else if (product == vipAccessProduct)
        {
            IsPremiumForVideo = false;
            DeviceData.IsPremiumForVideo = false;

            if (buyIapBoughtCallback != null)
            {
                buyIapBoughtCallback();
                buyIapBoughtCallback = null;
            }
        }

        // Unity's object check hides the banner only when the ad adapter still exists.
        if (AdAdapter.Instance)
        {
            AdAdapter.Instance.HideBanner();
        }

        // Unregistered after any product, so each Buy call gets exactly one notification.
        InAppManager.Instance.UnregisterFromOnProductBought(OnProductBought);
    }

    private void RewardPlayer(bool success)
    {
        if (success)
        {
            AdAdapter.Instance.HideBanner();
            IsPremiumForVideo = true;
            // Adds the reward to what is left, and must run before the start time is reset because
            // the remaining time depends on the old start. For example, 120 seconds left plus a
            // 300-second reward gives 420 seconds counted from now.
            PremiumDurationForVideo = TimeToEndPremiumForVideo + durationToReward;
            StartTimePremiumForVideo = DateTime.UtcNow;
            SaveCurrentPremiumForVideoState();
            // The countdown starts at once only if the timer is currently unpaused.
            UnPausePremiumVideoIfAvailable();
        }
    }

    private void DisablePremiumForVideo()
    {
        // Clears both memory and saved state so a restart cannot restore the ended reward, then
        // notifies listeners.
        IsPremiumForVideo = false;
        DeviceData.IsPremiumForVideo = false;
        PremiumDurationForVideo = 0;
        DeviceData.PremiumDurationForVideo = 0;
        OnPremiumForVideoTimeEnd();
    }

    private void LoadCurrentState()
    {
        IsPremiumForVideo = DeviceData.IsPremiumForVideo;
        PremiumDurationForVideo = DeviceData.PremiumDurationForVideo;
        // Start is set to now, so the saved seconds left count down from the moment of loading.
        StartTimePremiumForVideo = DateTime.UtcNow;
    }

    private void UnPausePremiumVideoIfAvailable()
    {
        if (IsPremiumForVideo && premiumForVideoTimeWorking)
        {
            // Setup replaces any running countdown, so repeated calls do not stack timers.
            premiumForVideoController.Setup(PremiumDurationForVideo, DisablePremiumForVideo);
        }
    }
    
    private void SaveCurrentPremiumForVideoState()
    {
        // Writes only while ad premium is on. DisablePremiumForVideo clears the saved state
        // itself.
        if (IsPremiumForVideo)
        {
            DeviceData.IsPremiumForVideo = IsPremiumForVideo;
            DeviceData.PremiumDurationForVideo = TimeToEndPremiumForVideo;
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (premiumForVideoTimeWorking)
        {
            if (!pause)
            {
                // Reloads only if the saved state still marks ad premium as active.
                if (DeviceData.IsPremiumForVideo)
                {
                    LoadCurrentState();
                    UnPausePremiumVideoIfAvailable();
                }
            }
            else
            {
                SaveCurrentPremiumForVideoState();
            }
        }
    }
}
