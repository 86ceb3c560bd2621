using static SelbeDor.MediationTest;
using UnityEngine;

namespace JalvoVio.Internal.Ads {
public class IronSourceObject : MonoBehaviour, JalvoVio.Internal.Ads.IAds {
	private volatile bool performClose = false;
	private volatile bool performFetchFailed = false;
	private volatile bool performClick = false;
	private volatile bool performShow = false;
	private volatile bool performFetchSuccess = false;
	private volatile bool performShowFailed = false;
	private volatile string errorDesc = string.Empty;
	private int fetchFailedCounter = 0;


	private IronSourceBanner bannerObject;


	private bool lastNoInternet = true;
	

	public void InitSdk(string id, string bannerId) {
		new GameObject().AddComponent<IronSourceEvents>();
		IronSource.Agent.init(id, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);
		
		bannerObject = gameObject.AddComponent<IronSourceBanner>();
		IronSource.Agent.validateIntegration();
	}

	private void OnEnable() {
		IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
		IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
	}

	private void OnDisable() {
		IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
		IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
	}

	private void InterstitialAdLoadFailedEvent(IronSourceError error) {
		performFetchFailed = true;
		errorDesc = "Code : " + error.getCode() + "/" + error.getErrorCode() + " desc: " + error.getDescription();
		Debug.Log("SuperSonic:LoadFailed " + errorDesc);
	}

	private void InterstitialAdShowSucceededEvent() {
		performShow = true;
		Debug.Log("SuperSonic:Show");
	}

	private void InterstitialAdShowFailedEvent(IronSourceError error) {
		performClose = true;
		performShowFailed = true;
		Debug.Log("SuperSonic:FailedShow " + error.getDescription() + "::" + error.getCode());
	}

	private void InterstitialAdClickedEvent() {
		performClick = true;
		Debug.Log("SuperSonic:AdClicked");
	}

	private void InterstitialAdClosedEvent() {
		performClose = true;
		Debug.Log("SuperSonic:Close");
	}

	private void InterstitialAdReadyEvent() {
		performFetchSuccess = true;
		Debug.Log("SuperSonic:Fetched");
	}

	private void InterstitialAdOpenedEvent() {
	}


	void OnApplicationPause(bool isPaused) {
		IronSource.Agent.onApplicationPause(isPaused);
	}

	void Update() {
		if (performClose) {
			performClose = false;
			IronSource_Interstitial.Closed.LogEvent();
			SendMessage("AdsClosedCallback");
		} else if (performFetchFailed) {
			if (fetchFailedCounter < 20) {
				fetchFailedCounter++;
			}

			if (NetworkChecker.Instance.p_isConnectedToInternet) {
				if (lastNoInternet) {
					fetchFailedCounter = 1;
				}
				lastNoInternet = false;
				IronSource_Interstitial.FetchFailed.LogEvent(fetchFailedCounter);
			} else {
				if (!lastNoInternet) {
					fetchFailedCounter = 1;
				}
				lastNoInternet = true;
				IronSource_Interstitial.FetchFailedNoInternet.LogEvent(fetchFailedCounter);
			}
			Invoke(nameof(RequestInterstitial), (NetworkChecker.Instance.p_isConnectedToInternet && fetchFailedCounter < 5) ? 10 : 60);
			performFetchFailed = false;
		} else if (performClick) {
			IronSource_Interstitial.Clicked.LogEvent();
			performClick = false;
		} else if (performFetchSuccess) {
			IronSource_Interstitial.Fetched.LogEvent();
			performFetchSuccess = false;
		} else if (performShow) {
			performShow = false;
		} else if (performShowFailed) {
			IronSource_Interstitial.ShowAdFailed.LogEvent();
			performShowFailed = false;
		}
	}


	//Interstitial
	public bool IsFullScreenAdLoaded() {
		return IronSource.Agent.isInterstitialReady();
	}

	public void ShowFullscreenAd() {
		IronSource_Interstitial.ShowAd.LogEvent();
		IronSource.Agent.showInterstitial();
	}

	public void RequestInterstitial() {
		IronSource.Agent.loadInterstitial();
	}

	//Banner
	public bool IsBannerLoaded() {
		return bannerObject.IsBannerLoaded();
	}

	public void ShowBannerAd() {
		bannerObject.ShowBannerAd();
	}

	public void HideBannerAd() {
		bannerObject.HideBannerAd();
	}

	public void RequestBanner() {
		bannerObject.RequestBanner();
	}
}
}
