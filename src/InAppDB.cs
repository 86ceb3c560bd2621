/*
 * A ScriptableObject asset holding a serialized list of InAppInfo entries, looked up by product
 * enum or by store product ID. Lookups use Find, so the first matching entry wins. GetInAppInfo
 * and GetInfo return null when nothing matches, while GetProductID and GetProductByID throw.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InAppDB : ScriptableObject 
{
	[SerializeField] List<InAppInfo> InAppInfos_p;
	
	public List<InAppInfo> InAppInfos { get { return InAppInfos_p; } }
	
	public InAppInfo GetInAppInfo( InAppProduct product )
	{
		return InAppInfos.Find( x => x.Product == product );
	}
	
	public string GetProductID( InAppProduct product )
	{
		InAppInfo info = InAppInfos.Find( x => x.Product == product );

		if( info != null )
			return info.ProductID;
		else
			throw new Exception( "No product info for product: " + product );
	}
	
	public InAppProduct GetProductByID( string productID )
	{
		InAppInfo info = InAppInfos.Find( x => x.ProductID == productID );
		
		if( info != null )
			return info.Product;
		else
			throw new Exception( "No product info for product id: " + productID );
	}
	public InAppInfo GetInfo( InAppProduct product )
	{
		return InAppInfos.Find( x => x.Product == product );
	}
}
