/*
 * Records a completed purchase or restore in stored data, and applies the one-time bonus only on
 * fresh purchases.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppGranter : MonoBehaviour 
{
	
	// grants actions with one time bonus 
	public static void GrantInApp( InAppProduct product, bool isRestoring )
	{
		// A fresh purchase is always recorded. A restore is recorded only when the product isn't
		// already stored, so it isn't added twice.
		if( !isRestoring || !StoredDataHelper.IsInAppBought( product ) ) 
		{
			// The product must have an entry in InAppDB, because a null result is dereferenced
			// here.
			if( DBs.InAppDB.GetInAppInfo( product ).ProductType != ProductType.Subscription )  // subscriptions aren't saved as purchases
			{
				StoredDataHelper.AddBoughtProduct( product );
				Debug.Log( "InAppGranter. AddedBoughtInapp: " + product );
			}
		}
		
		// Restores skip the bonus, so it is granted once per real purchase.
		if( !isRestoring )
		{
			switch( product )
			{
				default:
					break;
			}
			
			Debug.Log( "InAppGranter. AppliedProductOneTimeBonus: " + product );
		}
	}
	
}
