/// <summary>
/// Chooses the real-money pack to offer.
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

	public bool GetShouldPushPack()
	{
		return false;
	}

	public eStoreId GetPackToPush()
	{
		return default(eStoreId);
	}

	public int GetRevivePackLives()
	{
		return 0;
	}

	public int GetPackCoins(eStoreId pack)
	{
		return 0;
	}

	public void GiveStarterPack(eStoreId pack)
	{
	}
}
