using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prices on the garage's upgrade, paint and buy buttons. An upgrade is priced only for an owned
/// bike and not at its last level (price 0); the paint and bike prices show with their buttons.
/// </summary>
public class UiMoto_UpgradesCoins : MonoBehaviour
{
	[SerializeField] private Text _txtSpeed;
	[SerializeField] private Text _txtHandling;
	[SerializeField] private Text _txtBrake;
	[SerializeField] private Text _txtNitro;
	[SerializeField] private Text _txtPaint;
	[SerializeField] private Text _txtBike;
	[SerializeField] private Text _txtBikeCash;

	public void SetCoins(int coins, eAccesory accesory, bool buyed)
	{
		if (accesory == eAccesory.Paint)
		{
			_txtPaint.text = coins.ToString("n0");
			return;
		}
		Text text = accesory == eAccesory.Speed ? _txtSpeed : accesory == eAccesory.Handling ? _txtHandling
			: accesory == eAccesory.Brake ? _txtBrake : _txtNitro;
		text.text = coins.ToString("n0");
		text.gameObject.SetActive(buyed && coins > 0);
	}

	public void SetBikeCoins(int coins, bool buyed)
	{
		_txtBike.text = coins.ToString("n0");
	}

	public void SetBikeCash(string price, bool buyed)
	{
		_txtBikeCash.text = price;
	}
}
