/// <summary>
/// A bike for sale.
/// </summary>
public class ProductCar : Product
{
}
