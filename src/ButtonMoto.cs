using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bike's button in the garage scroll, named after its bike, with its icon; enlarged while it is the
/// selected page.
/// </summary>
public class ButtonMoto : MonoBehaviour
{
	[SerializeField] private Image _icon;

	private eBike _bikeType;

	public eBike BikeType { get { return _bikeType; } }

	public void createButton(string name, eBike type, UiMotoSelection owner, int index, Sprite icon)
	{
		_bikeType = type;
		gameObject.name = name;
		_icon.sprite = icon;
	}

	public void scaleToSmall()
	{
		transform.localScale = Vector3.one;
	}

	public void scaleToBig()
	{
		transform.localScale = Vector3.one * 1.2f;
	}
}
