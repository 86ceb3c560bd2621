/*
 * A one-time offer asking the user to follow an Instagram page. It stays ready until the follow
 * button is clicked, and it logs displayed, collected and skipped events for the current game
 * mode.
 */
using SelbeDor;
using UnityEngine;

public class InstagramFollowOfferManager : IOfferManager
{
	public override bool IsReady()
	{
		return !DeviceData.InstagramFollowClicked;
	}

	public override void Show()
	{
		Offers.BottomPopupInstagram.Displayed.LogEvent(GameDirector.CurrentGameMode);
	}

	public void OnFollowButtonClicked()
	{
		Offers.BottomPopupInstagram.Collected.LogEvent(GameDirector.CurrentGameMode);
		// Set before the page opens, so IsReady returns false from now on and this offer drops out
		// of selection.
		DeviceData.InstagramFollowClicked = true;
		Application.OpenURL("https://www.instagram.com/sampleartpage/");
		CloseOfferPanel();
	}

	public override void OnCloseOfferButtonClicked()
	{
		Offers.BottomPopupInstagram.Skipped.LogEvent(GameDirector.CurrentGameMode);
	}
}
