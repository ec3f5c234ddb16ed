/*
 * Builds and runs the end-of-run results screen: it reads the finished run from the game, score
 * and weather singletons, then fills labels, chooses which rows and buttons to show, and offers
 * reward, purchase, restart and menu actions. Start runs setButtons and then setTexts, and
 * afterwards opens at most one follow-up popup (daily gift, pack offer or rate prompt, in that
 * order of priority). Every button handler checks and clears the shared _enabled flag, so a second
 * tap is ignored until a callback sets it again. The coin total in _scoreCoins is shared by the
 * label, the reward grants and the count-up animation.
 */
using UnityEngine;
using System;
using System.Collections;
using Language;
using Language.Components;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	public class UiGameOver : MonoBehaviour
	{ 
		#region VARIABLES

		#region Buttons

		[Header ("Buttons")]

		[SerializeField]
		private GameObject _btnRemoveAds = null;

		[SerializeField]
		private GameObject _btnDoubleReward = null;

		[SerializeField]
		private GameObject _btnMultiplicadorCoins = null;

		[SerializeField]
		private GameObject _btnRestart = null;

		#endregion Buttons

		#region Objects

		[Header ("Objects")]
		[SerializeField]
		private GameObject _imgMultiplicadorCoins = null;

		[SerializeField]
		private GameObject _distanceObject = null;

		[SerializeField]
		private GameObject _bestTimeObject = null;

		[SerializeField]
		private GameObject _oppositeDistanceObject = null;

		[SerializeField]
		private GameObject _timeObject = null;

		[SerializeField]
		private GameObject _weatherObject = null;

		[SerializeField]
		private GameObject _winRaceObject = null;

		#endregion Objects

		#region Text

		[SerializeField]
		private StringLanguageSettings _textBtnReward = null;

		[SerializeField]
		private StringLanguageSettings _textBtnMultiplicadorCoins = null;

		[SerializeField]
		private GameObject _textRematch = null;

		[SerializeField]
		private GameObject _textNext = null;

		[SerializeField]
		private GameObject _textRestart = null;

		[SerializeField]
		private Text LabelMoney = null;

		[SerializeField]
		private Text LabelScore = null;

		[SerializeField]
		private Text LabelGameOver = null;

		[SerializeField]
		private Text LabelCheckPoint = null;

		[SerializeField]
		private Text InfoLabelDistance = null;

		[SerializeField]
		private Text InfoLabelHighSpeedTime = null;

		[SerializeField]
		private Text InfoLabelOverTakes = null;

		[SerializeField]
		private Text InfoLabelOppositeDistance = null;

		[SerializeField]
		private Text InfoLabelCheckpoints = null;

		[SerializeField]
		private Text InfoLabelWeather = null;

		[SerializeField]
		private Text MoneyLabelDistance = null;

		[SerializeField]
		private Text MoneyLabelHighSpeedTime = null;

		[SerializeField]
		private Text MoneyLabelOverTakes = null;

		[SerializeField]
		private Text MoneyLabelOppositeDistance = null;

		[SerializeField]
		private Text MoneyLabelCheckpoints = null;

		[SerializeField]
		private Text MoneyLabelWeather = null;

		[SerializeField]
		private Text txtRecord = null;

		[SerializeField]
		private Text txtBestTimeValue = null;

		[SerializeField]
		private Text txtTimeValue = null;

		#endregion Text

		[SerializeField]
		private GameObject _footerButtons = null;

		/// <summary>
		/// Guards every button handler against repeated taps; handlers clear it on entry, and only
		/// the failure or completion callbacks set it back.
		/// </summary>
		private bool _enabled = true;
		private eGameMode _gameMode;
		/// <summary>
		/// Coins earned this run, read in setTexts; the reward handlers base their grants on it,
		/// and iShowDoubleReward adds its animated amount to it at the end.
		/// </summary>
		private int _scoreCoins = 0;
		private Game _game;
		private float _totalscore;
		/// <summary>
		/// Becomes true once a rewarded video has finished, so a later setButtons call hides the
		/// double-reward button.
		/// </summary>
		private bool _videoViewed = false;

		/// <summary>
		/// Start sets this to uncategorized, and the restart and menu handlers compare against it.
		/// </summary>
		private ePlayerStatType _PlayerStatType;

		/// <summary>
		/// Both challenge flags keep their false default unless the run was a race in challenge
		/// race mode, in which case Start copies them from the ghost bike manager.
		/// </summary>
		private bool _sendChallenge = false;
		private bool _playChallenge = false;
		private int _playerPosition = 0;
		private float[] _opponentsTime;

		private bool _nextMission;

		#endregion VARIABLES


		#region START UPDATE

		/// <summary>
		/// setButtons must run after the challenge flags are read, because it hides restart when a
		/// challenge is being sent.
		/// </summary>
		void Start ()
		{
			_game = Game.Instance;
			_PlayerStatType = ePlayerStatType.uncategorized;

			if (_game.GameMode == eGameMode.Race) {
				if (_game.RaceMode == eRaceMode.RaceFBChallenge) {
					_sendChallenge = Main.Instance.GhostBikeManager.SendChallenge;
					_playChallenge = Main.Instance.GhostBikeManager.PlayChallenge;
				}
			}

			setButtons ();
			setTexts ();
			Configuration.Instance.PushRate.addGamePlayed ();

			// Only one popup opens per visit; when the pack offer or rate prompt is chosen, the
			// footer buttons stay hidden until its coroutine has shown it.
			if (ShowDailyGift ()) {
				GuiManager.Instance.AddGui ("UiDailyGift");
			} else if (showIap ()) {
				_footerButtons.SetActive (false);
				StartCoroutine (iShowPushiap ());
			} else {
				pushRate ();
			}
		}

		void Update ()
		{
			// Back only goes to the main menu when this screen is the front GUI, so it is ignored
			// while a popup covers it.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				if (GuiManager.Instance.getIsFrontGui (this.gameObject)) {
					goMainMenu ();
				}
			}
		}

		#endregion START UPDATE
		//======================================================================
		//======================================================================
		#region proccess

		//======================================================================
		//======================================================================
		private bool showIap ()
		{
			PushiapManager pushiapManager = new PushiapManager ();
			return pushiapManager.GetShouldPushPack ();
		}

		//======================================================================
		//======================================================================
		private void pushRate ()
		{
			// The session is marked as rated before the prompt opens, so the next results screen
			// in the same session can use that state to skip it.
			if (Configuration.Instance.PushRate.getCanShowRate ()) {
				_footerButtons.SetActive (false);
				Configuration.Instance.PushRate.setRatedInSession (true);
				StartCoroutine (iShowRate ());
			}
		}

		//======================================================================
		//======================================================================
		private bool ShowDailyGift ()
		{
			// A DateTime.MinValue time means no gift time is stored; then the gift shows only
			// after at least one game this session. Otherwise it shows once the stored time has
			// passed.
			bool show = false;
			DateTime time = DailyGiftManager.Instance.GetTime ();

			if (time == DateTime.MinValue) {
				if (Configuration.Instance.GameMode.GamesPlayedSession > 0) {
					show = true;
				}
			} else if (time < System.DateTime.Now) {
				show = true;
			}
			return show;
		}

		//======================================================================
		//======================================================================
		private void setButtons ()
		{
			// When exactly one of the two reward buttons is visible, it is moved to the midpoint
			// of both buttons' positions so it sits centered where the pair would be. For example,
			// with x positions 100 and 300, the remaining button moves to 200.
			_btnRemoveAds.SetActive (false);

			// Double reward needs an available rewarded ad, no video viewed yet on this screen,
			// and the remote setting; the multiplier offer needs its setting and the product not
			// yet owned.
			bool showRewardedCoinsX2 = BxWrapper.Instance.IsRewardedAdAvailableToShow () && !_videoViewed && Configuration.Instance.Pushiap.GetShowRewardedCoinsX2 ();
			bool showMultiplicadorCoins = Configuration.Instance.Pushiap.GetShowMultiplicadorCoins () && !MyStore.Instance.FindProduct (eStoreId.MultiplicadorCoins).IsBought ();

			_btnDoubleReward.SetActive (showRewardedCoinsX2);
			_btnMultiplicadorCoins.SetActive (showMultiplicadorCoins);

			if (showRewardedCoinsX2 && !showMultiplicadorCoins) {
				_btnDoubleReward.transform.position = (_btnDoubleReward.transform.position + _btnMultiplicadorCoins.transform.position) * 0.5f;
			}
			if (!showRewardedCoinsX2 && showMultiplicadorCoins) {
				_btnMultiplicadorCoins.transform.position = (_btnDoubleReward.transform.position + _btnMultiplicadorCoins.transform.position) * 0.5f;
			}

			// Restart is hidden while sending a challenge or playing a local challenge.
			if (_sendChallenge || Main.Instance.GhostBikeManager.PlayChallengeLocal) {
				_btnRestart.SetActive (false);
			}

		}

		//======================================================================
		//======================================================================
		private void setTexts ()
		{
			// Sets up the layout, result labels and coin rows. Ghost and challenge races show time
			// and best-time rows in place of distance and opposite-distance; the weather row is
			// shown only outside races. Story mode then overrides the title, the reward row and
			// the times.
			_gameMode = _game.getGameMode ();
			string scorePosition = string.Empty;
			float coins = 0;

			bool nextMission = false;
			bool rematch = false;

			// scorePosition and coins fill the row under LabelCheckPoint. They mean mission
			// reward, race position or checkpoint count depending on the branch taken below.
			eRaceMode _raceMode = Game.Instance.getRaceMode ();

			if (_gameMode == eGameMode.Race && (_raceMode == eRaceMode.RaceFBChallenge || _raceMode == eRaceMode.RaceGhostLocal)) {
				_distanceObject.SetActive (false);
				_bestTimeObject.SetActive (true);
				_oppositeDistanceObject.SetActive (false);
				_timeObject.SetActive (true);
				_weatherObject.SetActive (false);

			} else {
				_distanceObject.SetActive (true);
				_bestTimeObject.SetActive (false);
				_oppositeDistanceObject.SetActive (true);
				_timeObject.SetActive (false);
				_weatherObject.SetActive (_gameMode != eGameMode.Race);
			}

			if (_playChallenge) {
				rematch = true;
			}

			if (_game.StoryMode) {

				_bestTimeObject.SetActive (false);
				scorePosition = string.Empty;
				LabelCheckPoint.text = LanguageSettings.GetString ("txtMissionReward");
				txtBestTimeValue.text = string.Empty;
				txtTimeValue.text = string.Empty;

				ScoresManager.sScore score = ScoresManager.Instance.Score;
				scorePosition = score.StoryLevelReward.ToString ();
				coins = ScoresManager.Instance.Coins.StoryLevelReward;

				if (_nextMission) {
					nextMission = true;
				}
				// A finish time of 0 is shown as "----"; otherwise it is shown with two decimals,
				// for example 42.517 becomes "42.52s". Races judge mission success by winning, and
				// other modes judge it by finishing.
				if (_gameMode == eGameMode.Race) {
					if (_game.getFinishRaceTime () == 0) {
						txtTimeValue.text = "----";
					} else {
						txtTimeValue.text = _game.getFinishRaceTime ().ToString ("F2") + "s";
					}

					if (_game.getWinRace ()) {
						LabelGameOver.text = string.Format (LanguageSettings.GetString ("txtMissionCompleted"), Main.Instance.StoryMode.GetStoryLevel ().Level);
					} else {
						LabelGameOver.text = string.Format (LanguageSettings.GetString ("txtMissionFailed"), Main.Instance.StoryMode.GetStoryLevel ().Level);
					}
				} else {
					if (_game.getFinishRace ()) {
						LabelGameOver.text = string.Format (LanguageSettings.GetString ("txtMissionCompleted"), Main.Instance.StoryMode.GetStoryLevel ().Level);
					} else {
						LabelGameOver.text = string.Format (LanguageSettings.GetString ("txtMissionFailed"), Main.Instance.StoryMode.GetStoryLevel ().Level);
					}
				}

			} else if (_gameMode == eGameMode.Race) {
				scorePosition = string.Empty;
				LabelCheckPoint.text = LanguageSettings.GetString ("txtWinRace");
				// Best time is looked up for the category of the bike the player rode.
				txtBestTimeValue.text = Main.Instance.GhostBikeManager.GetPlayerBestTime (_game.getPlayerBike ().GetComponent<CarController> ().BikeCategory).ToString ("F2") + "s";

				if (_game.getFinishRaceTime () == 0) {
					txtTimeValue.text = "----";
				} else {
					txtTimeValue.text = _game.getFinishRaceTime ().ToString ("F2") + "s";
				}

				if (_sendChallenge) {
					LabelGameOver.text = LanguageSettings.GetString ("txtChallengeSended");
				} 

				// The win row is hidden only for a challenge race that is being sent, not played.
				if ((_game.getRaceMode () != eRaceMode.RaceFBChallenge) || (_game.getRaceMode () == eRaceMode.RaceFBChallenge && _playChallenge)) {
					_winRaceObject.SetActive (true);
					// With more than one opponent, the title shows the placing, for example "#3"
					// appended to the localized position text. A finish time of 0 replaces it with
					// the surrender text.
					if (_game.getRaceMode () == eRaceMode.RaceGhostLocal && Configuration.Instance.GameMode.GetQuickmatchOpponentNumber () > 1) {
						_playerPosition = _game.GetPlayerPosition ();
						LabelCheckPoint.text = LanguageSettings.GetString ("txtPositionNumber");
						LabelGameOver.text = LanguageSettings.GetString ("txtPositionNumber");
						scorePosition = _playerPosition.ToString ();
						coins = ScoresManager.Instance.Coins.WinRace;
						LabelGameOver.text += " #" + _playerPosition.ToString ();

						if (_game.getFinishRaceTime () == 0) {
							LabelGameOver.text = LanguageSettings.GetString ("txtSurrender");
						}

					} else {
						if (_game.getWinRace ()) {
							LabelGameOver.text = LanguageSettings.GetString ("txtYouWin");
							coins = ScoresManager.Instance.Coins.WinRace;
						} else {
							LabelGameOver.text = LanguageSettings.GetString ("txtYouLose");
							coins = 0;
						}
					}
				} else {
					_winRaceObject.SetActive (false);
				}


			} else {
				LabelCheckPoint.text = LanguageSettings.GetString ("txtCheckpoints");
				LabelGameOver.text = LanguageSettings.GetString ("txtGameOver");
				scorePosition = ScoresManager.Instance.Checkpoints.ToString ("n0");
				coins = ScoresManager.Instance.Coins.Checkpoints;
			}

			// A new record is saved and shown; otherwise the stored high score is shown. The score
			// is reported as an int whether or not it is a record.
			_totalscore = ScoresManager.Instance.Score.Total;
			_scoreCoins = ScoresManager.Instance.Coins.Total;
			// high score
			Configuration.Instance.Scores.reportScore ((int)_totalscore);

			if (_totalscore > Configuration.Instance.Scores.getHighScore ()) {
				Configuration.Instance.Scores.setHighScore (_totalscore);
				txtRecord.text = _totalscore.ToString ("n0");
			} else {
				txtRecord.text = Configuration.Instance.Scores.getHighScore ().ToString ("n0");
			}

			// info
			InfoLabelDistance.text = (ScoresManager.Instance.Distance / 1000f).ToString ("n1") + " Km";
			InfoLabelOppositeDistance.text = ScoresManager.Instance.BadDirectionSeconds.ToString ("n1") + " s";
			InfoLabelHighSpeedTime.text = ScoresManager.Instance.HighSpeedTime.ToString ("n1")+ "s";
			InfoLabelOverTakes.text = ScoresManager.Instance.Overtakes.ToString ("n0");
			InfoLabelCheckpoints.text = scorePosition;
			InfoLabelWeather.text = GetWeatherString ();

			// money
			MoneyLabelDistance.text = ScoresManager.Instance.Coins.Distance.ToString ("n0");
			MoneyLabelOppositeDistance.text = ScoresManager.Instance.Coins.BadDirectionSeconds.ToString ("n0");
			MoneyLabelHighSpeedTime.text = ScoresManager.Instance.Coins.HighSpeedSeconds.ToString ("n0");
			MoneyLabelOverTakes.text = ScoresManager.Instance.Coins.Overtakes.ToString ("n0");
			MoneyLabelCheckpoints.text = coins.ToString ("n0");
			MoneyLabelWeather.text = ScoresManager.Instance.Coins.Weather.ToString ("n0");

			// scores
			LabelScore.text = Mathf.FloorToInt (_totalscore).ToString ("n0");
			LabelMoney.text = Mathf.FloorToInt (_scoreCoins).ToString ("n0");

			_imgMultiplicadorCoins.SetActive (MyStore.Instance.FindProduct (eStoreId.MultiplicadorCoins).IsBought ());
			// reward_percent defaults to 200, so the button reads "x2!"; a value of 300 would read
			// "x3!".
			_textBtnReward.SetText ("x" + (BxWrapper.Instance.GetIntProperty ("reward_percent", 200) * 0.01f).ToString ("n0") + "!");
			// The multiplier button previews double the run's coin total, floored.
			_textBtnMultiplicadorCoins.SetText (Mathf.FloorToInt (ScoresManager.Instance.Coins.Total * 2).ToString ("n0") + "!");
			ShowMultiplicadorCoins ();
			_textNext.SetActive (nextMission);
			_textRematch.SetActive (rematch);
			// Restart text shows only when neither next mission nor rematch applies.
			_textRestart.SetActive (!nextMission && !rematch);

		}

		//======================================================================
		//======================================================================
		string GetWeatherString ()
		{
			// The word order depends on the language: English gives weather then day or night,
			// other languages the reverse. A weather value not in the switch leaves that part
			// empty.
			string dayNight = string.Empty;
			string weather = string.Empty;
			if (!WeatherController.Instance.GetNight ()) {
				dayNight = LanguageSettings.GetString ("txtDay");
			} else {
				dayNight = LanguageSettings.GetString ("txtNight");
			}
			switch (WeatherController.Instance.GetWeather ()) {
			case eWeather.cleared:
				weather = LanguageSettings.GetString ("txtCleared");
				break;
			case eWeather.storm:
				weather = LanguageSettings.GetString ("txtStormy");
				break;
			case eWeather.fog:
				weather = LanguageSettings.GetString ("txtCloudy");
				break;
			case eWeather.snow:
				weather = LanguageSettings.GetString ("txtSnowy");
				break;
			}
			if (LanguageSettings.currenLanguage == SystemLanguage.English) {
				return weather + " " + dayNight;
			} else {
				return dayNight + " " + weather;
			}
		}

		//======================================================================
		//======================================================================
		private void ShowMultiplicadorCoins ()
		{
			// If the multiplier product is owned, the extra coins are animated using the score
			// manager's multiplier.
			if (MyStore.Instance.FindProduct (eStoreId.MultiplicadorCoins).IsBought ()) {
				StartCoroutine (iShowDoubleReward (ScoresManager.Instance.MultiplicadorCoinsIAP));
			}
		}

		//======================================================================
		//======================================================================
		IEnumerator iShowPushiap ()
		{
			// The two-second delay shows the results before the offer opens; the footer hidden in
			// Start comes back after the offer has been added.
			yield return new WaitForSeconds (2f);
			eStoreId pack = PushiapManager.Instance.GetPackToPush ();

			// Only starter packs get a callback, so buying one returns to the main menu.
			if (pack == eStoreId.StarterPack1 || pack == eStoreId.StarterPack2) {
				GuiManager.Instance.AddGui ("UiPushIap").GetComponent<UiPushIap> ().SetPack (pack, StarterPackCallback, false);
			} else {
				GuiManager.Instance.AddGui ("UiPushIap").GetComponent<UiPushIap> ().SetPack (pack, null, false);
			}
			_footerButtons.SetActive (true);
		}

		//======================================================================
		//======================================================================
		IEnumerator iShowRate ()
		{
			yield return new WaitForSeconds (2f);
			GuiManager.Instance.AddGui ("UiRate");
			_footerButtons.SetActive (true);
		}

		/// <summary>
		/// On a successful purchase, all GUIs are closed and the main menu opens on the bike
		/// selection screen.
		/// </summary>
		void StarterPackCallback(bool p){
			if (p) {
				GuiManager.Instance.DestroyAllGui ();
				GuiManager.Instance.FirstGui = "UiMotoSelection";
				Game.Instance.goMainMenu (true);
			}
		}
		#endregion proccess
		//======================================================================
		//======================================================================
		#region buttons

		//======================================================================
		//======================================================================
		public void goRestart ()
		{
			// Restart is refused while a challenge is being sent, even if the button is visible.
			if (_enabled && !_sendChallenge) {
				_enabled = false;

				UISoundController.Instance.playScrollSound ();

				_footerButtons.SetActive (false);

				// When playing a received challenge, a connection check comes first; if it
				// succeeds, a challenge is set up to send back to the current challenge's first
				// player. Without a connection, the screen is unlocked again.
				if (_playChallenge) {
					Main.Instance.ChallengesWebService.GetInternetConnectionAvailable ((bool available) => {
						if (available) {
							var gbm = Main.Instance.GhostBikeManager;
							gbm.SetSendChallenge (gbm.Challenge.Player1.PlayerIdCollection.FacebookId, gbm.IsRandomPlayer);

							if (_PlayerStatType == ePlayerStatType.lowNPSpenders || _PlayerStatType == ePlayerStatType.highNPSpenders) {
								goRestarCallback ();
							} else {
								goRestarCallback ();
							}
						} else {
							_enabled = true;
							_footerButtons.SetActive (true);
						}
					});
				} else {
					if (_PlayerStatType == ePlayerStatType.lowNPSpenders || _PlayerStatType == ePlayerStatType.highNPSpenders) {
						goRestarCallback ();
					} else {
						goRestarCallback ();
					}
				}
				// The analytics call and the video flag reset run right away, before the
				// asynchronous connection check answers.
				JPAnalyticsController.Instance.ButtonPress ("GoRestart");

				BxWrapper.Instance.isWatchVideo = false;
			}
		}

		//======================================================================
		//======================================================================
		private void goRestarCallback ()
		{
			// A quick match against local ghosts outside story mode needs a connection: it picks
			// ghost bikes for the configured opponent count, copies the first bike's weather and
			// night setting, and restarts after the searching screen finishes. Other modes close
			// this screen and restart at once.
			if (!Configuration.Instance.GameMode.GetStoryMode () && _gameMode == eGameMode.Race && _game.RaceMode == eRaceMode.RaceGhostLocal) {
				Main.Instance.ChallengesWebService.GetInternetConnectionAvailable ((bool available) => {
					if (available) {
						GuiManager.Instance.DestroyGui (gameObject);
						int opponentNumber = Configuration.Instance.GameMode.GetQuickmatchOpponentNumber ();
						var gbikes = Main.Instance.GhostBikeManager.GetGhostBikes (opponentNumber, Main.Instance.StoryMode.GetStoryLevel ().RaceOpponentsCategory);
						var gbike = gbikes [0];
						Debug.Log ("gbike name " + gbike.PlayerName);
						Configuration.Instance.Weather.setWeather (gbike.Weather, false, true, false);
						Configuration.Instance.Weather.setNightMode (gbike.Night, false, true, false);
						GuiManager.Instance.ChangeGui (Configuration.Instance.GetUiSearchingPlayersName ()).GetComponent<UiSearchingPlayers> ().SetProperties (5f, 8f, () => {
							GuiManager.Instance.AddGui ("UiLoading").GetComponent<UILoading> ().SetTips ();
							_game.goRestart (true);
						});
					} else {
						// The popup callback does nothing; the screen itself is unlocked just
						// after, so the player can retry.
						GuiManager.Instance.AddGui ("UiGenericPopUp").GetComponent<UIGenericPopUp> ().SetProperties (
							ePopUpType.Warning,
							LanguageSettings.GetString ("txtNoInternetTitle"),
							LanguageSettings.GetString ("txtNoInternetDesc"),
							(bool b) => {
							});
						_enabled = true;
						_footerButtons.SetActive (true);
					}
				});
			} else {
				GuiManager.Instance.DestroyGui (gameObject);
				_game.goRestart (true);
			}
		}

		//======================================================================
		//======================================================================
		public void goMainMenu ()
		{
			// _enabled is not set back here, because the menu transition leaves this screen.
			if (_enabled) {
				_enabled = false;

				UISoundController.Instance.playScrollSound ();

				_footerButtons.SetActive (false);

				if (_PlayerStatType == ePlayerStatType.lowNPSpenders || _PlayerStatType == ePlayerStatType.highNPSpenders) {
					goMainMenuCallback ();
				} else {
					goMainMenuCallback ();
				}
				JPAnalyticsController.Instance.ButtonPress ("GoMainMenu");
				// A full-screen ad is requested after the menu transition has been started.
				MyAdAndPayTool.ShowFullScreenAd(MyAdAndPayTool.AdShowType.TableScreenAd03, 0f, true);
				BxWrapper.Instance.isWatchVideo = false;
			}
		}

		//======================================================================
		//======================================================================
		private void goMainMenuCallback ()
		{
			_game.goMainMenu (true);
		}

		//======================================================================
		//======================================================================
		public void goDoubleReward ()
		{
			if (_enabled) {
				_enabled = false;
				UISoundController.Instance.playScrollSound ();

				// The first callback is the success path, the second the failure path; both unlock
				// the screen.
				MyAdAndPayTool.ShowVideo (MyAdAndPayTool.AdShowType.VideoAd04, () => {
					goDoubleRewardCallback (true);
				}, () => {
					goDoubleRewardCallback (false);
				});
				JPAnalyticsController.Instance.ButtonPress ("GoDoubleReward");
			}
		}

		/// <summary>
		/// On success the buttons are recomputed and hidden, and coins are granted at once. For
		/// example, with a multiplier of 2.0 and 150 run coins, the grant is floor((2.0 - 1) * 150)
		/// = 150. The multiplier button text is updated to the boosted total times two.
		/// </summary>
		void goDoubleRewardCallback (bool value)
		{
			_enabled = true;
			if (value) {
				_videoViewed = true;
				setButtons ();
				Debug.Log ("DoubleReward  " + _scoreCoins);

				var rewardMultiplier = BxWrapper.Instance.GetIntProperty ("reward_percent", 200) * 0.01f;
				var finalCoins = Mathf.FloorToInt ((rewardMultiplier - 1) * _scoreCoins);

				Debug.Log ("_scoreCoins " + _scoreCoins + " final coins " + finalCoins);

				_textBtnMultiplicadorCoins.SetText ((_scoreCoins * rewardMultiplier * 2).ToString ("n0") + "!");
				MyStore.Instance.GiveCoins (finalCoins, eCurrency.coin1);
				// The coroutine computes the same amount from the same _scoreCoins, so the
				// animated label ends at the granted total.
				StartCoroutine (iShowDoubleReward (rewardMultiplier));
			} else {
				GuiManager.Instance.AddGui ("UiGenericPopUp").GetComponent<UIGenericPopUp> ().SetProperties (
					ePopUpType.Notification,
					LanguageSettings.GetString ("txtPackRewarded"),
					LanguageSettings.GetString ("txtRewardedError"),
					null);
			}
		}

		//======================================================================
		//======================================================================
		IEnumerator iShowDoubleReward (float rewardMultiplier)
		{
			// Counts the label up over two seconds. Each frame, amount moves toward the target by
			// timer/maxtime, and when the timer reaches maxtime that fraction is 1, so the final
			// frame shows the full total. Only then is _scoreCoins increased.
			yield return new WaitForSeconds (0.5f);

			var animator = GetComponent<Animator> ();
			animator.Play ("ui_game_over_reeward_coins");


			float maxtime = 2;
			float timer = 0;
			float amount = 0;
			// With a multiplier of 1 or less, this is zero or negative, and the label does not
			// count up.
			var coinsToAdd = Mathf.FloorToInt ((rewardMultiplier - 1) * _scoreCoins);
			while (timer < maxtime) {
				timer += Time.deltaTime;
				if (timer > maxtime) {
					timer = maxtime;
				}

				amount = Mathf.Lerp (amount, coinsToAdd, timer / maxtime);
				LabelMoney.text = (Mathf.FloorToInt (_scoreCoins + amount)).ToString ("n0");
				yield return null;
			}
			_scoreCoins += coinsToAdd;
			animator.StopPlayback ();
		}

		//======================================================================
		//======================================================================
		public void goMultiplicadorCoins ()
		{
			if (_enabled) {
				_enabled = false;
				UISoundController.Instance.playScrollSound ();

				// Opens the purchase popup for the multiplier product; its result arrives in
				// goMultiplicadorCoinsCallback.
				GuiManager.Instance.AddGui ("UiPushIap").GetComponent<UiPushIap> ().SetPack (eStoreId.MultiplicadorCoins, goMultiplicadorCoinsCallback, false);
			}
		}

		/// <summary>
		/// After a purchase, the run's coins are granted once more, the owned badge is shown, and
		/// ShowMultiplicadorCoins animates the label with the score manager's multiplier.
		/// </summary>
		void goMultiplicadorCoinsCallback (bool p)
		{
			_enabled = true;
			if (p) {
				setButtons ();
				_imgMultiplicadorCoins.SetActive (MyStore.Instance.FindProduct (eStoreId.MultiplicadorCoins).IsBought ());
				MyStore.Instance.GiveCoins (_scoreCoins, eCurrency.coin1);
				ShowMultiplicadorCoins ();
			}
		}
		#endregion Buttons

	}
} // Namespace
