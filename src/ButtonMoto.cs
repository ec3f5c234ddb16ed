using UnityEngine;

/// <summary>
/// A bike's button in the garage scroll.
/// </summary>
public class ButtonMoto : MonoBehaviour
{
	public eBike BikeType { get; private set; }

	public void createButton(string name, eBike type, UiMotoSelection owner, int index, Sprite icon)
	{
	}

	public void scaleToSmall()
	{
	}

	public void scaleToBig()
	{
	}
}
