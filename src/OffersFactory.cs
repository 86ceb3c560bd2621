/*
 * Picks the offer to show. In debug mode it returns the single debug offer. Otherwise it walks the
 * priority groups from first to last, and from the first group with any ready offer it picks one
 * at random by weight. It returns null when no group has a ready offer.
 */
using System.Collections.Generic;
using UnityEngine;

public class OffersFactory : ScriptableObject
{
	[SerializeField] private IOfferManager debugOffer;
	/// <summary>
	/// Each entry is a priority group, and a group is used only when every group above it has no
	/// ready offer.
	/// </summary>
	[Header("Higher in list = higher priority")]
	[SerializeField] private List<OfferInfoList> priorityOffers;

	public IOfferManager GetOffer()
    {
		if (DBs.BuildSettingsDB.OffersDebugMode)
			return debugOffer;

		foreach (OfferInfoList offerInfoList in priorityOffers)
        {
			IOfferManager offer = GetOfferFromSpecificPriority(offerInfoList.list);
			if (offer != null)
				return offer;
        }
		return null;
    }

	private IOfferManager GetOfferFromSpecificPriority(List<OfferInfo> list)
	{
		if (list != null && list.Count > 0)
		{  //Get offers from the current list which is ready to show
			// Only offers whose IsReady is true are considered, so once a group's offers are all
			// used up, control passes to the next group.
			List<OfferInfo> readyOffers = list.FindAll(x => x.manager.IsReady());
			if (readyOffers == null || readyOffers.Count == 0)
				return null;

			//Adapt offers to Probability list
			List<ObjectWithProbability<IOfferManager>> listWithProbalibilty = new List<ObjectWithProbability<IOfferManager>>();
			foreach (OfferInfo offer in readyOffers)
			{
				// Each ready offer's weight from OfferInfo becomes its selection probability.
				listWithProbalibilty.Add(new ObjectWithProbability<IOfferManager>(offer.manager, offer.weight));
			}

			return listWithProbalibilty.RandomWithProbability();
		}
		else
		{
			return null;
		}
	}
}
