/// <summary>
/// The real-money products of the store.
/// </summary>
public enum eStoreId
{
	StarterPack1,
	StarterPack2,
	MultiplicadorCoins,
	Revives,
	PackCoins1,
	PackCoins2,
	PackCoins3,
	PackCoins4,
	PackRewarded,
	RemoveAds
}
