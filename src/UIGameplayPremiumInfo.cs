/*
 * Chooses which premium panel the gameplay screen shows and handles the end of premium-for-video
 * time. SetupVisual picks the premium panel, the countdown panel or the non-premium panel from
 * PremiumController and ExpData. It runs again after a successful ad, when the premium popup
 * closes, and when time runs out on free art. When time runs out on premium art, the screen
 * blocker covers gameplay and is followed by either a static reward ad or the premium popup.
 */
using JalvoVio;
using Sirenix.OdinInspector;
using UnityEngine;

public class UIGameplayPremiumInfo : MonoBehaviour
{
    [SerializeField][Required] private GameObject nonPremiumHolder;
    [SerializeField][Required] private GameObject premiumHolder;
    [SerializeField][Required] private UIGameplayPremiumForVideoInfo premiumForVideoInfo;
    [SerializeField][Required] private UIGameplayPremiumPopup premiumPopup;
    [SerializeField][Required] private ScreenBlockerAfterUsedPremiumForVideo screenBlockerAfterUsedPremiumForVideo;

    private IArtInfo currentArt;

    public void OnGameplayStarted(IArtInfo currentArt)
    {
        this.currentArt = currentArt;

        screenBlockerAfterUsedPremiumForVideo.HideIfActive();

        premiumPopup.Setup(this);

        SetupVisual();
    }

    public void Hide()
    {
        screenBlockerAfterUsedPremiumForVideo.HideIfActive();
    }

    private void SetupVisual()
    {
        // && binds tighter than ||, so this reads: premium, OR (no offer popup AND not ForApple).
        // Inside this branch, an active premium-for-video shows the countdown; otherwise the
        // premium panel shows.
        if (PremiumController.Instance.IsPremium || !ExpData.HasOfferPopup && !ExpData.ForApple)
        {
            if (PremiumController.Instance.IsPremiumForVideo)
            {
                screenBlockerAfterUsedPremiumForVideo.HideIfActive();
                DisplayPremiumForVideoHolder();
            }
            else
            {
                screenBlockerAfterUsedPremiumForVideo.HideIfActive();
                DisplayPremiumHolder();
            }
        }
        else if(currentArt.IsPremium)
        {
            DisplayPremiumForVideoHolder();
        }
        else
        {
            DisplayNonPremiumHolder();
        }
    }

    private void DisplayNonPremiumHolder()
    {
        nonPremiumHolder.SetActive(true);
        premiumHolder.SetActive(false);

        premiumForVideoInfo.Hide();
    }

    private void OnPremiumForVideoTimeEnd()
    {
        if (currentArt.IsPremium)
        {
            // Gameplay is blocked before the ad or the popup appears.
            screenBlockerAfterUsedPremiumForVideo.Block();
            if(ExpData.StaticInsteadOfVideo && AdAdapter.Instance.IsStaticRewardReady())
                PremiumController.Instance.WatchStaticAds(OnVideoAdWatched);
            else
                premiumPopup.Display();
        }
        else
        {
            SetupVisual();
        }
    }

    private void DisplayPremiumHolder()
    {
        nonPremiumHolder.SetActive(false);
        premiumHolder.SetActive(true);

        premiumForVideoInfo.Hide();
    }

    private void DisplayPremiumForVideoHolder()
    {
        nonPremiumHolder.SetActive(false);
        premiumHolder.SetActive(false);

        if (currentArt.IsPremium)
        {
            // Only premium art wires the blocker's fade into the final FadingTime seconds; free
            // art gets no fade.
            premiumForVideoInfo.Setup(OnPremiumForVideoTimeEnd, screenBlockerAfterUsedPremiumForVideo.StartFading, screenBlockerAfterUsedPremiumForVideo.FadingTime);
        }
        else
        {
            premiumForVideoInfo.Setup(OnPremiumForVideoTimeEnd, null, screenBlockerAfterUsedPremiumForVideo.FadingTime);
        }

        premiumForVideoInfo.Display();
    }

    public void OnSubscribeButtonClick()
    {
        premiumPopup.Display();
    }

    public void OnExtendForXminClicked()
    {
        SelbeDor.Premium.InGameplay.VideoClicked.LogEvent();

		if(ExpData.StaticInsteadOfVideo)
		{
            PremiumController.Instance.WatchStaticAds(OnVideoAdWatched);
        }
        else
            PremiumController.Instance.WatchVideo(OnVideoAdWatched);
    }

    private void OnVideoAdWatched(bool success)
    {
        // A failed or skipped ad leaves the current panel unchanged.
        if(success)
        {
            SetupVisual();
        }
    }

    public void OnPremiumPopupClosed()
    {
        SetupVisual();
    }
}
