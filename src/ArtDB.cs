/*
 * Asset holding the category data, the category order and the local art entries. AllAvailableArts
 * builds a new list on every read: remote arts in reverse index order first, then the local arts,
 * then ArtDBHelper's free-content filter. GetArtInfo searches that list by ID.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "ArtDB", menuName = "ScriptableObjects/ArtDB", order = 1)]
public class ArtDB : ScriptableObject
{
	[SerializeField] private List<CategoryInfo> categories;
	[SerializeField] private List<ArtCategory> categoryOrder;

	[SerializeField] private List<ArtInfo> availableArt;

	/// <summary>
	/// Created on first access through RemoteArts, so it is never null when read through the
	/// property.
	/// </summary>
	private RemoteArtsInfo remoteArts;

	public List<CategoryInfo> Categories => categories;
	public List<ArtCategory> CategoryOrder => categoryOrder;

	public RemoteArtsInfo RemoteArts
	{
		get
		{
			if (remoteArts == null)
			{
				remoteArts = new RemoteArtsInfo();
			}
			return remoteArts;
		}
	}

	public List<IArtInfo> AllAvailableArts
	{
		get
		{
			List<IArtInfo> artInfos = new List<IArtInfo>();

			// Add remote arts
			for (int i = RemoteArts.Count - 1; i >= 0; i--)
			{
				// Walks from the highest index down, so the last remote entry comes first.
				artInfos.Add(RemoteArts[i]);
			}

			// Add local arts
			artInfos.AddRange(availableArt.Cast<IArtInfo>());

			// Filter by free content %
			artInfos = ArtDBHelper.GetArtsFilteredByFreeContentRatio(artInfos);

			return artInfos;
		}
	}

	public IArtInfo GetArtInfo(string artID)
	{
		// Rebuilds and refilters the whole list on each call; gives null when no visible art has
		// this ID.
		return AllAvailableArts.Find(x => x.ID == artID);
	}

}
