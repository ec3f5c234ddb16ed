/*
 * Locks play modes while the configuration reports a first play mode other than none. In that case
 * the block stays active and turns on the lock object for every mode except the one matching that
 * first mode, while the challenge lock always shows. With no first play mode, Start hides the
 * whole block. ModesLockedPopup later builds a notice naming the mode to play, using the flags
 * Start set.
 */
using UnityEngine;

public class UiModes_blockmodes : MonoBehaviour {

	// SERIALIZED MEMBERS: -------------------------------------------
	[SerializeField] private GameObject _buttonCH;
	[SerializeField] private GameObject _buttonQM;
	[SerializeField] private GameObject _buttonT;
	[SerializeField] private GameObject _buttonOW;
	[SerializeField] private GameObject _buttonTW;

	// VARIABLES: ----------------------------------------------------
	private bool OnlyQuickmatch;
	private bool OnlyTraining;
	private bool OnlyOneWay;
	private bool OnlyTwoWay;
	// METHODS: ------------------------------------------------------
	
	/// <summary> Funcion llamada despues de que la escena ha sido inicializada </summary>
	void Start()
	{
		int firstPlayMode = Configuration.Instance.GameMode.GetFirstPlayMode ();
		if (firstPlayMode != (int)Configuration.eFirstPlayMode.none) {
			// Activa el block y los botones de bloqueo
			gameObject.SetActive (true);
			
			OnlyQuickmatch = firstPlayMode == (int)Configuration.eFirstPlayMode.Quickmatch;
			OnlyTraining = firstPlayMode == (int)Configuration.eFirstPlayMode.Training;
			OnlyOneWay = firstPlayMode == (int)Configuration.eFirstPlayMode.Oneway;
			OnlyTwoWay = firstPlayMode == (int)Configuration.eFirstPlayMode.Twoway;
			
			_buttonCH.SetActive (true);
			_buttonQM.SetActive (!OnlyQuickmatch);
			_buttonT.SetActive (!OnlyTraining);
			_buttonOW.SetActive (!OnlyOneWay);
			_buttonTW.SetActive (!OnlyTwoWay);
		} else {
			//Desactiva el block de los botones 
			gameObject.SetActive (false);
		}
	}
	
	/// <summary> Función llamada una vez por frame, el tiempo depende del timeScale </summary>
	void Update()
	{
		
	}

	public void ChallengeLockedPopup()
	{
	}
	
	public void ModesLockedPopup()
	{
		// The localized template gets the lowercased name of the allowed mode filled in; endless
		// modes combine the endless label with the one way or two way label.
		string locked_modes = Language.LanguageSettings.GetString ("txtPlayMode");
		if (OnlyQuickmatch)
		{
			locked_modes = string.Format(locked_modes, Language.LanguageSettings.GetString("txtQuickmatch").ToLower());
		}
		if (OnlyTraining)
		{
			locked_modes = string.Format(locked_modes, Language.LanguageSettings.GetString("txtTraining").ToLower());
		}
		if (OnlyTwoWay)
		{
			locked_modes = string.Format(locked_modes, (Language.LanguageSettings.GetString("txtEndless") + " " + Language.LanguageSettings.GetString("txtTwoWay")).ToLower());
		}
		if (OnlyOneWay)
		{
			locked_modes = string.Format(locked_modes, (Language.LanguageSettings.GetString("txtEndless") + " " + Language.LanguageSettings.GetString("txtOneWay")).ToLower());
		}

		// The popup is a notification with no callback, so closing it triggers nothing further
		// here.
		UIGenericPopUp popup = GuiManager.Instance.AddGui ("UiGenericPopUp").GetComponent<UIGenericPopUp> ();
		popup.SetProperties (ePopUpType.Notification, Language.LanguageSettings.GetString ("txtToUnlockTitle"), Language.LanguageSettings.GetString ("txtToUnlockDesc") + "\n -" + locked_modes, null);
	}
}
