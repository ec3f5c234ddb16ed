using UnityEngine;
using UnityEngine.UI;
using Language;

/// <summary>
/// The labels of a starter pack offer: its name, price, and the coins and lives it gives.
/// </summary>
public class StarterPackLabels_like : MonoBehaviour
{
	[SerializeField] private Text _packName;
	[SerializeField] private Text _price;
	[SerializeField] private Text _coins;
	[SerializeField] private Text _lives;

	public void SetPack(eStoreId pack)
	{
		_packName.text = LanguageSettings.GetString(pack == eStoreId.StarterPack1 ? "txtStarter1" : "txtStarter2");
		_price.text = MyStore.Instance.FindProduct(pack).LocalizedPriceString;
		_coins.text = PushiapManager.Instance.GetPackCoins(pack).ToString();
		_lives.text = string.Format(LanguageSettings.GetString("txtQuantityPackLives"), PushiapManager.Instance.GetPackLives(pack));
	}
}
