/*
 * Runs the mode-selection map: each On…Selected handler writes the chosen story, endless or race
 * mode into Configuration.Instance.GameMode, centers the scroll view, fires an animator trigger,
 * highlights the mode button and sets the title texts. OnPlay later reads that configuration back
 * to choose between loading the game, searching for players, or the challenge connection check.
 * _levelSelected tells a chosen story level apart from the story overview, and goBack uses it to
 * step back from a level to the overview before leaving the screen. When _FirstMode is set, every
 * selection shows the locked-modes popup instead of changing anything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Language.Components;

public class UiMenuMap : MonoBehaviour {

	/// <summary>
	/// Passed to the modes buttons manager to pick which selection highlight to show; unasigned is
	/// the starting value before any panel is shown.
	/// </summary>
	public enum eActiveMode
	{
		endless,
		raceia,
		multiplayer,
		story,
		storylevel,
		unasigned,
	}

	[SerializeField] private ScrollRectEnsureVisible	_Scroll_Center;
	[SerializeField] private UiMenuMap_Panel_StoryLevel	_Panel_StoryLevel;
	[SerializeField] private UiMenuMap_Panel_Multiplayer _Panel_Multiplayer;
	[SerializeField] private UiMenuMap_Panel_Configurations _Panel_Configurations; 
	[SerializeField] private UiMenuMap_Panel_StoryMode	_Panel_StoryMode;	

	[SerializeField] private UiMenuMap_LevelButtonsManager	_StoryLevelsButtonsManager;
	[SerializeField] private UiMenuMap_ModesButtonsManager	_ModesButtonsManager;	
	[SerializeField] private GameObject	_ButtonsStoryLevels;

	[SerializeField] private StringLanguageSettings	_textTitle;
	[SerializeField] private StringLanguageSettings	_textDesc;

	[SerializeField] private GameObject	_ButtonPlay;
	[SerializeField] private GameObject	_ModesMapCenter;

	[SerializeField] private Animator _buttons_anims;


	private Animator	_animator;
	/// <summary>
	/// Shared gate for the show and hide coroutines: each waits while it is true, so the two
	/// animations never overlap.
	/// </summary>
	private bool _animating;

	eActiveMode			_activePanel;

	 bool OnlyQuickmatch , OnlyTraining , OnlyOneWay , OnlyTwoWay;
	 bool _FirstMode;


	void Start () {       
		_animator = GetComponent<Animator>();
		_StoryLevelsButtonsManager.Init ();

		ShowDefaultMode ();
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) 
		    && GuiManager.Instance.getIsFrontGui (this.gameObject)) {
			goBack ();
		}
	}

	bool _onlyShowPanel = false;

	private void HidePanels(Action callback)
	{
		// The one-time flag skips the hide animation and clears itself, so only the first call
		// after it is set runs the callback at once.
		if (_onlyShowPanel) {
			_onlyShowPanel = false;
			_animating = false;
			callback ();
		} else {

			StartCoroutine (iHidePanels ( () => {
				_animating = false;
				callback ();
			}));
		}
	}

	private void ShowPanels()
	{
		StartCoroutine (iShowPanels ());
	}

	private IEnumerator iHidePanels(Action callback) 
	{
		while (_animating) {
			yield return null;
		}

		// The hide coroutine does not clear this itself; the wrapper callback in HidePanels does
		// so before the caller's callback runs.
		_animating = true;

		_animator.Play ("ui_menumap_hide_panels");

		float _time = _animator.GetCurrentAnimatorStateInfo (0).length;
		// Counts down the clip length with frame time, so the panels are turned off only after
		// about one full clip has played.
		while (_time > 0f) {
			_time -= Time.deltaTime;
			yield return null;
		}

		HidePanels ();

		callback ();
	}

	private IEnumerator iShowPanels() 
	{
		while (_animating) {
			yield return null;
		}

		_animating = true;

		_animator.Play ("ui_menumap_show_panels");

		float _time = _animator.GetCurrentAnimatorStateInfo (0).length;
		while (_time > 0f) {
			_time -= Time.deltaTime;
			yield return null;
		}

		// Unlike the hide path, the show coroutine clears the gate itself.
		_animating = false;
	}

	private void HidePanels()
	{
		_Panel_StoryLevel.gameObject.SetActive (false);
		_Panel_Multiplayer.gameObject.SetActive (false);
		_Panel_Configurations.gameObject.SetActive (false);
		_Panel_StoryMode.gameObject.SetActive (false);	

		_ButtonPlay.SetActive (false);	
	}

	private void HideSelectionButtons()
	{
		_ModesButtonsManager.HideSelections ();
	}

	private void CenterMap(GameObject item)
	{
		_Scroll_Center.CenterOnItem (item.transform as RectTransform);
	}

	private void CenterMap(int nLevel)
	{
		// Scans every level button in the scene: the matching one is centered and highlighted and
		// all others are cleared, so at most one level shows as selected. With no match, all are
		// cleared and the scroll stays put.
		UiMenuMap_LevelButton[] buttons = FindObjectsOfType<UiMenuMap_LevelButton> ();

		foreach (UiMenuMap_LevelButton button in buttons) {
			if (button.Level == nLevel) {
				_Scroll_Center.CenterOnItem (button.transform as RectTransform);	
				button.SetSelected (true);
			} else {
				button.SetSelected (false);
			}
		}
	}

	private bool GetFirstMode()
	{
		int firstmode = 0;
		if (firstmode != 0) {

			OnlyQuickmatch = firstmode == 1?true:false;
			OnlyTraining = firstmode == 2?true:false;
			OnlyOneWay = firstmode == 3?true:false;
			OnlyTwoWay = firstmode == 4?true:false;
			_FirstMode = true;

			Configuration.Instance.GameMode.SetStoryMode (false);
			switch (firstmode) {
			case 1: //quickmatch
				Configuration.Instance.GameMode.setGameMode (eGameMode.Race);
				Configuration.Instance.GameMode.setRaceMode (eRaceMode.RaceGhostLocal);
				break;
			case 2:
				Configuration.Instance.GameMode.setGameMode (eGameMode.Race);
				Configuration.Instance.GameMode.setRaceMode (eRaceMode.RaceIA);
				break;
			case 3:
				Configuration.Instance.GameMode.setGameMode (eGameMode.OneWay);
				break;
			case 4:
				Configuration.Instance.GameMode.setGameMode (eGameMode.TwoWay);
				break;
			}
		}
		return firstmode != 0;
	}

	public void ShowModesLockedPopup()
	{
		string text = Language.LanguageSettings.GetString ("txtPlayMode");
		// Each set flag fills the localized template with its lower-cased mode name, and the
		// result is appended as a dash line to the unlock description.
		if (OnlyQuickmatch) 
			text =  string.Format(text, Language.LanguageSettings.GetString ("txtQuickmatch").ToLower());
		if (OnlyTraining) 
			text =  string.Format(text, Language.LanguageSettings.GetString ("txtTraining").ToLower());
		if (OnlyTwoWay) 
			text =  string.Format(text, (Language.LanguageSettings.GetString ("txtEndless") + " " + Language.LanguageSettings.GetString ("txtTwoWay")).ToLower());
		if (OnlyOneWay) 
			text =  string.Format(text, (Language.LanguageSettings.GetString ("txtEndless") + " " + Language.LanguageSettings.GetString ("txtOneWay")).ToLower());
		GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, 
			Language.LanguageSettings.GetString("txtToUnlockTitle"), Language.LanguageSettings.GetString("txtToUnlockDesc") + "\n -" + text,null);
	}
	private void ShowDefaultMode ()
	{
		if (GetFirstMode ()) {
			_ModesButtonsManager.DisableButtons ();
			return;
		}

		// The first panel shown on opening skips the hide animation.
		_onlyShowPanel = true;
		_activePanel = eActiveMode.unasigned;

		if ( Configuration.Instance.GameMode.GetStoryMode()) {

			if (GuiManager.Instance.FromIngame) {
				// Cleared at once, so only the first opening after a game jumps straight to the
				// last available level; later openings show the story overview.
				GuiManager.Instance.FromIngame = false;
				SelectStoryLevel (Main.Instance.StoryMode.GetLastLevelAvailable ());
			} else {
				OnStoryModeSelected ();
			}
		} 
		else 
		{
			eGameMode gameMode = Configuration.Instance.GameMode.getGameMode ();

			if (gameMode == eGameMode.OneWay || gameMode == eGameMode.TwoWay) 
			{
				OnEndlessSelected ();
			} 
			else if (gameMode == eGameMode.Race) 
			{
				eRaceMode raceMode = Configuration.Instance.GameMode.getRaceMode ();
				if (raceMode == eRaceMode.RaceIA) {
					OnRaceIASelected ();
				} else if (raceMode == eRaceMode.RaceGhostLocal || raceMode == eRaceMode.RaceFBChallenge) {
					OnMultiplayerSelected ();
				}
			}
		}
	}

	private void SetTitle(StoryModeLevel level)
	{
		string txtMode = string.Empty;

		switch (level.GameMode) {
			case eGameMode.OneWay:
				txtMode = Language.LanguageSettings.GetString ("txtOneWay");
				break;
			case eGameMode.TwoWay:
				txtMode = Language.LanguageSettings.GetString ("txtTwoWay");
				break;
			case eGameMode.Race:
				// For example, 3 opponents gives the localized mode word followed by " 1 VS 3".
				txtMode = Language.LanguageSettings.GetString("txtMode") + " 1 VS " + level.RaceOpponentsCount;
				break;
		}

		_textTitle.SetText (string.Format(Language.LanguageSettings.GetString("txtMission"), level.Level.ToString () ) );
		_textDesc.SetText (txtMode);
	}

	private void SetTitle(eGameMode GameMode, eRaceMode racemode)
	{		
		string idstring = string.Empty;
		string textDesc = string.Empty;
		// The title is given as a localization id while the description is set as text; a race
		// mode not listed here leaves both empty.
		switch (GameMode) {
		case eGameMode.OneWay:
			idstring = "txtEndless";
			textDesc = Language.LanguageSettings.GetString ("txtOneWay");
			break;
		case eGameMode.TwoWay:
			idstring = "txtEndless";
			textDesc = Language.LanguageSettings.GetString ("txtTwoWay");
			break;
		case eGameMode.Race:
			switch (racemode) {
			case eRaceMode.RaceIA:
				idstring = "txtMode";
				textDesc = "1 VS 1";
				break;
			case eRaceMode.RaceGhostLocal:
			case eRaceMode.RaceFBChallenge:
				idstring = "txtMultiplayer";
				textDesc = "1 VS 1";
				break;
			}
			break;
		}

		_textTitle.SetIdString(idstring);
		_textDesc.SetText (textDesc);
	}


	private void SetTextStoryMode()
	{
		string idstring = "txtStory";
		_textTitle.SetIdString(idstring);
		_textDesc.SetText (string.Empty);
	}

	// INTERACTION

	int _activeLevel;
	bool _levelSelected = false;

	public void SelectStoryLevel(int nlevel)
	{
		if (_FirstMode) {
			ShowModesLockedPopup ();
			return;
		}

		CenterMap (nlevel);
		JPAnalyticsController.Instance.ButtonPress("SelectStoryLevel");

		_animator.SetTrigger ("SHOW_LEVEL");

		_activeLevel = nlevel;
		Main.Instance.StoryMode.SetLevel (nlevel);
		StoryModeLevel level = Main.Instance.StoryMode.GetStoryLevel(nlevel);
		Configuration.Instance.GameMode.SetStoryMode (true);
		Configuration.Instance.GameMode.setGameMode (level.GameMode);
		// Story race levels always use RaceGhostLocal, whatever race mode was stored before.
		if(level.GameMode == eGameMode.Race)
			Configuration.Instance.GameMode.setRaceMode (eRaceMode.RaceGhostLocal);

		_levelSelected = true;
		SetTitle(level);
		_Panel_StoryLevel.SetValues (level);
		// A disabled level can be viewed but not started.
		_ButtonPlay.SetActive (level.State != eStoryLevelState.disabled ? true : false );

		HideSelectionButtons ();
		_ModesButtonsManager.ShowSelection (eActiveMode.storylevel);
	}


	public void OnStoryModeSelected()
	{
		if (_FirstMode) {
			ShowModesLockedPopup ();
			return;
		}

		JPAnalyticsController.Instance.ButtonPress("OnStoryModeSelected");

		CenterMap (_ModesMapCenter);

		_animator.SetTrigger ("SHOW_HISTORY");

		_activePanel = eActiveMode.story;
		Configuration.Instance.GameMode.SetStoryMode (true);
		HideSelectionButtons ();
		_Panel_StoryMode.Show ();
		_ModesButtonsManager.ShowSelection (eActiveMode.story);
		// Marks the overview state, so that Play picks a level first and Back leaves the screen.
		_levelSelected = false;

		SetTextStoryMode ();
		_ButtonPlay.SetActive (true);
	}


	public void OnEndlessSelected()
	{
		if (_FirstMode) {
			ShowModesLockedPopup ();
			return;
		}

		CenterMap (_ModesMapCenter);

		JPAnalyticsController.Instance.ButtonPress("OnEndlessSelected");

		_animator.SetTrigger ("SHOW_ENDLESS");

		Configuration.Instance.GameMode.SetStoryMode (false);

		// The stored endless choice is only applied when coming from a race. A OneWay or TwoWay
		// mode already set is kept. A nonzero "menumap_endless_twoway" gives TwoWay, otherwise
		// OneWay.
		if (Configuration.Instance.GameMode.getGameMode () == eGameMode.Race) {
			eGameMode gameMode = (PlayerPrefs.GetInt("menumap_endless_twoway", 0) != 0)?eGameMode.TwoWay:eGameMode.OneWay;
			Configuration.Instance.GameMode.setGameMode (gameMode);
		}
		_Panel_Configurations.LoadOptions ();

		// The race mode argument is not read by SetTitle for OneWay and TwoWay.
		SetTitle (Configuration.Instance.GameMode.getGameMode (),eRaceMode.RaceIA);
		_ButtonPlay.SetActive (true );

		HideSelectionButtons ();
		_ModesButtonsManager.ShowSelection (eActiveMode.endless);
	}

	public void OnRaceIASelected () 
	{
		if (_FirstMode) {
			ShowModesLockedPopup ();
			return;
		}

		JPAnalyticsController.Instance.ButtonPress("OnRaceIASelected");

		CenterMap (_ModesMapCenter);

		_animator.SetTrigger ("SHOW_RACEIA");

		Configuration.Instance.GameMode.SetStoryMode (false);
		Configuration.Instance.GameMode.setGameMode (eGameMode.Race);
		Configuration.Instance.GameMode.setRaceMode (eRaceMode.RaceIA);

		HideSelectionButtons ();
		_ModesButtonsManager.ShowSelection (eActiveMode.raceia);
		_Panel_Configurations.LoadOptions ();

		SetTitle (eGameMode.Race, eRaceMode.RaceIA);
		_ButtonPlay.SetActive (true );

	}
	
	public void OnMultiplayerSelected() {
		if (_FirstMode) {
			ShowModesLockedPopup ();
			return;
		}
		CenterMap (_ModesMapCenter);

		// The multiplayer panel stores 0 for RaceGhostLocal and 1 for RaceFBChallenge.
		eRaceMode raceMode = (PlayerPrefs.GetInt("menumap_multiplayer_RaceGhostLocal", 0) == 0)?eRaceMode.RaceGhostLocal:eRaceMode.RaceFBChallenge;
		
		{

			Configuration.Instance.GameMode.SetStoryMode (false);
			Configuration.Instance.GameMode.setGameMode (eGameMode.Race);
			Configuration.Instance.GameMode.setRaceMode (raceMode);

			HideSelectionButtons ();
			_ModesButtonsManager.ShowSelection (eActiveMode.multiplayer);

			_Panel_Multiplayer.Show ();

			SetTitle (eGameMode.Race, raceMode);
			_animator.SetTrigger ("SHOW_MULTIPLAYER");
			_ButtonPlay.SetActive (true);
		}

	}


	public void OnPlay() {
		// Set before any route is taken, including the story case that only selects a level.
		GuiManager.Instance.FirstGui = "UiMenuMap";

		bool storyMode = Configuration.Instance.GameMode.GetStoryMode();
		eGameMode gameMode = Configuration.Instance.GameMode.getGameMode ();
		eRaceMode raceMode = Configuration.Instance.GameMode.getRaceMode ();
        if (storyMode) 
		{
			if (!_levelSelected) 
			{
				// The first press in story overview only selects the last available level; a
				// second press starts it.
				SelectStoryLevel (Main.Instance.StoryMode.GetLastLevelAvailable());
			} 
			else 
			{
				JPAnalyticsController.Instance.ButtonPress("goPlay");
				StartCoroutine(animAndChangeGui("UiLoading"));
			}
		} 
		else 
		{
			if (gameMode == eGameMode.Race && raceMode != eRaceMode.RaceIA) {
				if (raceMode == eRaceMode.RaceFBChallenge) {
					goChallengeUI ();
					JPAnalyticsController.Instance.ButtonPress("goPlay");
				}
				if (raceMode == eRaceMode.RaceGhostLocal) {	
					goQuickmatch ();		
					JPAnalyticsController.Instance.ButtonPress("goPlay");					
				}
			} 
			else 			
			{				
				// Endless modes and RaceIA go straight to loading the game scene.
				StartCoroutine(animAndChangeGui("UiLoading"));
				JPAnalyticsController.Instance.ButtonPress("goPlay");
			}
		}

	}

	public void OnBack() {
		goBack ();
	}

	private void goBack() {
		if (_levelSelected) {
			// From a selected level, Back returns to the story overview instead of leaving the
			// screen.
			OnStoryModeSelected ();
		} else {
			JPAnalyticsController.Instance.ButtonPress("goBack");
			UISoundController.Instance.playButtonSound();
			GarageBackground _gBackground = FindObjectOfType<GarageBackground>();
			if (_gBackground) {
				// Two steps left here, against one from the leaderboard screen.
				_gBackground.moveLeft();
				_gBackground.moveLeft();
			}
			StartCoroutine(animAndChangeGui("UiMotoSelection"));
		}

	}

	private IEnumerator animAndChangeGui (string _targetGui) {
		_animator.Play ("close");
		// Waiting one frame lets the animator enter the "close" state before its clip length is
		// read; otherwise the length would come from the previous state.
		yield return null;
		float _time = _animator.GetCurrentAnimatorStateInfo (0).length;
		while (_time > 0f) {
			_time -= Time.deltaTime;
			yield return null;
		}
		if (_targetGui == "UiLoading") {
			GuiManager.Instance.AddGui ("UiLoading").GetComponent<UILoading> ().SetTips ();
			GuiManager.Instance.LoadScene(eScenes.SceneInGame, null);
		}
		else if (_targetGui == Configuration.Instance.GetUiSearchingPlayersName())
		{
			// The search screen gets 5 and 8 plus a callback, and it is that callback that loads
			// the game scene, not this coroutine.
			GuiManager.Instance.ChangeGui (Configuration.Instance.GetUiSearchingPlayersName()).GetComponent<UiSearchingPlayers>().SetProperties(5f, 8f, ()=> {
				GuiManager.Instance.AddGui ("UiLoading").GetComponent<UILoading> ().SetTips ();
				GuiManager.Instance.LoadScene(eScenes.SceneInGame, null);
			});
		}
		else {
			GuiManager.Instance.ChangeGui (_targetGui);
		}
	}

	private void goQuickmatch() {		
		Main.Instance.GhostBikeManager.SetNoChallenge ();
		// The category of the player's chosen bike selects both the quickmatch level and the ghost
		// opponents.
		eBikeCategory PlayerCategory = PrefabsList.Instance.getBike(Configuration.Instance.Bike.GetBike()).GetComponent<CarController>().BikeCategory;
		Configuration.Instance.GameMode.SetQuickmatchLevel (PlayerCategory);
		int OponentNumber = Configuration.Instance.GameMode.GetQuickmatchOpponentNumber();
		GhostBike[] gb =Main.Instance.GhostBikeManager.GetGhostBikes(OponentNumber,PlayerCategory);
		// Weather and night mode come from the first ghost, so GetGhostBikes must return at least
		// one bike or this throws.
		Configuration.Instance.Weather.setWeather (gb [0].Weather ,false,true,false);
		Configuration.Instance.Weather.setNightMode (gb [0].Night,false,true,false);


		// The connection check answers through a callback: only when connected does the close
		// animation run and the search screen open; otherwise a warning popup is shown and the
		// screen stays.
		Main.Instance.ChallengesWebService.GetInternetConnectionAvailable (   (bool connected) => {
			                  if ( connected  ) {
				                  StartCoroutine (animAndChangeGui(Configuration.Instance.GetUiSearchingPlayersName()));


			                  } else {
				                  GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning, 
					                  Language.LanguageSettings.GetString("txtNoInternetTitle") , 
					                  Language.LanguageSettings.GetString("txtNoInternetDesc"),
					                  (bool accepted) => {	});
			                  }

		                  }
		);
	}

	private void goChallengeUI() {
		Main.Instance.ChallengesWebService.GetInternetConnectionAvailable (   (bool connected) => {
			                  if ( connected  ) {

			                  } else {
				                  GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning, 
					                  Language.LanguageSettings.GetString("txtNoInternetTitle") , 
					                  Language.LanguageSettings.GetString("txtNoInternetDesc"),
					                  (bool accepted) => {	});
			                  }

		                  }
		);
	}
}
