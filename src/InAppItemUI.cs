/*
 * A shop item widget that shows its product's localized price and switches between available and
 * unavailable objects. It listens for purchase events only while enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class InAppItemUI : MonoBehaviour
{
	[SerializeField] InAppProduct product;
	[SerializeField] TextMeshProUGUI priceText;
	[SerializeField] TextMeshProUGUI coinsAmountText;
	[SerializeField] List<GameObject> objectsToEnableWhenAvailable;
	[SerializeField] List<GameObject> objectsToEnableWhenUnavailable;

	void OnEnable()
	{
		// Registering here and unregistering in OnDisable keeps disabled items from being called.
		// Removal works because delegates built from the same method on the same object compare
		// equal.
		InAppManager.Instance.RegisterToOnProductBought( Refresh );
		Refresh();
	}
	
	void OnDisable()
	{
		InAppManager.Instance.UnregisterFromOnProductBought( Refresh );
	}

	/// <summary>
	/// Ignores its arguments, so a purchase of any product refreshes every enabled item.
	/// </summary>
	void Refresh( InAppProduct boughtProduct, bool isRestoring )
	{
		Refresh();
	}

	void Refresh()
	{
		priceText.text = InAppManager.Instance.GetLocalizedPrice( product );
		// Available means offered for sale, not already recorded as bought, and without an active
		// subscription.
		bool available = StoredDataHelper.GetInAppsAvailableToBuy().Contains( product ) && !StoredDataHelper.IsInAppBought( product )
			&& !InAppManager.Instance.IsSubscriptionActive( product );
		objectsToEnableWhenAvailable.SetActive( available );
		objectsToEnableWhenUnavailable.SetActive( !available );
    }

    public void OnBuyButtonClicked()
	{
		InAppManager.Instance.BuyProduct( product );
	}
}
