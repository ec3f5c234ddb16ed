using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// A rider's button in the character scroll.
/// </summary>
public class ButtonCharacter : MonoBehaviour
{
	public eDriver CharacterType { get; private set; }

	public void createButton(eDriver type, HorizontalScrollSnap scroll, int index, Sprite icon)
	{
	}
}
