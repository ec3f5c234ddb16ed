/// <summary>
/// Something the store holds: its price and how many the player owns.
/// </summary>
public class Product
{
	public int stock;

	public string description;

	public Price Price = new Price();

	public bool IsBought()
	{
		return stock > 0;
	}
}
