/*
 * Each time this object is enabled, decides whether an offer is due and tells the attached
 * displayer to show one or hide the panel. An offer is due only once enough seconds have passed
 * since install, since app start and since the last shown offer, with all three limits taken from
 * GTMParameters. In debug mode it is always due.
 */
using UnityEngine;

[RequireComponent(typeof(IOfferDisplayer))]
public class OffersManager : MonoBehaviour
{
	private IOfferDisplayer offerDisplayer;
	
	private void OnEnable()
	{
		// Cached lazily, because OnEnable can run many times for the same object.
		if (offerDisplayer == null)
			offerDisplayer = GetComponent<IOfferDisplayer>();

		TryShowOffer();
	}

	private void TryShowOffer()
	{
		if (IsTimeToShowOffer())
		{
			IOfferManager offer = DBs.OffersFactory.GetOffer();
			if (offer != null)
			{
				// The last-shown time is recorded only when an offer is actually found, so a null
				// result does not restart the waiting period.
				DeviceData.LastTimeOfferShowed = System.DateTime.UtcNow;
				ShowOffer(offer);
			}
			else
			{
				HideOffer();
			}
		}
		else
		{
			HideOffer();
		}
	}

	private bool IsTimeToShowOffer()
	{
		if (DBs.BuildSettingsDB.OffersDebugMode)
			return true;

		float timeSinceInstall = (float)(System.DateTime.UtcNow - DeviceData.InstallTime).TotalSeconds;
		float timeSinceAppStarted = (float)(System.DateTime.UtcNow - DeviceData.AppStartedTime).TotalSeconds;
		float timeSinceLastShowedOffer = (float)(System.DateTime.UtcNow - DeviceData.LastTimeOfferShowed).TotalSeconds;

		// All three must pass. For example, with limits of 60, 30 and 120 seconds, an offer shown
		// 100 seconds ago blocks a new one no matter how long ago install and start were.
		return timeSinceInstall > GTMParameters.OffersFreeTimeAfterAppInstalled
			&& timeSinceAppStarted > GTMParameters.OffersFreeTimeAfterAppStarted
			&& timeSinceLastShowedOffer > GTMParameters.OffersFreeTimeBetweenOffers;
	}

	private void ShowOffer(IOfferManager offer)
	{
		offerDisplayer.DisplayOffer(offer);
	}

	private void HideOffer()
    {
		offerDisplayer.HideOffer();
	}
}
