/*
 * Asks for a store rating each time a timelapse ends, except the one played when a picture first
 * opens. On iOS the native review request is used only if the OS check passes. On Android a rate
 * dialog appears while the stored status is still NotYetRated. The dialog's answer is saved in
 * PlayerPrefs, so once the user rates or declines it never shows again, while any other answer
 * keeps it eligible.
 */
using UnityEngine;

public class RateMeController : MonoBehaviour
{
	private const string RATE_PREFS_KEY = "RATE_PREFS_KEY";

	private AndroidRateUsPopUp ratePopUp;

	private void OnEnable()
	{
		// Paired with the unsubscribe in OnDisable, so a disabled controller gets no events and is
		// not subscribed twice.
		Timelapse.OnTimelapseEnded += OnTimelapseEnded;
	}

	private void OnDisable()
	{
		Timelapse.OnTimelapseEnded -= OnTimelapseEnded;
	}

	private void OnTimelapseEnded(bool isOnInit)
	{
		if (!isOnInit) //If it's not Init PictureOpening then we save a picture
			CheckRate();
	}

	private void CheckRate()
	{
		if (PlatformRecognition.IsIOSMobile && OperatingSystemSupportsNewReview())
		{
			NativeReviewRequest.RequestReview();
		}
		else if (PlatformRecognition.IsAndroidDevice && CanShowRate())// Activate rate for Android
		{
			string title = "Rate My Pixels";
			string message = "If you enjoy using My Pixels, please take a moment to rate it. Thanks for your support!";
			string applicationAdress = "market://details?id=com.example.colorapp";

			ratePopUp = AndroidRateUsPopUp.Create(title, message, applicationAdress);
			// Subscribed for each dialog and removed in the callback, so each dialog reports only
			// once.
			ratePopUp.ActionComplete += OnAndroidRateCallback;
		}
	}

	private bool OperatingSystemSupportsNewReview()
	{
		return false;
	}

	private void OnAndroidRateCallback(AndroidDialogResult result)
	{
		ratePopUp.ActionComplete -= OnAndroidRateCallback;

		switch (result)
		{
			case AndroidDialogResult.DECLINED:
				SetRateStatus(RateStatus.Declined);
				break;

			case AndroidDialogResult.RATED:
				SetRateStatus(RateStatus.Rated);
				break;

			// Every answer other than rated or declined keeps the status NotYetRated, so the
			// dialog can come back after the next saved picture.
			case AndroidDialogResult.YES:
			case AndroidDialogResult.NO:
			case AndroidDialogResult.REMIND:
			case AndroidDialogResult.CLOSED:
				SetRateStatus(RateStatus.NotYetRated);
				break;
		}
	}

	private bool CanShowRate()
	{
		return GetRateStatus() == RateStatus.NotYetRated;
	}

	private RateStatus GetRateStatus()
	{
		// Returns NotYetRated when the key has never been written.
		return (RateStatus)PlayerPrefs.GetInt(RATE_PREFS_KEY, (int)RateStatus.NotYetRated);
	}

	private void SetRateStatus(RateStatus status)
	{
		PlayerPrefs.SetInt(RATE_PREFS_KEY, (int)status);
	}

	/// <summary>
	/// Saved as an int, so reordering members would change the meaning of values already stored.
	/// </summary>
	private enum RateStatus
    {
		NotYetRated,
		Rated,
		Declined
    }
}
