/*
 * Serializable data pairing each offer with a selection weight, grouped into lists for priority.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OfferInfo
{
	public IOfferManager manager;
	public int weight = 1;
}

[Serializable]
public class OfferInfoList
{
	public List<OfferInfo> list = new List<OfferInfo>();
}
