/*
 * Drives single runs to their end through a Session and checks what follows: the revive offer and
 * its countdown, revives by life or by video, the game-over labels and coin payment, double
 * reward, restart, story-level rewards and the store offer after the daily gift. RunOut brings
 * each test to the revive offer by starting a run, riding for ten seconds and forcing the Game
 * object's private _timer down. GameOver then declines the offer. Screens and handlers are reached
 * by name, through GuiManager's open screens and s.Call on "Type.method" strings.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class EndOfRunTests
	{
		/// <summary>Rides a run for a few seconds, lets its time run out and waits for the revive offer.</summary>
		static void RunOut(Session s, int lives = 0, eGameMode mode = eGameMode.OneWay)
		{
			RaceTests.StartRun(s, mode: mode);
			// Lives are set after the run starts. With 0 the offer shows the buy-lives button
			// rather than the revive-by-life one.
			Configuration.Instance.Bike.SetLives(lives);
			s.Wait(2.5f);
			Input.SetKey(KeyCode.W, true);
			s.Wait(10);
			Input.SetKey(KeyCode.W, false);
			// The Game type is looked up by name in Main's assembly and its _timer is set through
			// Build.Set. With 0.1 s left, the run ends within the next wait.
			Build.Set(UnityEngine.Object.FindObjectOfType(typeof(Main).Assembly.GetType("Game")), "_timer", 0.1f);
			s.Wait(2.5f);
		}

		/// <summary>Declines the revive, then waits for the game-over screen.</summary>
		static void GameOver(Session s)
		{
			s.Call("UiRevive.Close");
			s.Wait(2.1f);
		}

		static string[] Screens() { return GuiManager.Instance.Guis.Select(g => g.name).ToArray(); }

		static eGameState State(Session s) { return (eGameState)s.Call("Game.getGameState"); }

		static int Coins() { return MyStore.Instance.FindCurrency(eCurrency.coin1).stock; }

		static GameObject Screen(string name) { return GuiManager.Instance.Guis.First(g => g.name == name); }

		static string Text(string screen, string name)
		{
			// The true argument also takes inactive children, so a label on a hidden panel is
			// still found. First throws if no child has the name.
			return Screen(screen).GetComponentsInChildren<Text>(true).First(t => t.name == name).text;
		}

		static bool Shown(string screen, string name)
		{
			// activeSelf reads only the object's own flag, so a child under a hidden parent can
			// still count as shown.
			return Screen(screen).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject.activeSelf;
		}

		[Fact]
		public void AFinishedStoryLevelPaysItsRewardOnTheGameOver()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				Configuration.Instance.GameMode.SetStoryMode(true);
				Main.Instance.StoryMode.SetLevel(0);
				StoryModeLevel level = Main.Instance.StoryMode.GetStoryLevel(0);
				RaceTests.StartRun(s, mode: level.GameMode);
				s.Wait(2.5f);
				RaceTests.NoTraffic();
				int finished = 0;
				GameMessenger.AddListener(GameMessageType.finishStoryLevel, () => finished++);
				CarController bike = UnityEngine.Object.FindObjectOfType<CarController>();
				// Puts the bike at ground height, 5 units before the checkpoint, so four seconds
				// of throttle with no traffic carries it across.
				bike.transform.position = new Vector3(bike.transform.position.x, 0f, UnityEngine.Object.FindObjectOfType<Checkpoint_like>().Position - 5f);
				Input.SetKey(KeyCode.W, true);
				s.Wait(4);
				Input.SetKey(KeyCode.W, false);
				// finishStoryLevel must fire exactly once, and the stock must equal the run's coin
				// total, which holds at least the level reward.
				Assert.Equal(1, finished);
				Assert.Equal(level.Reward, ScoresManager.Instance.Coins.StoryLevelReward);
				Assert.Equal(eStoryLevelState.finished, Configuration.Instance.GameMode.GetStoryModeLevelState(0));
				Assert.Equal(ScoresManager.Instance.Coins.Total, Coins());
				Assert.True(Coins() >= level.Reward);
			}
		}

		[Fact]
		public void ReviveOfferCountsDownAndWithNoLivesAndTheOfferDeclinedTheRunEnds()
		{
			using (Session s = new Session())
			{
				RunOut(s);
				Assert.Equal(eGameState.showrevive, State(s));
				Assert.Equal(new[] { "UiFinishGame", "UiRevive" }, Screens());
				Assert.True(Shown("UiRevive", "_BuyLivesButton"));
				Assert.False(Shown("UiRevive", "_ReviveLivesButton"));
				// The fill drains with the offer's countdown: after one second it must be lower
				// but still above zero.
				Image timer = Screen("UiRevive").GetComponentsInChildren<Image>().First(i => i.name == "_imageTimer");
				float fill = timer.fillAmount;
				s.Wait(1);
				Assert.True(timer.fillAmount < fill && timer.fillAmount > 0f);

				// Buying lives answers with an error popup and adds no life. After confirming it
				// the offer runs out, so 5.5 s later the run has ended and 2.1 s after that the
				// game-over screen is open.
				s.Call("UiRevive.GoBuyReviveLives");
				Assert.Equal("Error", Text("UiGenericPopUp", "_title"));
				Assert.Equal(0, Configuration.Instance.Bike.GetLives());
				s.Call("UIGenericPopUp.goYes");
				s.Wait(5.5f);
				Assert.Equal(eGameState.end, State(s));
				Assert.DoesNotContain("UiRevive", Screens());
				s.Wait(2.1f);
				Assert.Contains("UiGameOverSinglePlayer", Screens());
			}
		}

		[Fact]
		public void ReviveWithALifeOrAVideoGoesOnWhereItStoppedAfterACountdownWithTheNearCarsCleared()
		{
			foreach (string button in new[] { "GoReviveLives", "GoReviveVideo" })
				using (Session s = new Session())
				{
					// With two lives a life revive spends one (2 to 1), while a video revive
					// spends none and leaves 2.
					RunOut(s, lives: 2);
					Vector3 stop = UnityEngine.Object.FindObjectOfType<CarController>().transform.position;
					IACarController car = UnityEngine.Object.FindObjectsOfType<IACarController>().First(c => c.getIsActive());
					// An active AI car placed 10 units ahead of the stopped bike must be
					// deactivated by the revive.
					car.transform.position = stop + new Vector3(0f, 0f, 10f);

					s.Call("UiRevive." + button);
					s.Wait(0.1f);
					Assert.Equal(button == "GoReviveLives" ? 1 : 2, Configuration.Instance.Bike.GetLives());
					Assert.False(car.getIsActive());
					Assert.Equal(eGameState.countdown, State(s));
					Assert.Equal(new[] { "UiHudQuest", "UiJoystick", "UiCountDown" }, Screens());
					CarController bike = UnityEngine.Object.FindObjectOfType<CarController>();
					// The bike resumes within 1 unit of where it stopped, not at the start. After
					// the 2.5 s countdown it is back in play with the timer above 25 s.
					Assert.InRange(bike.transform.position.z, stop.z, stop.z + 1f);
					Assert.False(bike.Finish);
					s.Wait(2.5f);
					Assert.Equal(eGameState.play, State(s));
					Assert.True((float)s.Call("Game.get_Timer") > 25f);
				}
		}

		[Fact]
		public void AReviveVideoNotShownEndsTheRunAndOneWatchedIsNotOfferedAgainInTheRun()
		{
			using (Session s = new Session())
			{
				RunOut(s);
				// With a video already shown just before, GoReviveVideo is expected to end the run
				// at once instead of reviving.
				MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd01, null);
				s.Call("UiRevive.GoReviveVideo");
				Assert.Equal(eGameState.end, State(s));
				s.Wait(2.1f);
				Assert.Contains("UiGameOverSinglePlayer", Screens());
			}
			using (Session s = new Session())
			{
				RunOut(s);
				s.Call("UiRevive.GoReviveVideo");
				s.Wait(2.6f);
				Assert.Equal(eGameState.play, State(s));
				// Running the timer out again after a video revive brings the offer back, but
				// without the video button.
				Build.Set(UnityEngine.Object.FindObjectOfType(typeof(Main).Assembly.GetType("Game")), "_timer", 0.1f);
				s.Wait(2.5f);
				Assert.Equal(eGameState.showrevive, State(s));
				Assert.False(Shown("UiRevive", "_VideoButton"));
			}
		}

		[Fact]
		public void GameOverShowsTheRunPaysItsCoinsOnceKeepsANewHighScoreAndMenuKeepsThem()
		{
			using (Session s = new Session())
			{
				RunOut(s);
				GameOver(s);
				ScoresManager.sScore score = ScoresManager.Instance.Score;
				ScoresManager.sScore coins = ScoresManager.Instance.Coins;
				Assert.True(coins.Total > 0);
				Assert.Equal(score.Total.ToString("n0"), Text("UiGameOverSinglePlayer", "LabelScore"));
				Assert.Equal(coins.Total.ToString("n0"), Text("UiGameOverSinglePlayer", "LabelMoney"));
				Assert.Equal(coins.Distance.ToString("n0"), Text("UiGameOverSinglePlayer", "MoneyLabelDistance"));
				Assert.Equal(coins.HighSpeedSeconds.ToString("n0"), Text("UiGameOverSinglePlayer", "MoneyLabelHighSpeedTime"));
				// A first run's score is also the record, and the coins are paid once: the stock
				// equals the run total both here and after returning to the menu.
				Assert.Equal(score.Total.ToString("n0"), Text("UiGameOverSinglePlayer", "txtRecord"));
				Assert.Equal(score.Total, Configuration.Instance.Scores.getHighScore());
				Assert.Equal(coins.Total, Coins());

				s.Call("UiGameOver.goMainMenu");
				s.Wait(3);
				Assert.Equal("SceneMenu", SceneManager.GetActiveScene().name);
				Assert.Equal(coins.Total, Coins());
			}
		}

		[Fact]
		public void DoubleRewardByVideoPaysTheExtra()
		{
			using (Session s = new Session())
			{
				RunOut(s);
				GameOver(s);
				int total = ScoresManager.Instance.Coins.Total;
				Assert.True(Shown("UiGameOverSinglePlayer", "_btnDoubleReward"));
				s.Call("UiGameOver.goDoubleReward");
				s.Wait(3);
				Assert.Equal(2 * total, Coins());
				Assert.Equal((2 * total).ToString("n0"), Text("UiGameOverSinglePlayer", "LabelMoney"));
				// After doubling, the money label shows twice the total, and the button text reads
				// four times the original total, though the button itself is hidden.
				Assert.Equal((4 * total).ToString("n0") + "!", Text("UiGameOverSinglePlayer", "_textBtnMultiplicadorCoins"));
				Assert.False(Shown("UiGameOverSinglePlayer", "_btnDoubleReward"));
			}
		}

		[Fact]
		public void RestartStartsANewRunOfTheSameModeAndAQuickMatchRematchSearchesFirst()
		{
			using (Session s = new Session())
			{
				RunOut(s, mode: eGameMode.TwoWay);
				GameOver(s);
				int coins = Coins();
				s.Call("UiGameOver.goRestart");
				s.Wait(0.1f);
				Assert.Equal(eGameState.countdown, State(s));
				Assert.Equal(eGameMode.TwoWay, (eGameMode)s.Call("Game.getGameMode"));
				// Restart zeroes the distance and leaves the coin stock alone, so the finished
				// run's coins are not paid again.
				Assert.Equal(0f, ScoresManager.Instance.Distance);
				Assert.Equal(coins, Coins());
				s.Wait(2.5f);
				Assert.Equal(eGameState.play, State(s));
			}
			using (Session s = new Session())
			{
				s.Wait(3);
				Configuration.Instance.GameMode.setRaceMode(eRaceMode.RaceGhostLocal);
				RaceTests.StartRun(s, mode: eGameMode.Race);
				s.Wait(2.5f);
				s.Call("Game.setSurrender");
				s.Wait(2.1f);
				s.Call("UiGameOver.goRestart");
				s.Wait(0.1f);
				// A ghost quick-match restart goes through the player search first, and 11 s is
				// enough for it to reach play in the same race mode.
				Assert.Equal(new[] { "UiSearchingPlayersVs4" }, Screens());
				s.Wait(11);
				Assert.Equal(eGameState.play, State(s));
				Assert.Equal(eRaceMode.RaceGhostLocal, (eRaceMode)s.Call("Game.getRaceMode"));
			}
		}

		[Fact]
		public void AfterTheDailyGiftTheStoreOfferShowsItsPackAndBuyingAnswersUnpaidAndGivesNothing()
		{
			using (Session s = new Session())
			{
				// With one game already played, this game-over ends on the daily gift, and the
				// next gift is due a day later, within a minute.
				PlayerPrefs.SetInt("games_played", 1);
				RunOut(s);
				GameOver(s);
				Assert.Equal("UiDailyGift", Screens().Last());
				Assert.Equal(DateTime.Now.AddDays(1), DailyGiftManager.Instance.GetTime(), TimeSpan.FromMinutes(1));
				RunOut(s);
				s.Call("UiRevive.Close");
				// The second run, with the revive declined, shows the starter-pack offer 4.1 s
				// later.
				s.Wait(4.1f);
				Assert.Contains("UiPushIap", Screens());
				Assert.Equal("Starter pack", Text("UiPushIap", "_packName"));
				Assert.Equal("1,99 €", Text("UiPushIap", "_price"));
				Assert.Equal("10000", Text("UiPushIap", "_coins"));
				int coins = Coins();

				s.Call("UiPushIap.Buy");
				Assert.Equal("Error", Text("UiGenericPopUp", "_title"));
				s.Call("UIGenericPopUp.goYes");
				s.Wait(0.1f);
				Assert.DoesNotContain("UiPushIap", Screens());
				Assert.Equal(coins, Coins());
				Assert.Equal(0, Configuration.Instance.Bike.GetLives());
				// The failed payment leaves coins, lives and the pack's bought state untouched.
				Assert.False(MyStore.Instance.FindProduct(eStoreId.StarterPack1).IsBought());
			}
		}
	}
}
