/*
 * Spawns the purchase loading overlay and the result popups. Both use DontDestroyOnLoad so they
 * survive scene changes. At most one loading overlay exists at a time, and showing either result
 * popup removes it.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppManagerUI : MonoBehaviour
{
	[SerializeField] GameObject loadingPrefab;
	[SerializeField] GameObject resultPopupPrefab;

	GameObject loadingObject;

	public void ShowLoadingObject()
	{	
		if( loadingObject == null )
		{
			loadingObject = Instantiate( loadingPrefab );
			DontDestroyOnLoad( loadingObject );
		}
		else
		{
			Debug.LogError( "LoadingObject already exists" );
		}
	}

	public void ShowSuccessPopup( InAppProduct product )
	{
		// The product must have an entry in InAppDB, because its Name is read from that entry.
		SpawnResultPopup().ShowSuccessPopup( DBs.InAppDB.GetInAppInfo( product ).Name );
		HideLoadingObject();
	}

	public void ShowFailurePopup( PurchaseFailureReason failureReason )
    {
        SpawnResultPopup().ShowFailurePopup( failureReason );
        HideLoadingObject();
	}

	void HideLoadingObject()
	{
		if( loadingObject != null )
		{
			Destroy( loadingObject );
			// Destroy runs at the end of the frame, so clearing the field at once lets
			// ShowLoadingObject create a new overlay in the same frame.
			loadingObject = null;
		}
		else
			Debug.Log( "NoLoadingObjectToDestroy" );
	}

	InAppResultPopupUI SpawnResultPopup()
	{
		InAppResultPopupUI popup = Instantiate( resultPopupPrefab ).GetComponent<InAppResultPopupUI>();

		DontDestroyOnLoad( popup.gameObject );

		return popup;
	}
}
