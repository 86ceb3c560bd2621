using System;
using static SelbeDor.MediationTest;
using SelbeDor;
using static SelbeDor.Transaction;
using JalvoVio.Internal.Ads;
using UnityEngine;
using UnityEngine.UI;

namespace JalvoVio {
public class AdAdapter : Singleton<AdAdapter> {
	[SerializeField] private string ironSource_Android;
	[SerializeField] private string ironSource_Ios;
	[SerializeField]
	private GameObject inputBlockerPrefab;

	private bool isBannerShowed;
	private IAds ads;
	private IVideoAds rewardAds;

	private bool allowInterstitials => !StoredDataHelper.HasNoAds();

	private bool allowBanners => StoredDataHelper.SupportBanner() && !StoredDataHelper.HasNoAds();

	public Action<bool> OnBannerVisible = a => { };
	
	public Action OnAnyAdStarted = () => { };
	public Action OnAnyAdEnded = () => { };
	
	public Action OnIntersistialStarted = () => { };
	public Action OnIntersistialEnded = () => { };
	
	public Action OnStaticRewardStarted = () => { };
	public Action OnStaticRewardEnded = () => { };
	
	public Action OnRewardedVideoStarted = () => { };
	public Action<bool> OnRewardedVideoEnded = a => { };

	protected override void Awakened() {
		string id = null;
		if (DBs.BuildSettingsDB.AdAdapterSettings.adsType == AdAdapterSettings.AdsType.Dummy || PlatformRecognition.IsEditor) {
			gameObject.AddComponent<AdDummyImplementation>();
		} else if (PlatformRecognition.IsAppleTV) {
			gameObject.AddComponent<AdAppleTVImplementation>();
		} else if (PlatformRecognition.IsAndroidDevice) {
			id = ironSource_Android;
			gameObject.AddComponent<IronSourceObject>();
			gameObject.AddComponent<IronSourceRewardAd>();
		} else if (PlatformRecognition.IsIOSMobile) {
			id = ironSource_Ios;
			gameObject.AddComponent<IronSourceObject>();
			gameObject.AddComponent<IronSourceRewardAd>();
		} else {
			Debug.LogError("Bad Platform in AdAdapter");
			gameObject.AddComponent<AdDummyImplementation>();
		}


		ads = GetComponent<IAds>();

		ads.InitSdk(id, null);


		rewardAds = GetComponent<IVideoAds>();
		if (inputBlockerPrefab != null) {
			AttachInputBlockerToCallbacks();
		} else {
			Debug.LogError("NoPrefabForInputBlocker");
		}
		
	}

	private void OnDestroy() {
		if (inputBlockerPrefab != null) {
			DetachInputBlockerFromCallbacks();
		}
	}

	private void Start() {
		RequestInterstitial();
	}

	private bool IsTimeToShowInterstitial() {
		TimeSpan timeFromInstall = DateTime.UtcNow - DeviceData.InstallTime;
		TimeSpan timeFromStart = DateTime.UtcNow - DeviceData.AppStartedTime;
		TimeSpan timeFromLastAd = DateTime.UtcNow - DeviceData.LastTimeAdShowed;

		bool isTimeFromInstallOk = timeFromInstall.TotalSeconds > GTMParameters.AdsFreeTimeAfterAppInstalled;
		bool isTimeFromStartOk = timeFromStart.TotalSeconds > GTMParameters.AdsFreeTimeAfterAppStarted;
		bool isTimeFromLastAdOk = timeFromLastAd.TotalSeconds > GTMParameters.AdsFreeTimeAfterLastInterstitialShowed;

		bool isTimeOk = isTimeFromInstallOk && isTimeFromStartOk && isTimeFromLastAdOk;

		return (allowInterstitials && isTimeOk) || DBs.BuildSettingsDB.AdAdapterSettings.showAlways;
	}

	public bool IsStaticRewardReady() {
		return ads != null && ads.IsFullScreenAdLoaded();
	}

	public bool IsInterstitialReady() {
		var isDemoBuild = DBs.BuildSettingsDB.AdAdapterSettings.adsType == AdAdapterSettings.AdsType.Demo;
		return !isDemoBuild &&
		       IsTimeToShowInterstitial() &&
		       ads != null &&
		       ads.IsFullScreenAdLoaded();
	}

	public bool ShowStaticReward(Action onEndedCustomCallback) {
		if (IsStaticRewardReady()) {
			if (onEndedCustomCallback == null) {
				onEndedCustomCallback = () => { };
				Debug.LogError("Empty callback in interstitial");
			}

			InvokeOnOnStaticRewardStarted();
			onEndedCustomCallback += InvokeOnStaticRewardEnded;
			onEndedCustomCallback += () => DeviceData.LastTimeAdShowed = DateTime.UtcNow;
			onStaticRewardedEndedCustomCallback = onEndedCustomCallback;

			ads.ShowFullscreenAd();
			return true;
		}
		onEndedCustomCallback?.Invoke();
		Debug.Log("Interstitial is not ready yet.");
		return false;
	}

	public bool ShowInterstitial(Action onEndedCustomCallback) {
		if (IsInterstitialReady()) {
			
			if (onEndedCustomCallback == null) {
				onEndedCustomCallback = () => { };
				Debug.LogError("Empty callback in interstitial");
			}

			InvokeOnInterstitialStarted();
			onEndedCustomCallback += InvokeOnInterstitialEnded;
			onEndedCustomCallback += () => DeviceData.LastTimeAdShowed = DateTime.UtcNow;
			onInterstitalEndedCustomCallback = onEndedCustomCallback;
			
			ads.ShowFullscreenAd();
			return true;
		}
		onEndedCustomCallback?.Invoke();
		Debug.Log("Interstitial is not ready yet.");
		return false;
	}

	private Action onInterstitalEndedCustomCallback;
	private Action onStaticRewardedEndedCustomCallback;

	private void AdsClosedCallback() {
		if (onInterstitalEndedCustomCallback != null) {
			onInterstitalEndedCustomCallback.Invoke();
			onInterstitalEndedCustomCallback = null;
		}

		if (onStaticRewardedEndedCustomCallback != null) {
			onStaticRewardedEndedCustomCallback.Invoke();
			onStaticRewardedEndedCustomCallback = null;
		}

		RequestInterstitial();
	}


	public bool IsRewardedVideoReady() {
		return rewardAds != null && rewardAds.IsReady;
	}

	public void ShowRewardedVideo(Action<bool> onEndedCustomCallback) {
		if (IsRewardedVideoReady()) {
			if (onEndedCustomCallback == null) {
				onEndedCustomCallback = a => { };
				Debug.LogError("Empty callback in RewardedVideo");
			}
			InvokeOnRewardedVideoStarted();
			onEndedCustomCallback += InvokeOnRewardedVideoEnded;
			onEndedCustomCallback += (wasFullyWatched) => {
				if (wasFullyWatched) {
					DeviceData.LastTimeAdShowed = DateTime.UtcNow;
				}
			};
			rewardAds.ShowRewardAd(null, onEndedCustomCallback);
		} else {
			onEndedCustomCallback?.Invoke(false);
			Debug.Log("Rewarded Video is not ready yet.");
		}
	}

	public void ShowBanner() {
		if (allowBanners) {
			isBannerShowed = true;
			if (ads.IsBannerLoaded()) {
				if (OnBannerVisible != null) {
					OnBannerVisible.Invoke(true);
				}
				ads.ShowBannerAd();
			} else {
				Debug.Log("Banner is not ready yet.");
			}
		}
	}

	public void HideBanner() {
		if (ads != null) {
			isBannerShowed = false;
			if (ads.IsBannerLoaded()) {
				ads.HideBannerAd();
			}
			OnBannerVisible.Invoke(false);
		}
	}

	public void BannerLoaded() {
		if (!isBannerShowed) {
			HideBanner();
		}
		Debug.Log("xaz BannerLoaded(): " + isBannerShowed);
		OnBannerVisible.Invoke(isBannerShowed);
	}

	public void RequestInterstitial() {
		if (!ads.IsFullScreenAdLoaded()) {
			ads.RequestInterstitial();
		}
	}

	public void RequestBanner() {
		if (allowBanners && !ads.IsBannerLoaded()) {
			ads.RequestBanner();
		}
	}

	private void InvokeOnOnStaticRewardStarted() {
		OnAnyAdStarted.Invoke();
		OnStaticRewardStarted.Invoke();
	}

	private void InvokeOnInterstitialStarted() {
		OnAnyAdStarted.Invoke();
		OnIntersistialStarted.Invoke();
	}

	private void InvokeOnRewardedVideoStarted() {
		OnAnyAdStarted.Invoke();
		OnRewardedVideoStarted.Invoke();
	}

	private void InvokeOnStaticRewardEnded() {
		OnAnyAdEnded.Invoke();
		OnStaticRewardEnded.Invoke();
		Interstitial.LogEvent();
	}

	private void InvokeOnInterstitialEnded() {
		OnAnyAdEnded.Invoke();
		OnIntersistialEnded.Invoke();
		Interstitial.LogEvent();
	}

	private void InvokeOnRewardedVideoEnded(bool wasFullyWatched) {
		OnAnyAdEnded.Invoke();
		OnRewardedVideoEnded.Invoke(wasFullyWatched);
		if (wasFullyWatched) {
			RewardedVideo.LogEvent();
		}
	}

	
	
	private GameObject inputBlocker;

	private void AttachInputBlockerToCallbacks() {
		OnAnyAdStarted += ActivateInputBlocker;
		OnAnyAdEnded += DisableInputBlocker;
	}

	private void DetachInputBlockerFromCallbacks() {
		OnAnyAdStarted -= ActivateInputBlocker;
		OnAnyAdEnded -= DisableInputBlocker;
	}

	private void ActivateInputBlocker() {
		inputBlocker = Instantiate(inputBlockerPrefab);
		DontDestroyOnLoad(inputBlocker);
	}

	private void DisableInputBlocker() {
		if (inputBlocker != null) {
			Destroy(inputBlocker);
			inputBlocker = null;
		}
		else {
			Debug.LogError("NoInputBlockerToDestroy");
		}
	}
}
}
