using UnityEngine;

namespace UI
{
	/// <summary>
	/// A game-mode button on the mode selection screen; its highlight shows while it is selected.
	/// </summary>
	public class ButtonModeSelection : MonoBehaviour
	{
		[SerializeField]
		private GameObject _selected;

		public void selectButton(bool selected)
		{
			_selected.SetActive(selected);
		}
	}
}
