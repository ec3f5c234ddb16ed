/*
 * Opens the pending first screen once and clears it, or else opens "UiPlay".
 */
using UnityEngine;

public class MainMenuLoader : MonoBehaviour
{
	private void Start()
	{
		if (GuiManager.Instance.FirstGui != string.Empty)
		{
			GuiManager.Instance.ChangeGui(GuiManager.Instance.FirstGui);
			GuiManager.Instance.FirstGui = string.Empty;
		}
		else
		{
			GuiManager.Instance.ChangeGui("UiPlay");
		}
	}

	private void Update()
	{
	}
}
