/*
 * Keeps the highlight of four mode buttons (endless, AI race, multiplayer, story) in step with the
 * menu's active mode. ShowSelection first resets every button to enabled through HideSelections,
 * then marks the one button matching the mode as selected, so at most one is selected after it
 * returns. DisableButtons greys out all four.
 */
using UnityEngine;

public class UiMenuMap_ModesButtonsManager : MonoBehaviour {

	/// <summary>
	/// States passed to each button's SetState; only disabled and selected change what a button
	/// shows beyond its default active look.
	/// </summary>
	public enum eButtonState {
		enabled = 0,
		disabled = 1,
		selected = 2
	}

	// SERIALIZED MEMBERS: -------------------------------------------
	[SerializeField] private UiMenuMap_ModesButtons _ButtonEndless;
	[SerializeField] private UiMenuMap_ModesButtons _ButtonRaceIA;
	[SerializeField] private UiMenuMap_ModesButtons _ButtonMultiplayer;
	[SerializeField] private UiMenuMap_ModesButtons _ButtonStoryMode;
	// VARIABLES: ----------------------------------------------------
	
	// METHODS: ------------------------------------------------------
	/// <summary> Funcion llamada despues de que la escena ha sido inicializada </summary>
	void Start()
	{
		
	}
	
	/// <summary> Función llamada una vez por frame, el tiempo depende del timeScale </summary>
	void Update()
	{
		
	}
	
	public void HideSelections()
	{
		_ButtonEndless.SetState (UiMenuMap_ModesButtonsManager.eButtonState.enabled);
		_ButtonRaceIA.SetState (UiMenuMap_ModesButtonsManager.eButtonState.enabled);
		_ButtonMultiplayer.SetState (UiMenuMap_ModesButtonsManager.eButtonState.enabled);
		_ButtonStoryMode.SetState (UiMenuMap_ModesButtonsManager.eButtonState.enabled);
	}

	public void DisableButtons()
	{
		_ButtonEndless.SetState (UiMenuMap_ModesButtonsManager.eButtonState.disabled);
		_ButtonRaceIA.SetState (UiMenuMap_ModesButtonsManager.eButtonState.disabled);
		_ButtonMultiplayer.SetState (UiMenuMap_ModesButtonsManager.eButtonState.disabled);
		_ButtonStoryMode.SetState (UiMenuMap_ModesButtonsManager.eButtonState.disabled);
	}
	public void ShowSelection(UiMenuMap.eActiveMode mode)
	{
		// Resetting first clears a highlight left by an earlier call, and also re-enables buttons
		// that DisableButtons had turned off.
		HideSelections ();
		switch (mode) 
		{
		case UiMenuMap.eActiveMode.endless:
			_ButtonEndless.SetState (UiMenuMap_ModesButtonsManager.eButtonState.selected);
			break;
		case UiMenuMap.eActiveMode.raceia:
			_ButtonRaceIA.SetState (UiMenuMap_ModesButtonsManager.eButtonState.selected);
			break;
		case UiMenuMap.eActiveMode.multiplayer:
			_ButtonMultiplayer.SetState (UiMenuMap_ModesButtonsManager.eButtonState.selected);
			break;
		case UiMenuMap.eActiveMode.story:
			_ButtonStoryMode.SetState (UiMenuMap_ModesButtonsManager.eButtonState.selected);
			break;
		// Story and story-level modes both highlight the story button; a mode with no case here
		// leaves every button plainly enabled.
		case UiMenuMap.eActiveMode.storylevel:
			_ButtonStoryMode.SetState (UiMenuMap_ModesButtonsManager.eButtonState.selected);
			break;
		}
	}

	// AUXILIAR METHODS: ---------------------------------------------
	
}
