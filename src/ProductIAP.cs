/// <summary>
/// A real-money product.
/// </summary>
public class ProductIAP : Product
{
	public string LocalizedPriceString { get; set; }

	public int PayIdSlot;
}
