/*
 * Base for an offer shown in the offer panel. The panel passes its close callback to Init, and a
 * subclass calls CloseOfferPanel to dismiss itself.
 */
using System;
using UnityEngine;

public abstract class IOfferManager : MonoBehaviour
{
	private Action closeOfferPanelAction;

    public void Init(Action closeOfferPanelAction)
	{
		this.closeOfferPanelAction = closeOfferPanelAction;
	}

    public abstract bool IsReady();

    public abstract void Show();

    protected void CloseOfferPanel()
    {
		// Needs Init to have stored a non-null action first, because invoking a null delegate
		// throws.
		closeOfferPanelAction();
    }

    public abstract void OnCloseOfferButtonClicked();
}
