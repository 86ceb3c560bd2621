using JalvoVio;

/// <summary>
/// The premium popup of the gameplay screen. Closing it, or buying or earning premium from it, hands back
/// to UIGameplayPremiumInfo.
/// </summary>
public class UIGameplayPremiumPopup : PremiumMenuPopup
{
    private UIGameplayPremiumInfo premiumInfo;

    private void Update()
    {
        if (!videoButton.Interactable)
        {
            if (ExpData.StaticInsteadOfVideo ? AdAdapter.Instance.IsStaticRewardReady() : AdAdapter.Instance.IsRewardedVideoReady())
            {
                videoButton.Interactable = true;
            }
        }
    }

    public void Setup(UIGameplayPremiumInfo premiumInfo)
    {
        if (this.premiumInfo == null)
        {
            Init(null);
        }
        this.premiumInfo = premiumInfo;
        gameObject.SetActive(false);
    }

    public void Display()
    {
        gameObject.SetActive(true);
        detailsPopUp.SetActive(false);
        videoButton.Interactable = ExpData.StaticInsteadOfVideo ? AdAdapter.Instance.IsStaticRewardReady() : AdAdapter.Instance.IsRewardedVideoReady();
    }

    public void OnWatchVideoForPremiumClicked()
    {
        SelbeDor.Premium.InGameplay.VideoClicked.LogEvent();
        if (ExpData.StaticInsteadOfVideo)
        {
            PremiumController.Instance.WatchStaticAds(OnVideoAdWatched);
        }
        else
        {
            PremiumController.Instance.WatchVideo(OnVideoAdWatched);
        }
    }

    protected override void Hide()
    {
        gameObject.SetActive(false);
        premiumInfo.OnPremiumPopupClosed();
    }

    protected override void HideAndPlay()
    {
        Hide();
    }
}
