// Stand-in for the AlbeTix store SDK's record of a purchase paid in virtual currency.
namespace AlbeTix.Store
{
    public class TransactionVirtual
    {
        public float price;
    }
}
