using System;
using UnityEngine;

namespace JalvoVio.Internal.Ads {
public class AdAppleTVImplementation : MonoBehaviour, IAds, IVideoAds {
	bool IVideoAds.IsReady => false;
	void IVideoAds.InitializeAndRequest(string id) {
	}

	void IVideoAds.ShowRewardAd(string placement, Action<bool> onFinishCallback) {
		onFinishCallback.Invoke(false);
	}

	void IAds.InitSdk(string intersistialId, string bannerId) {
	}

	bool IAds.IsFullScreenAdLoaded() {
		return false;
	}

	bool IAds.IsBannerLoaded() {
		return false;
	}

	void IAds.ShowFullscreenAd() {
		SendMessage("AdsClosedCallback");
	}

	void IAds.ShowBannerAd() {
	}

	void IAds.HideBannerAd() {
	}

	void IAds.RequestInterstitial() {
	}

	void IAds.RequestBanner() {
	}
}
}
