/// <summary>
/// Chooses the real-money pack to offer: after every third game, a starter pack while one is unbought
/// and none was offered yet, then the free coins of a video. It also holds what each pack gives.
/// </summary>
public class PushiapManager
{
	static PushiapManager _instance;

	public static PushiapManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new PushiapManager();
			return _instance;
		}
	}

	public int GamesBetweenPushes = 3;
	public int RevivePackLives = 5;

	public bool GetShouldPushPack()
	{
		return Configuration.Instance.GameMode.GetGamesPlayed() % GamesBetweenPushes == 0;
	}

	/// <summary>
	/// The starter pack is chosen as the menu chooses it: a player who bought anything gets pack 2
	/// first, others pack 1; the one owned gives way to the other.
	/// </summary>
	public eStoreId GetPackToPush()
	{
		bool pack1 = MyStore.Instance.FindProduct(eStoreId.StarterPack1).IsBought();
		bool pack2 = MyStore.Instance.FindProduct(eStoreId.StarterPack2).IsBought();
		if ((!pack1 || !pack2) && !Configuration.Instance.Pushiap.GetStarterPackPushed())
		{
			bool second = MyStore.Instance.GetIapBought() ? !pack2 : pack1;
			return second ? eStoreId.StarterPack2 : eStoreId.StarterPack1;
		}
		return eStoreId.PackRewarded;
	}

	public int GetRevivePackLives()
	{
		return RevivePackLives;
	}

	public int GetPackCoins(eStoreId pack)
	{
		switch (pack)
		{
			case eStoreId.PackRewarded: return 500;
			case eStoreId.PackCoins1: return 5000;
			case eStoreId.PackCoins2: return 15000;
			case eStoreId.PackCoins3: return 35000;
			case eStoreId.PackCoins4: return 80000;
			case eStoreId.StarterPack1: return 10000;
			case eStoreId.StarterPack2: return 30000;
			default: return 0;
		}
	}

	public int GetPackLives(eStoreId pack)
	{
		switch (pack)
		{
			case eStoreId.StarterPack1: return 3;
			case eStoreId.StarterPack2: return 10;
			default: return 0;
		}
	}

	public void GiveStarterPack(eStoreId pack)
	{
		MyStore.Instance.GiveCoins(GetPackCoins(pack), eCurrency.coin1);
		Configuration.Instance.Bike.SetLives(Configuration.Instance.Bike.GetLives() + GetPackLives(pack));
	}
}
