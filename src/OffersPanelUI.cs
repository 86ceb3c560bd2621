/*
 * Shows one offer at a time by instantiating a copy of the given offer prefab under spawnParent
 * and activating holder. Hiding destroys that copy. The copy gets HideOffer as its close callback,
 * so the offer can dismiss the panel itself.
 */
using UnityEngine;

public class OffersPanelUI : MonoBehaviour, IOfferDisplayer
{
	[SerializeField] private GameObject holder;
	[SerializeField] private Transform spawnParent;

	private IOfferManager activeOffer;

	public void DisplayOffer(IOfferManager offerManagerPrefab)
    {
        // Destroys any previous copy first, so only one offer instance exists.
        HideOffer();

        var go = offerManagerPrefab.gameObject;
        activeOffer = Instantiate(go, spawnParent).GetComponent<IOfferManager>();

        activeOffer.Init(HideOffer);
        activeOffer.Show();

        holder.SetActive(true);
    }

	public void OnCloseOfferButtonClicked()
    {
		// The close event goes to the offer before it is destroyed, so the offer can log the skip.
		if (activeOffer != null)
			activeOffer.OnCloseOfferButtonClicked();

		HideOffer();
    }

    public void HideOffer()
    {
        if (activeOffer != null)
        {
            Destroy(activeOffer.gameObject);
            activeOffer = null;
        }

        holder.SetActive(false);
    }

}
