/*
 * A one-time offer asking the user to like a Facebook page. It stays ready until the like button
 * is clicked, and it logs displayed, collected and skipped events for the current game mode.
 */
using SelbeDor;
using UnityEngine;

public class FacebookLikeOfferManager : IOfferManager
{
	public override bool IsReady()
	{
		return !DeviceData.FacebookLikeClicked;
	}

	public override void Show()
	{
		Offers.BottomPopupFacebook.Displayed.LogEvent(GameDirector.CurrentGameMode);
	}

	public void OnLikeButtonClicked()
	{
		Offers.BottomPopupFacebook.Collected.LogEvent(GameDirector.CurrentGameMode);
		// Set before the page opens, so IsReady returns false from now on and the factory never
		// picks this offer again.
		DeviceData.FacebookLikeClicked = true;
		Application.OpenURL("https://www.facebook.com/sampleartpage/");
		CloseOfferPanel();
	}

	public override void OnCloseOfferButtonClicked()
	{
		Offers.BottomPopupFacebook.Skipped.LogEvent(GameDirector.CurrentGameMode);
	}
}
