/// <summary>
/// A currency the player holds.
/// </summary>
public class ProductCurrency : Product
{
}
