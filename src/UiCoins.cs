using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Redraws the coin1 total every frame so it follows any stock change.
/// </summary>
public class UiCoins : MonoBehaviour
{
	[SerializeField]
	private Text _textCoins;

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		_textCoins.text = MyStore.Instance.FindCurrency(eCurrency.coin1).stock.ToString("n0");
	}
}
