using System;

/// <summary>
/// What a product costs: an amount of a currency, or a real-money product.
/// </summary>
[Serializable]
public class Price
{
	public eCurrency Currency;

	public int Quantity;

	public eStoreId StoreId;
}
