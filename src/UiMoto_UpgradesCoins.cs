using UnityEngine;

/// <summary>
/// The prices on the garage's upgrade and buy buttons.
/// </summary>
public class UiMoto_UpgradesCoins : MonoBehaviour
{
	public void SetCoins(int coins, eAccesory accesory, bool buyed)
	{
	}

	public void SetBikeCoins(int coins, bool buyed)
	{
	}

	public void SetBikeCash(string price, bool buyed)
	{
	}
}
