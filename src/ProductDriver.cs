/// <summary>
/// A rider for sale.
/// </summary>
public class ProductDriver : Product
{
}
