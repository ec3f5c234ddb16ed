/*
 * Drives the main menu screen through a game Session. Each test boots, seeds state such as quests,
 * coins, player prefs or tutorial state, reopens the menu, presses its buttons by name, then
 * checks which screens are open and what their labels read. Screen, Text and Open read the
 * GuiManager's live list of screens, so each assertion sees the state left by the last Wait.
 * Quests seeded by a test are claimed in a finally block, so they are removed from the shared
 * quest manager even when an assertion throws. The last tests check quest rows, event quest point
 * counting and text lookup on their own.
 */
using System;
using System.Linq;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Takes the last open screen with that name, so when a name is open twice the newest copy
		/// is read; returns null when nothing matches.
		/// </summary>
		static GameObject Screen(string name)
		{
			return GuiManager.Instance.Guis.LastOrDefault(g => g.name == name);
		}

		/// <summary>
		/// The true argument also searches inactive children, so a label on a hidden panel is still
		/// found; First throws when no Text has that name, which fails the test.
		/// </summary>
		static string Text(GameObject screen, string name)
		{
			return screen.GetComponentsInChildren<Text>(true).First(t => t.name == name).text;
		}

		/// <summary>
		/// Returns the names of open screens in list order; tests compare whole arrays, so any
		/// extra popup or a different order fails the assertion.
		/// </summary>
		static string[] Open()
		{
			return GuiManager.Instance.Guis.Select(g => g.name).ToArray();
		}

		/// <summary>Boots to the menu and opens UiPlay again, so that its Start reads what the test set.</summary>
		static Session Menu(Action before = null)
		{
			Session s = new Session();
			// Three seconds of game time let the boot reach the menu before the seed action
			// changes any state.
			s.Wait(3);
			if (before != null) before();
			// UiPlay is reopened after the seed action, and the 0.1 s wait lets its Start run and
			// read the seeded values.
			GuiManager.Instance.ChangeGui("UiPlay");
			s.Wait(0.1f);
			return s;
		}

		[Fact]
		public void MenuShowsCoinsAndCountsTheActiveQuestsWithTheSoonestTimeLeft()
		{
			// Two active quests and one completed quest: the expected count of 2 shows that
			// completed quests are not counted. The expected time comes from the sooner active
			// quest, 29 h 30 min, which is 1 day 5 hours with the minutes dropped, so it reads "1
			// D 5 H". The completed quest's 5 minutes are ignored.
			Quest[] quests =
			{
				new Quest { Id = "drive_100_km", Reward = "coin1:100", State = Quest.QuestState.Actived, ExpirationTime = DateTime.Now.AddDays(3) },
				new Quest { Id = "win_10_races", Reward = "coin1:50", State = Quest.QuestState.Actived, ExpirationTime = DateTime.Now.AddHours(29).AddMinutes(30) },
				new Quest { Id = "checkpoint_5", Reward = "coin1:20", State = Quest.QuestState.Completed, ExpirationTime = DateTime.Now.AddMinutes(5) },
			};
			try
			{
				using (Menu(() =>
				{
					foreach (Quest q in quests) BxQuestManager.Instance.AddQuest(q);
					// The label must read exactly "1,250" with a thousands separator, so the
					// session has to start with no coin1.
					MyStore.Instance.GiveCoins(1250, eCurrency.coin1);
				}))
				{
					GameObject menu = Screen("UiPlay");
					Assert.Equal("1,250", Text(menu, "_textCoins"));
					Assert.Equal("2", Text(menu, "_questCountText"));
					Assert.Equal("1 D 5 H", Text(menu, "_questText"));
				}
			}
			finally
			{
				// Runs for every seeded id even when an assertion above throws, so the
				// BxQuestManager singleton does not keep these quests.
				foreach (Quest q in quests) BxQuestManager.Instance.ClaimMilestone(q.Id);
			}
		}

		[Fact]
		public void EachMenuButtonOpensItsScreen()
		{
			using (Session s = Menu())
			{
				// Each pair names a menu button method and the screen it must open. Each of these
				// screens replaces the menu completely, so UiPlay is reopened before the next
				// button is pressed.
				foreach (var button in new[] { ("goConfiguration", "UiGameOptions"), ("goQuests", "UiQuest"), ("goAchievements", "UiAchievements"), ("goLeaderboard", "UiLeaderboards") })
				{
					s.Call("UiPlay." + button.Item1);
					s.Wait(1);
					Assert.Equal(new[] { button.Item2 }, Open());
					GuiManager.Instance.ChangeGui("UiPlay");
					s.Wait(0.1f);
				}
				// The tutorial opens on top of UiPlay instead of replacing it, so both names are
				// expected.
				s.Call("UiPlay.goTutorial");
				s.Wait(0.1f);
				Assert.Equal(new[] { "UiPlay", "UiTutorialControls" }, Open());
			}
		}

		[Fact]
		public void RateAndShareLeaveTheMenuUsable()
		{
			using (Session s = Menu())
			{
				// Rate and Share are pressed back to back with no wait. Play must still open
				// UiMotoSelection afterwards, and Share must write a log line that starts with
				// "Share: ".
				s.Call("UiPlay.goRate");
				s.Call("UiPlay.goShare");
				s.Call("UiPlay.goPlay");
				s.Wait(1);
				Assert.Equal(new[] { "UiMotoSelection" }, Open());
				Assert.Contains(s.Log, l => l.StartsWith("Share: "));
			}
		}

		[Fact]
		public void LeaderboardClosesBackToTheMenu()
		{
			using (Session s = Menu())
			{
				s.Call("UiPlay.goLeaderboard");
				s.Wait(1);
				s.Call("UiLeaderboard.goClose");
				s.Wait(0.1f);
				Assert.Equal(new[] { "UiPlay" }, Open());
			}
		}

		[Fact]
		public void PlayOpensTheGarageUnlessTheRemoteConfigAsksForTheDemoRace()
		{
			using (Session s = Menu())
			{
				s.Call("UiPlay.goPlay");
				s.Wait(1);
				Assert.Equal(new[] { "UiMotoSelection" }, Open());
			}
			// The preference is set before UiPlay reopens. With the value "1", Play shows a popup
			// titled Tutorial over the menu, and the demo race stays unfinished.
			using (Session s = Menu(() => PlayerPrefs.SetString("rmcfg_setprop_demo_race_mode", "1")))
			{
				s.Call("UiPlay.goPlay");
				s.Wait(1);
				Assert.Equal(new[] { "UiPlay", "UiGenericPopUp" }, Open());
				Assert.Equal("Tutorial", Text(Screen("UiGenericPopUp"), "_title"));
				Assert.False(Configuration.Instance.GameMode.GetDemoRaceFinished());
			}
		}

		[Fact]
		public void ExitAsksAndNoKeepsTheGameRunningWithTheMenuUsable()
		{
			using (Session s = Menu())
			{
				s.Call("UiPlay.goExit");
				s.Wait(0.1f);
				GameObject popup = Screen("UiExit");
				Assert.Equal("Exit game", Text(popup, "_title"));
				Assert.True(popup.transform.Find("_buttonNo").gameObject.activeSelf);
				// No must close the popup, leave quitRequested false and return to UiPlay alone.
				s.Call("UIGenericPopUp.goNo");
				s.Wait(0.1f);
				Assert.False(Application.quitRequested);
				Assert.Equal(new[] { "UiPlay" }, Open());

				s.Call("UiPlay.goExit");
				s.Wait(0.1f);
				// The quit flag is checked with no wait after Yes, so it must be set inside the
				// call itself.
				s.Call("UIGenericPopUp.goYes");
				Assert.True(Application.quitRequested);
			}
		}

		[Fact]
		public void DailyGiftOpensOnceItsTimeHasComeAndTheTutorialIsDone()
		{
			// Three cases cover the rule. A gift time an hour ahead with the tutorial finished
			// opens nothing. A past gift time without marking the tutorial finished opens nothing.
			// A past time with the tutorial finished opens UiDailyGift above the menu. The time is
			// stored in prefs as DateTime ticks written as a string.
			Action finished = () => Configuration.Instance.SetTutorialState(MenuTutorial.eTutorialState.finished);
			using (Menu(() => { finished(); PlayerPrefs.SetString("DailyGiftTime", DateTime.Now.AddHours(1).Ticks.ToString()); }))
				Assert.Equal(new[] { "UiPlay" }, Open());
			using (Menu(() => PlayerPrefs.SetString("DailyGiftTime", DateTime.Now.AddHours(-1).Ticks.ToString())))
				Assert.Equal(new[] { "UiPlay" }, Open());
			using (Menu(() => { finished(); PlayerPrefs.SetString("DailyGiftTime", DateTime.Now.AddHours(-1).Ticks.ToString()); }))
				Assert.Equal(new[] { "UiPlay", "UiDailyGift" }, Open());
		}

		[Fact]
		public void QuestRowShowsItsStateAndClaimingACompletedQuestAddsItsCoins()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				// Each AddGui call opens a new UiQuest screen, and createButton fills its first
				// row from an index and a quest.
				ButtonQuestObj_like active = GuiManager.Instance.AddGui("UiQuest").GetComponentInChildren<ButtonQuestObj_like>();
				active.createButton(0, new Quest { Id = "hi_speed_drive", Reward = "coin1:80", State = Quest.QuestState.Actived, ExpirationTime = DateTime.Now.AddDays(2).AddHours(3).AddMinutes(1) });
				Assert.Equal("Accepted", Text(active.gameObject, "_state"));
				// The quest ends in 2 days 3 hours 1 minute, which reads "2d 3hs", so the minutes
				// are dropped.
				Assert.Equal("2d 3hs", Text(active.gameObject, "_remainingTime"));
				Assert.Equal("Drive 40 seconds above 200 km/h.", Text(active.gameObject, "_description"));

				Quest done = new Quest { Id = "make_50_overtakes", Reward = "coin1:150", State = Quest.QuestState.Completed, ExpirationTime = DateTime.Now.AddHours(5) };
				BxQuestManager.Instance.AddQuest(done);
				ButtonQuestObj_like row = GuiManager.Instance.AddGui("UiQuest").GetComponentInChildren<ButtonQuestObj_like>();
				row.createButton(1, done);
				Assert.Equal("Claim", Text(row.gameObject, "_accept"));
				Assert.Equal("claim", row.transform.Find("_button").GetComponent<Image>().sprite.name);
				// The stock is read before the click, so the check is relative: claiming must add
				// exactly the 150 coins from "coin1:150".
				int before = MyStore.Instance.FindCurrency(eCurrency.coin1).stock;

				row.ButtonClick();

				Assert.Equal(before + 150, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
				// The completed quest was the only one held, so claiming it leaves the quest list
				// empty.
				Assert.Empty(BxQuestManager.Instance.getQuesets());
				Assert.Equal("You earned 150 coins", Text(Screen("UiGenericPopUp"), "_description"));

				ButtonQuestObj_like play = GuiManager.Instance.AddGui("UiQuest").GetComponentInChildren<ButtonQuestObj_like>();
				// PlayQuest's reward data carries "coin1:70", so its claim must add 70 more coins
				// on top of the earlier 150.
				play.createButton(2, new PlayQuest());
				Assert.Equal("Claim", Text(play.gameObject, "_accept"));
				play.ButtonClick();
				Assert.Equal(before + 150 + 70, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
			}
		}

		/// <summary>A Google Play quest whose milestone is completed and not yet claimed.</summary>
		class PlayQuest : IQuest, IQuestMilestone
		{
			public DateTime ExpirationTime { get { return DateTime.Now.AddDays(1); } }
			/// <summary>
			/// Returns the same object, so the quest's State and the explicit IQuestMilestone.State
			/// below answer separately for the quest and for its milestone.
			/// </summary>
			public IQuestMilestone Milestone { get { return this; } }
			public string IconUrl { get { return string.Empty; } }
			public QuestState State { get { return QuestState.Completed; } }
			/// <summary>
			/// The reward is UTF-8 text that holds an id entry and a coin1 amount of 70.
			/// </summary>
			public byte[] CompletionRewardData { get { return System.Text.Encoding.UTF8.GetBytes("id:win_10_races,coin1:70"); } }
			MilestoneState IQuestMilestone.State { get { return MilestoneState.CompletedNotClaimed; } }
		}

		[Fact]
		public void EventQuestCountsPointsInThePrefsAndCompletesAtItsTarget()
		{
			using (new Session(boot: false))
			{
				// Points are tracked under the "quest1" prefix with a target of 10. The first 6
				// points stay below 10, so addPoints returns false. The next 6 make 12 and it
				// returns true. A third call still returns true, but the total stays 12, so points
				// stop counting once the quest is complete.
				EventQuest overtakes = new EventQuest { EventKey = "overtakes", PointsToComplete = 10, IsIncrementalEvent = true };
				overtakes.initEvent("quest1");
				Assert.False(overtakes.addPoints(6));
				Assert.True(overtakes.addPoints(6));
				Assert.True(overtakes.addPoints(6));
				Assert.Equal(12, overtakes.getActualPoints());

				// A new object with the same key and prefix reads the stored points back, so it is
				// Complete straight after initEvent.
				EventQuest again = new EventQuest { EventKey = "overtakes", PointsToComplete = 10, IsIncrementalEvent = true };
				again.initEvent("quest1");
				Assert.True(again.Complete);

				// This event is not incremental. The first 150 points fall short of 200, return
				// false and leave the stored points at 0. Then 230 meets the target, and the pref
				// named prefix + EventKey + "Points" holds 200, which is the target and not 230.
				EventQuest speed = new EventQuest { EventKey = "speed", PointsToComplete = 200 };
				speed.initEvent("quest1");
				Assert.False(speed.addPoints(150));
				Assert.Equal(0, speed.getActualPoints());
				Assert.True(speed.addPoints(230));
				Assert.Equal(200, PlayerPrefs.GetInt("quest1speedPoints"));
			}
		}

		[Fact]
		public void TextIdWithNoEntryReadsKeyNotFound()
		{
			using (new Session(boot: false))
			{
				// A known id returns its English text, an unknown id returns "KEY NOT FOUND", and
				// an empty id returns an empty string; English is the current language.
				Assert.Equal("Exit game", Language.LanguageSettings.GetString("txtExitGame"));
				Assert.Equal("KEY NOT FOUND", Language.LanguageSettings.GetString("txtNoSuchText"));
				Assert.Equal(string.Empty, Language.LanguageSettings.GetString(string.Empty));
				Assert.Equal(SystemLanguage.English, Language.LanguageSettings.currenLanguage);
			}
		}
	}
}
