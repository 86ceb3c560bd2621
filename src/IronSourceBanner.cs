using static SelbeDor.MediationTest;
using UnityEngine;


public class IronSourceBanner : MonoBehaviour {
	private bool isBannerLoaded;

	private void Start() {
		//Add Banner Events
		IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
		IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
		IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
		IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
		IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
		IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
		ShowBannerAd();
	}

	static bool loggedAvailable = false;
	
	private void BannerAdLoadedEvent() {
		isBannerLoaded = true;
		SendMessage("BannerLoaded");
		if (!loggedAvailable) {
			IronSource_Banner.AvailableInSession.LogEvent();
			loggedAvailable = true;
		}
		Debug.Log("BANNER: BannerAdLoadedEvent");
	}

	private void BannerAdLoadFailedEvent(IronSourceError error) {
		isBannerLoaded = false;
		Invoke(nameof(RequestBanner), 70f);
		Debug.Log("BANNER: BannerAdLoadFailedEvent " + error.getDescription());
	}

	private void BannerAdClickedEvent() {
		IronSource_Banner.Clicked.LogEvent();
		Debug.Log("BANNER: BannerAdClickedEvent");
	}

	private void BannerAdScreenPresentedEvent() {
		Debug.Log("BANNER: BannerAdScreenPresentedEvent");
	}

	private void BannerAdScreenDismissedEvent() {
		Debug.Log("BANNER: BannerAdScreenDismissedEvent");
	}

	private void BannerAdLeftApplicationEvent() {
		Debug.Log("BANNER: BannerAdLeftApplicationEvent");
	}

	public bool IsBannerLoaded() {
		return isBannerLoaded;
	}

	public void ShowBannerAd() {
		IronSource.Agent.displayBanner();
	}

	public void HideBannerAd() {
		IronSource.Agent.hideBanner();
	}

	public void RequestBanner() {
		IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, ExpData.TopBanner? IronSourceBannerPosition.TOP: IronSourceBannerPosition.BOTTOM);
	}
}
