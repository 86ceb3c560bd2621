using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JalvoVio.Internal.Ads {
public class AdDummyImplementation : MonoBehaviour, IAds, IVideoAds {
	private bool rewardAdReady = true;
	private DateTime lastTimeRewardAdReadySet = DateTime.Now;

	private void Awake() {
		SetRewardAdReady(true);
		StartCoroutine(SimulateRewardedAdLoading());
	}

	IEnumerator SimulateRewardedAdLoading() {
		while (true) {
			yield return new WaitForSeconds(1);
			if (!rewardAdReady) {
				if ((DateTime.Now - lastTimeRewardAdReadySet).TotalMinutes > 1) {
					SetRewardAdReady(true);
				}
			}
		}
	}

	private void SetRewardAdReady(bool value) {
		rewardAdReady = value;
		lastTimeRewardAdReadySet = DateTime.Now;
	}

	bool IVideoAds.IsReady => rewardAdReady;

	void IVideoAds.InitializeAndRequest(string id) {
	}

	void IVideoAds.ShowRewardAd(string placement, Action<bool> onFinishCallback) {
		onFinishCallback.Invoke(CommonMethods.RandomBool(0.75f));
		SetRewardAdReady(CommonMethods.RandomBool(0.75f));
	}

	void IAds.InitSdk(string intersistialId, string bannerId) {
	}

	bool IAds.IsFullScreenAdLoaded() {
		return true;
	}

	bool IAds.IsBannerLoaded() {
		return true;
	}

	void IAds.ShowFullscreenAd() {
		Invoke(nameof(InvokeAdsClosedCallback), 0.5f);
	}

	void InvokeAdsClosedCallback() {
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
