/*
 * Premium offer popup for the art scroll. Init configures it once for the platform and the
 * experiment flags, and Display opens it for a chosen art. The button handlers start a purchase, a
 * subscription or an ad through PremiumController. A completed purchase, or an ad reported as
 * successful, ends in HideAndPlay, which closes the popup and selects the stored art. Hide and
 * HideAndPlay are virtual so subclasses can change the exit path.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

public class PremiumMenuPopup : MonoBehaviour
{
    /// <summary>
    /// {0} takes the localized price from PremiumController.
    /// </summary>
    public const string FINE_PRINT_TEXT = 
        "Free Trial offers {0} weekly subscription after 7-days\n" +
        "free trial for unlocking all content." +
        "Subscription automatically renews unless auto-renew is " +
        "turned off at least 24-hours before the end of current period.";
    /// <summary>
    /// {0} is the premium duration in minutes and {1} a line break, both filled in by Init.
    /// </summary>
    public const string VIDEO_PANEL_TEXT_FORMAT = "UNLIMITED access{1}to ALL pictures{1}for <u>{0} minutes</u>!";

    [SerializeField, Required]
    protected ButtonStateController videoButton;
    
    [SerializeField, Required]
    private TextMeshProUGUI videoButtonText;

    [SerializeField, Required] private GameObject restore;
    [SerializeField, Required] private GameObject details;
    [SerializeField, Required] private RectTransform popup;
    [SerializeField, Required] protected GameObject detailsPopUp;
    
    [SerializeField, Required] private List<GameObject> buyVipAssets;
    [SerializeField, Required] private List<GameObject> subscriptionAssets;
    [SerializeField, Required] private List<GameObject> detailsAndroidOnly;
    [SerializeField, Required] private List<GameObject> detailsIosOnly;
    [SerializeField, Required] private TextMeshProUGUI finePrint;
    [SerializeField, Required] private GameObject videoPanel;
    [SerializeField, Required] private GameObject subscribePanel;
    
    /// <summary>
    /// Set by Init and Display; HideAndPlay uses both to open the art.
    /// </summary>
    private UIArtSelection artSelection;
    private IArtInfo artInfo;

    /// <summary>
    /// Runs on every show; it is skipped when no PremiumController instance exists or the in-app
    /// variant is active, and ResolveExperiment hides the fine print in that variant.
    /// </summary>
    private void OnEnable()
    {
        if(Singleton<PremiumController>.Instance != null && !ExpData.HasInappInsteadSub)
        {
            var finePrintText = string.Format(
                FINE_PRINT_TEXT, 
                Singleton<PremiumController>.Instance.GetLocalizedPrice()
            );
            finePrint.SetText(finePrintText);
        }
    }

    /// <summary>
    /// Hides the popup right away, so it appears only through Display; Restore is shown on iOS
    /// only, and the details button only in the subscription variant.
    /// </summary>
    public void Init(UIArtSelection artSelection)
    {
        this.artSelection = artSelection;
        gameObject.SetActive(false);

        restore.SetActive(PlatformRecognition.IsIOSMobile);
        details.SetActive(!ExpData.HasInappInsteadSub);
        // Example: with a sizeDelta.y of 1000, the in-app variant shrinks the popup to 850 on iOS
        // or to 810 elsewhere.
        if (ExpData.HasInappInsteadSub)
        {
            popup.sizeDelta = popup.sizeDelta.ChangeY(popup.sizeDelta.y * (PlatformRecognition.IsIOSMobile ? 0.85f : 0.81f));   
        }

        SetDetails();

        // Example: 900 seconds gives TotalMinutes 15, so the three lines end with an underlined
        // "15 minutes".
        videoButtonText.text = string.Format(
            VIDEO_PANEL_TEXT_FORMAT,
            System.TimeSpan.FromSeconds(ExpData.VideoPremiumTimeInSeconds).TotalMinutes, 
            System.Environment.NewLine
        );

        ResolveExperiment();
    }

    /// <summary>
    /// HasInappInsteadSub picks either the VIP purchase assets or the subscription assets. OnlySub
    /// then drops the video panel and gives the subscribe panel fixed scale and position values.
    /// </summary>
    private void ResolveExperiment()
    {
        if(ExpData.HasInappInsteadSub)
        {
            buyVipAssets.ForEach(v => { v.SetActive(true); });
            subscriptionAssets.ForEach(v => { v.SetActive(false); });
            finePrint.gameObject.SetActive(false);
        }
        else
        {
            buyVipAssets.ForEach(v => { v.SetActive(false); });
            subscriptionAssets.ForEach(v => { v.SetActive(true); });
        }

        if (ExpData.OnlySub)
        {
            videoPanel.SetActive(false);
            subscribePanel.transform.localScale = Vector3.one * 1.18f;
            subscribePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(225.0f, -1174.0f);
        }
    }

    /// <summary>
    /// Starts with details closed, showing the Android block on Android devices and the iOS block
    /// on all others.
    /// </summary>
    private void SetDetails()
    {
        detailsPopUp.SetActive(false);	
        if (PlatformRecognition.IsAndroidDevice)
        {
            detailsAndroidOnly.SetActive(true);
            detailsIosOnly.SetActive(false);
        }
        else
        {
            detailsAndroidOnly.SetActive(false);
            detailsIosOnly.SetActive(true);
        }
    }

    public void Display(IArtInfo artInfo)
    {
        SelbeDor.Premium.PopupInScroll.Displayed.LogEvent();
        
        this.artInfo = artInfo;

        gameObject.SetActive(true);
        detailsPopUp.SetActive(false);
        // The button starts interactable only if the chosen reward type is ready now; nothing in
        // this class re-enables it later.
        videoButton.Interactable = ExpData.StaticInsteadOfVideo ? Singleton<JalvoVio.AdAdapter>.Instance.IsStaticRewardReady() : Singleton<JalvoVio.AdAdapter>.Instance.IsRewardedVideoReady();
    }

    public void OnBuyVipClicked()
    {
        SelbeDor.Premium.PopupInScroll.BuyVipClicked.LogEvent();
        Singleton<PremiumController>.Instance.BuyVipAccess(OnInappBought);
    }

    public void OnBuySubscriptionClicked()
    {
        SelbeDor.Premium.PopupInScroll.SubscribeClicked.LogEvent();
        Singleton<PremiumController>.Instance.BuySubscription(OnInappBought);
    }

    public void OnWatchVideoForPremiumClicked()
    {
        SelbeDor.Premium.PopupInScroll.VideoClicked.LogEvent();
        
        if (ExpData.StaticInsteadOfVideo)
        {
            Singleton<PremiumController>.Instance.WatchStaticAds(OnVideoAdWatched);
        }
        else
        {
            Singleton<PremiumController>.Instance.WatchVideo(OnVideoAdWatched);
        }
    }

    protected void OnInappBought()
    {
        HideAndPlay();
    }

    /// <summary>
    /// A false result leaves the popup open.
    /// </summary>
    protected void OnVideoAdWatched(bool success)
    {
        if (success)
        {
            HideAndPlay();
        }
    }

    public void OnButtonClose()
    {
        Hide();
    }

    protected virtual void Hide()
    {
        SelbeDor.Premium.PopupInScroll.Closed.LogEvent();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the art from the last Display call, always in Normal mode.
    /// </summary>
    protected virtual void HideAndPlay()
    {
        gameObject.SetActive(false);
        artSelection.SelectArtItem(artInfo, GameMode.Normal);
    }

    public void OnButtonRestore()
    {
        InAppManager.Instance.RestorePurchases();
    }

    public void OnButtonDetails()
    {
        SelbeDor.Premium.PopupInScroll.DetailsClicked.LogEvent();
        detailsPopUp.SetActive(true);
    }

    public void OnButtonHideDetails()
    {
        detailsPopUp.SetActive(false);
    }

    /// <summary>
    /// Opens the terms document through the platform's URL handler.
    /// </summary>
    public void OnButtonTermsOfService()
    {
        Application.OpenURL("https://pixelapp.example/terms-of-use.pdf");
    }
}
