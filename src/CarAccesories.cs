using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bike's paint and upgrade parts.
/// </summary>
public class CarAccesories : MonoBehaviour
{
	public Color DefaultColor;

	public List<Color> PaintsColors;

	public void SetCarColor(Color color)
	{
	}

	public void loadUpgrades()
	{
	}
}
