using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// A rider's button in the character scroll, named after its rider, with the rider's icon.
/// </summary>
public class ButtonCharacter : MonoBehaviour
{
	[SerializeField] private Image _icon;

	private eDriver _characterType;

	public eDriver CharacterType { get { return _characterType; } }

	public void createButton(eDriver type, HorizontalScrollSnap scroll, int index, Sprite icon)
	{
		_characterType = type;
		gameObject.name = type.ToString();
		_icon.sprite = icon;
	}
}
