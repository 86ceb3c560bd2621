/*
 * A product entry edited in the Inspector, with read-only properties over private serialized
 * fields. Code reads it through InAppDB lookups.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[System.Serializable]
public class InAppInfo
{
	[SerializeField] InAppProduct Product_p;
	/// <summary>
	/// The store's identifier. InAppDB.GetProductByID matches it exactly, so it must equal the ID
	/// the store reports.
	/// </summary>
	[SerializeField] string ProductID_p;
	[SerializeField] int Price_p;
	[SerializeField] UnityEngine.Purchasing.ProductType ProductType_p;
	[SerializeField] string Name_p;
	
	public InAppProduct Product
	{
		get { return Product_p; }
	}
	
	public string ProductID
	{
		get { return ProductID_p; }
	}
	
	public int Price
	{
		get { return Price_p; }
	}
	
	public ProductType ProductType
	{
		get { return ProductType_p; }
	}
	
	
	public string Name
	{
		get { return Name_p; }
	}
	
	/// Returns Price for PLN/USD/etc. locale, based on Price property.
	public string GetPriceAsStringWith99()
	{
		return CommonMethods.GetPriceAsStringWith99( Price );
	}
}
