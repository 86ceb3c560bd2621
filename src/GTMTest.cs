/*
 * A debug readout that rewrites a UI Text once a second with the plugin's online state and every
 * GTMParameters value. The coroutine is started in Start and loops forever, stopping only when
 * Unity stops it because the object is disabled or destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GTMTest : MonoBehaviour
{
    public Text text;

    void Start ()
    {
        StartCoroutine( RefreshText() );
    }

    IEnumerator RefreshText()
    {
        while( true )
        {
            // The text is cleared and rebuilt on each pass, so values that change show their
            // latest reading. Every += assigns the Text property again.
            text.text = string.Empty;
            // Shown as the inverse of IsDefault, so dummy mode, which makes IsDefault return true,
            // always reads false here.
            text.text += "\n isOnline: " + !Singleton<GoogleTagManagerPlugin>.Instance.IsDefault();
            text.text += "\n ----------";
            text.text += "\n AdsFreeTimeAfterAppInstalled: " + GTMParameters.AdsFreeTimeAfterAppInstalled;
            text.text += "\n AdsFreeTimeAfterAppStarted: " + GTMParameters.AdsFreeTimeAfterAppStarted;
            text.text += "\n AdsFreeTimeAfterLastInterstitialShowed: " + GTMParameters.AdsFreeTimeAfterLastInterstitialShowed;
            text.text += "\n CrossPromoURL: " + GTMParameters.CrossPromoURL;
            text.text += "\n EnableCrossPromoAds: " + GTMParameters.EnableCrossPromoAds;
            text.text += "\n ExperimentWeights: " + GTMParameters.ExperimentWeights;
            text.text += "\n MicroAnalyticsMaxEventsInPack: " + GTMParameters.MicroAnalyticsMaxEventsInPack;
            text.text += "\n MicroAnalyticsMaxEventsInQueueBeforeDrop: " + GTMParameters.MicroAnalyticsMaxEventsInQueueBeforeDrop;
            text.text += "\n MicroAnalyticsSendEventsThreshold: " + GTMParameters.MicroAnalyticsSendEventsThreshold;
            text.text += "\n MicroAnalyticsSendTimeSpan: " + GTMParameters.MicroAnalyticsSendTimeSpan;
            text.text += "\n MicroAnalyticsURL: " + GTMParameters.MicroAnalyticsURL;
            text.text += "\n OffersFreeTimeAfterAppInstalled: " + GTMParameters.OffersFreeTimeAfterAppInstalled;
            text.text += "\n OffersFreeTimeAfterAppStarted: " + GTMParameters.OffersFreeTimeAfterAppStarted;
            text.text += "\n OffersFreeTimeBetweenOffers: " + GTMParameters.OffersFreeTimeBetweenOffers;
            // The one-second wait makes each pass read every parameter again through the plugin's
            // cache.
            yield return new WaitForSeconds( 1f );
        }
    }
}
