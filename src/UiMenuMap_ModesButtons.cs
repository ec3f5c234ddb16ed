/*
 * Shows one of three looks for a mode button by toggling child objects: the inactive object only
 * when disabled, the active object otherwise, and the selected marker only when selected.
 */
using UnityEngine;

public class UiMenuMap_ModesButtons : MonoBehaviour {
	
	// SERIALIZED MEMBERS: -------------------------------------------
	[SerializeField] private GameObject _Selected;
	[SerializeField] private GameObject _Active;
	[SerializeField] private GameObject _Inactive;
	// VARIABLES: ----------------------------------------------------
	
	// METHODS: ------------------------------------------------------

	public void SetState(UiMenuMap_ModesButtonsManager.eButtonState state)
	{
		_Inactive.SetActive (state == UiMenuMap_ModesButtonsManager.eButtonState.disabled);
		_Active.SetActive (state != UiMenuMap_ModesButtonsManager.eButtonState.disabled);
		// Selected keeps the active object on as well, so a selected button shows both.
		_Selected.SetActive (state == UiMenuMap_ModesButtonsManager.eButtonState.selected);
	}

	// AUXILIAR METHODS: ---------------------------------------------
	
}
