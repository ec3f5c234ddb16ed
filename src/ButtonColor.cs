using UnityEngine;

/// <summary>
/// A paint swatch button.
/// </summary>
public class ButtonColor : MonoBehaviour
{
	public Color PaintColor { get; private set; }

	public void setColor(Color color)
	{
	}
}
