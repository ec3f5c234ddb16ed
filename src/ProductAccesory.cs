/// <summary>
/// A bike's paint or upgrade level for sale.
/// </summary>
public class ProductAccesory : Product
{
}
