using UnityEngine;

namespace UI
{
	/// <summary>
	/// A game-mode button on the mode selection screen.
	/// </summary>
	public class ButtonModeSelection : MonoBehaviour
	{
		public void selectButton(bool selected)
		{
		}
	}
}
