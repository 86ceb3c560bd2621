/*
 * Premium popup variant that logs PopupAtStart events instead of PopupInScroll ones. After a
 * purchase or a successful ad it only hides itself. Display ignores its artInfo argument, and
 * HideAndPlay is overridden so it opens no art.
 */
using UnityEngine;

public class PremiumExperimentPopup : PremiumMenuPopup
{
    /// <summary>
    /// While the video button is off, polls the ad adapter each frame and turns the button on once
    /// the chosen reward type is ready; this loop never turns it off again.
    /// </summary>
    private void Update()
    {
        if (!videoButton.Interactable)
        {
            if (ExpData.StaticInsteadOfVideo ? (Singleton<JalvoVio.AdAdapter>.Instance.IsStaticRewardReady()) : (Singleton<JalvoVio.AdAdapter>.Instance.IsRewardedVideoReady()))
            {
                videoButton.Interactable = true;
            }
        }
    }
    
    public void Display(IArtInfo artInfo)
    {
        SelbeDor.Premium.PopupAtStart.Displayed.LogEvent();
        
        gameObject.SetActive(true);
        detailsPopUp.SetActive(false);
        // The reward type follows ExpData.StaticInsteadOfVideo, the same switch used in Update and
        // OnWatchVideoForPremiumClicked.
        videoButton.Interactable = ExpData.StaticInsteadOfVideo ? Singleton<JalvoVio.AdAdapter>.Instance.IsStaticRewardReady() : Singleton<JalvoVio.AdAdapter>.Instance.IsRewardedVideoReady();
    }

    public void OnBuyVipClicked()
    {
        SelbeDor.Premium.PopupAtStart.BuyVipClicked.LogEvent();
        Singleton<PremiumController>.Instance.BuyVipAccess(OnInappBought);
    }

    public void OnBuySubscriptionClicked()
    {
        SelbeDor.Premium.PopupAtStart.SubscribeClicked.LogEvent();
        Singleton<PremiumController>.Instance.BuySubscription(OnInappBought);
    }

    public void OnWatchVideoForPremiumClicked()
    {
        SelbeDor.Premium.PopupAtStart.VideoClicked.LogEvent();
        if (ExpData.StaticInsteadOfVideo)
        {
            Singleton<PremiumController>.Instance.WatchStaticAds(OnVideoAdWatched);
        }
        else
        {
            Singleton<PremiumController>.Instance.WatchVideo(OnVideoAdWatched);
        }
    }

    public void OnButtonDetails()
    {
        SelbeDor.Premium.PopupAtStart.DetailsClicked.LogEvent();
        detailsPopUp.SetActive(true);
    }

    /// <summary>
    /// Logs the PopupAtStart close event in place of the base one.
    /// </summary>
    protected override void Hide()
    {
        SelbeDor.Premium.PopupAtStart.Closed.LogEvent();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike the base, selects no art after a purchase or a watched ad.
    /// </summary>
    protected override void HideAndPlay()
    {
        gameObject.SetActive(false);
    }
}
