using System;
using UnityEngine;
using static SelbeDor.MediationTest;

namespace JalvoVio.Internal.Ads {
/// <summary>
/// Rewarded video over IronSource. IronSourceObject.InitSdk starts the agent with the rewarded-video unit,
/// which then loads by itself and reports availability through IronSourceEvents. Each event's value is the
/// seconds since the previous one (load time, wait before showing, time shown), or the error code.
/// </summary>
public class IronSourceRewardAd : MonoBehaviour, IVideoAds {
	private Action<bool> onFinish;
	private bool rewarded;
	private int fetchFailedCounter;
	private float lastEventTime;

	public bool IsReady => IronSource.Agent.isRewardedVideoAvailable();

	private void OnEnable() {
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnAvailabilityChanged;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewarded;
		IronSourceEvents.onRewardedVideoAdClosedEvent += OnClosed;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnShowFailed;
		IronSourceEvents.onRewardedVideoAdClickedEvent += OnClicked;
	}

	private void OnDisable() {
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnAvailabilityChanged;
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewarded;
		IronSourceEvents.onRewardedVideoAdClosedEvent -= OnClosed;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnShowFailed;
		IronSourceEvents.onRewardedVideoAdClickedEvent -= OnClicked;
	}

	public void InitializeAndRequest(string id) {
		IronSource.Agent.init(id, IronSourceAdUnits.REWARDED_VIDEO);
	}

	public void ShowRewardAd(string placement, Action<bool> onFinishCallback) {
		onFinish = onFinishCallback;
		rewarded = false;
		IronSource_Rewarded.ShowVideo.LogEvent(SecondsSinceLastEvent());
		IronSource.Agent.showRewardedVideo();
	}

	private void OnAvailabilityChanged(bool available) {
		if (available) {
			fetchFailedCounter = 0;
			IronSource_Rewarded.Loaded.LogEvent(SecondsSinceLastEvent());
		} else if (onFinish == null) {
			fetchFailedCounter++;
			if (NetworkChecker.Instance.p_isConnectedToInternet) {
				IronSource_Rewarded.FetchFailed.LogEvent(fetchFailedCounter);
			} else {
				IronSource_Rewarded.FetchFailedNoInternet.LogEvent(fetchFailedCounter);
			}
		}
	}

	private void OnRewarded(IronSourcePlacement placement) {
		rewarded = true;
	}

	private void OnClosed() {
		IronSource_Rewarded.Closed.LogEvent(SecondsSinceLastEvent());
		Finish(rewarded);
	}

	private void OnShowFailed(IronSourceError error) {
		IronSource_Rewarded.ShowFailed.LogEvent(error.getCode());
		Finish(false);
	}

	private void OnClicked(IronSourcePlacement placement) {
		IronSource_Rewarded.Clicked.LogEvent();
	}

	private void Finish(bool success) {
		Action<bool> callback = onFinish;
		onFinish = null;
		callback?.Invoke(success);
	}

	private float SecondsSinceLastEvent() {
		float seconds = Time.unscaledTime - lastEventTime;
		lastEventTime = Time.unscaledTime;
		return seconds;
	}
}
}
