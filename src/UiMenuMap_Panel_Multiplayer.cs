/*
 * Lets the player choose between the challenge and quick match race modes in the multiplayer
 * panel, writing the choice to the shared configuration and to PlayerPrefs and mirroring it in two
 * selection images. Show reads the current race mode back from the configuration, so the images
 * match it each time the panel opens. The login button only checks for an internet connection and,
 * when there is none, shows a warning popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiMenuMap_Panel_Multiplayer : MonoBehaviour {
	
	// SERIALIZED MEMBERS: -------------------------------------------
	[SerializeField] private GameObject _imgChallengeSelected;
	[SerializeField] private GameObject _imgQuickmatchSelected;
	[SerializeField] private GameObject _loginFB;
	[SerializeField] private GameObject _loginFBReward;

	// VARIABLES: ----------------------------------------------------
	
	// METHODS: ------------------------------------------------------
	/// <summary> Funcion llamada despues de que la escena ha sido inicializada </summary>
	void Start()
	{
		// Both login objects start hidden, and nothing in this class turns them back on.
		_loginFB.SetActive (false);
		_loginFBReward.SetActive (false);
	}
	
	/// <summary> Función llamada una vez por frame, el tiempo depende del timeScale </summary>
	void Update()
	{
		
	}

	public void Show()
	{
		gameObject.SetActive (true);
		eRaceMode actual_mode = Configuration.Instance.GameMode.getRaceMode();
		_imgChallengeSelected.SetActive (actual_mode == eRaceMode.RaceFBChallenge);
		_imgQuickmatchSelected.SetActive (actual_mode == eRaceMode.RaceGhostLocal);
	}

	private void selectMode(eRaceMode racemode)
	{
		// Stored as 0 for quick match and as 1 for any other mode, including challenge.
		PlayerPrefs.SetInt("menumap_multiplayer_RaceGhostLocal", racemode == eRaceMode.RaceGhostLocal ? 0 : 1);

		Configuration.Instance.GameMode.setRaceMode (racemode);
		_imgChallengeSelected.SetActive (racemode == eRaceMode.RaceFBChallenge);
		_imgQuickmatchSelected.SetActive (racemode == eRaceMode.RaceGhostLocal);
	}

	public void SelectChallenge()
	{
		selectMode (eRaceMode.RaceFBChallenge);
	}
	
	public void SelectQuickmatch()
	{
		selectMode (eRaceMode.RaceGhostLocal);
	}

	public void OnPressLoginFB()
	{
		goLoginReward();
	}

	private void goLoginReward()
	{
		Main.Instance.ChallengesWebService.GetInternetConnectionAvailable (delegate (bool connected) {
			if (connected) {
			} else {
				GameObject go = GuiManager.Instance.AddGui ("UiGenericPopUp");
				UIGenericPopUp popup = go.GetComponent<UIGenericPopUp> ();
				// The popup callback ignores whether the player accepted.
				popup.SetProperties (ePopUpType.Warning, Language.LanguageSettings.GetString ("txtNoInternetTitle"), Language.LanguageSettings.GetString ("txtNoInternetDesc"), delegate(bool accepted) {
					return;
				});
			}
		});
	}

	// AUXILIAR METHODS: ---------------------------------------------
	
}
