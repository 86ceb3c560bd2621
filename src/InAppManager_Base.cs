/*
 * Shared base for the store managers. It holds the UI, a localized price table that subclasses
 * fill, and the multicast purchase callback. Callers reach prices and callback registration only
 * through IInAppManager, through the explicit implementations at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class InAppManager_Base : MonoBehaviour, IInAppManager
{
    protected InAppManagerUI ui;

	protected Dictionary<InAppProduct, string> localizedPrices = new Dictionary<InAppProduct, string>();

	/// <summary>
	/// Starts as an empty lambda, so invoking it never meets null, even with no subscribers or
	/// after all have unsubscribed.
	/// </summary>
	protected Action<InAppProduct, bool> OnProductBought = ( InAppProduct a, bool b ) => { };
	
	public void Init( InAppManagerUI ui )
	{
		this.ui = ui;
	}
	
	public abstract void BuyProduct( InAppProduct product );
	public abstract bool IsSubscriptionActive( InAppProduct product );
    public abstract bool RestorePurchases();

    /// <summary>
    /// Returns the literal "ERROR" for a product that has no stored price yet.
    /// </summary>
    string GetLocalizedPrice( InAppProduct product )
    {
        if( localizedPrices.ContainsKey( product ) )
        {
            return localizedPrices[product];
        }
        else
        {
            Debug.Log( "No localized price for product: " + product.ToString() );

            return "ERROR";
        }
    }

    /// <summary>
    /// Explicit implementations, so these members can be called only through an IInAppManager
    /// reference such as InAppManager.Instance.
    /// </summary>
    string IInAppManager.GetLocalizedPrice( InAppProduct product ) => GetLocalizedPrice( product );

    void IInAppManager.RegisterToOnProductBought( Action<InAppProduct, bool> action ) => OnProductBought += action;
    void IInAppManager.UnregisterFromOnProductBought(Action<InAppProduct, bool> action) => OnProductBought -= action;
}
