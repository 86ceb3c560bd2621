/*
 * Countdown panel for the timed premium that players get for watching an ad. Every frame, Refresh
 * reads the remaining seconds from PremiumController, shows them as mm:ss, blinks near the end and
 * reveals the extend button. Refresh also fires onXTimeBeforeEnd once when the time drops inside
 * the last xTime seconds. The end itself comes from PremiumController's event and is forwarded to
 * onTimerEnd while the panel is enabled. Setup resets the colors, hides the button and re-arms the
 * one-shot callback.
 */
using System;
using JalvoVio;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIGameplayPremiumForVideoInfo : MonoBehaviour
{
    /// <summary>
    /// Minutes and seconds with two digits each: 125 seconds shows as "02:05". TimeSpan.Minutes
    /// leaves out whole hours.
    /// </summary>
    private const string TIME_FORMAT = "{0:00}:{1:00}";
    private const string EXTEND_PREMIUM_BUTTON_TEXT_FORMAT = "+{0} min";

    [SerializeField][Required] private TextMeshProUGUI timerText;
    [SerializeField][Required] private Image timerIcon;
    [SerializeField][Required] private ButtonStateController extendPremiumTimeForVideo;
    [SerializeField][Required] private TextMeshProUGUI extendPremiumButtonText;
    [SerializeField] private float blinkFrequency;
    [SerializeField] private float blinkWhenTimeToEndLowerThan = 60;
    [SerializeField] private Color timerIconNormalColor;
    [SerializeField] private Color timerNormalColor;
    [SerializeField] private Color originalColor;
    [SerializeField] private Color blinkColor;

    private Action onTimerEnd;
    private Action<float> onXTimeBeforeEnd;
    private float xTime;
    /// <summary>
    /// Makes onXTimeBeforeEnd fire once per Setup.
    /// </summary>
    private bool wasOnXTimeBeforeEndCalled;

    public void Setup(Action onTimerEnd, Action<float> onXTimeBeforeEnd, float xTime)
    {
        this.onTimerEnd = onTimerEnd;
        this.onXTimeBeforeEnd = onXTimeBeforeEnd;
        this.xTime = xTime;

        wasOnXTimeBeforeEndCalled = false;

        timerText.color = timerNormalColor;
        timerIcon.color = timerIconNormalColor;

        extendPremiumTimeForVideo.gameObject.SetActive(false);

        var time = TimeSpan.FromSeconds(ExpData.VideoPremiumTimeInSeconds);
        // TotalMinutes may be fractional: 300 seconds shows "+5 min" and 90 seconds shows "+1.5
        // min".
        extendPremiumButtonText.text = string.Format(EXTEND_PREMIUM_BUTTON_TEXT_FORMAT, time.TotalMinutes);

        // Draws the panel right away instead of waiting for the next Update.
        Refresh();
    }

    public void Display()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        PremiumController.OnPremiumForVideoTimeEnd += OnPremiumForVideoTimeEnd;
    }

    private void OnDisable()
    {
        PremiumController.OnPremiumForVideoTimeEnd -= OnPremiumForVideoTimeEnd;
    }

    private void OnPremiumForVideoTimeEnd()
    {
        onTimerEnd?.Invoke();
    }

    private void Update()
    {
        Refresh();
    }

    private void Refresh()
    {
        float timeToInvokeOnTimeEnd = PremiumController.Instance.TimeToEndPremiumForVideo;
        SetTimer(timeToInvokeOnTimeEnd);
        ManageBlinkAndExtendButton(timeToInvokeOnTimeEnd);

        // Fires once, with how far into the final xTime seconds the timer is. With xTime 3 and 1.2
        // seconds left: (3 − 1.2) / 3 = 0.6. A negative remaining time clamps to 1.
        if(wasOnXTimeBeforeEndCalled == false && timeToInvokeOnTimeEnd < xTime && onXTimeBeforeEnd != null)
        {
            float normalized = (xTime - timeToInvokeOnTimeEnd)/xTime;
            normalized = Mathf.Clamp(normalized, 0, 1);
            wasOnXTimeBeforeEndCalled = true;
            onXTimeBeforeEnd.Invoke(normalized);
        }
    }

    private void SetTimer(float secondsToEnd)
    {
        // Negative time shows as 00:00, and so does any time while the player isn't premium.
        secondsToEnd = Mathf.Max(0, secondsToEnd);
        if (!PremiumController.Instance.IsPremium)
        {
            secondsToEnd = 0;
        }
        var time = TimeSpan.FromSeconds(secondsToEnd);
        timerText.text = string.Format(TIME_FORMAT, time.Minutes, time.Seconds);
    }

    private void ManageBlinkAndExtendButton(float secondsToEnd)
    {
        // Without premium the panel always blinks and offers the extend button.
        bool displayBlink = secondsToEnd <= blinkWhenTimeToEndLowerThan;
        if(!PremiumController.Instance.IsPremium)
        {
            displayBlink = true;
        }

        if (displayBlink)
        {
            // Phase within each blinkFrequency-long period: the first half shows blinkColor, the
            // second half originalColor. With 1 and a time of 10.3, the phase is 0.3, so
            // blinkColor.
            float blinkValue = Time.time % blinkFrequency / blinkFrequency;

            timerText.color = blinkValue >= 0.5f ? originalColor : blinkColor;
            timerIcon.color = blinkValue >= 0.5f ? originalColor : blinkColor;

            // Once shown, the button stays visible until the next Setup. It is clickable only when
            // the matching ad type, static reward or rewarded video, is ready.
            extendPremiumTimeForVideo.gameObject.SetActive(true);
            extendPremiumTimeForVideo.Interactable = ExpData.StaticInsteadOfVideo ? AdAdapter.Instance.IsStaticRewardReady() : AdAdapter.Instance.IsRewardedVideoReady();
        }
    }
}
