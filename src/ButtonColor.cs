/*
 * Keeps a swatch's paint colour and shows it on its Image; PaintColor returns the colour last
 * passed to setColor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A paint swatch button.
/// </summary>
public class ButtonColor : MonoBehaviour
{
	[SerializeField] private Image _image;

	private Color _paintColor;

	public Color PaintColor { get { return _paintColor; } }

	public void setColor(Color color)
	{
		_paintColor = color;
		_image.color = color;
	}
}
