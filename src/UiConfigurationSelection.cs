using UnityEngine;

/// <summary>
/// The difficulty and weather screens of the all-modes menu: their settings panel
/// (UiMenuMap_Panel_Configurations) chooses the AI level, the weather and the night, and Play loads
/// the race.
/// </summary>
public class UiConfigurationSelection : MonoBehaviour
{
	public void goPlay()
	{
		GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
		GuiManager.Instance.LoadScene(eScenes.SceneInGame, null);
	}
}
