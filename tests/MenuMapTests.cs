/*
 * Checks the mode map opened from the menu: story levels and their states, the chosen free mode
 * and its settings, quick match, and the all-modes screen used when story mode is off. OpenMap
 * registers an empty loader for SceneInGame so Play can switch scenes, waits out boot and opens
 * the screen named by GetUiModeSelectionName. Given an existing session, OpenMap reopens the map
 * in it, which is how choices are shown to survive a reopen. Screens are found by name among
 * GuiManager's open screens, and their parts by transform path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MenuMapTests
	{
		/// <summary>Boots to the menu and opens the map as the garage's Play does; the race scene is a blank stand-in here.</summary>
		static Session OpenMap(Session s = null)
		{
			// A passed session is reused, so state set before the call is what the map reads when
			// it opens.
			s = s ?? new Session();
			Runtime.RegisterScene("SceneInGame", () => { });
			s.Wait(3);
			// With story mode on this opens UiMenuMap, and with it off UiModeSelectionAllModes, as
			// the tests below rely on.
			GuiManager.Instance.ChangeGui(Configuration.Instance.GetUiModeSelectionName());
			s.Wait(1);
			return s;
		}

		/// <summary>
		/// Single throws unless exactly one open screen has the name.
		/// </summary>
		static GameObject Screen(string name) { return GuiManager.Instance.Guis.Single(g => g.name == name); }

		/// <summary>
		/// activeInHierarchy counts a part as shown only if all its parents are active too. A wrong
		/// path gives no transform and throws here.
		/// </summary>
		static bool Shown(string path) { return Screen("UiMenuMap").transform.Find(path).gameObject.activeInHierarchy; }

		static string[] LevelStates()
		{
			// Reads the icon text of each level button in child order, one entry per story level.
			return Screen("UiMenuMap").GetComponentsInChildren<UiMenuMap_LevelButton>()
				.Select(b => b.GetComponentsInChildren<Text>().First(t => t.name == "icon").text).ToArray();
		}

		static void AssertLoadsTheRace(Session s)
		{
			s.Call("UiMenuMap.OnPlay");
			s.Wait(2);
			Assert.Equal("SceneInGame", SceneManager.GetActiveScene().name);
			Assert.Contains(GuiManager.Instance.Guis, g => g.name == "UiLoading");
		}

		[Fact]
		public void MapShowsTheLevelStatesAndTheProgressKeptInThePrefs()
		{
			string prefs;
			using (Session s = OpenMap())
			{
				prefs = s.Folder + "/prefs";
				// There are twelve levels, and on a fresh start only the first is available.
				Assert.Equal(new[] { "imgAvailable" }.Concat(Enumerable.Repeat("imgDisabled", 11)), LevelStates());
				s.Call("UiMenuMap.OnStoryModeSelected");
				Assert.Equal("0 %", Screen("UiMenuMap").transform.Find("Panel_StoryMode/_progress").GetComponent<Text>().text);
				Main.Instance.StoryMode.SetLevel(0);
				// Finishing level 0 is saved to the prefs, so the reopened map shows it completed
				// and the next one available. Progress is 1 of 12, printed as 8.333333 %.
				Main.Instance.StoryMode.SetLevelStateFinished();
			}
			using (Session s = OpenMap(new Session(prefsFolder: prefs)))
			{
				Assert.Equal(new[] { "imgCompleted", "imgAvailable" }.Concat(Enumerable.Repeat("imgDisabled", 10)), LevelStates());
				Assert.Equal(1, Main.Instance.StoryMode.GetLastLevelAvailable());
				Assert.True(Shown("ModesButtons/_ButtonStoryMode/_Selected"));
				Assert.Equal("8.333333 %", Screen("UiMenuMap").transform.Find("Panel_StoryMode/_progress").GetComponent<Text>().text);
			}
		}

		[Fact]
		public void ChoosingAnAvailableLevelShowsItsMissionAndStartsItInStoryMode()
		{
			using (Session s = new Session())
			{
				// The level is made available before the map opens, so the map already reads level
				// 2 as playable.
				Configuration.Instance.GameMode.SetStoryModeLevelState(2, eStoryLevelState.available);
				OpenMap(s);
				Assert.False(Configuration.Instance.GameMode.GetStoryMode());
				s.Call("UiMenuMap.SelectStoryLevel", "2");
				// The level index is zero-based: level 2 is the third button, Level3. Its mission
				// is 2000 m on the campo road at difficulty 1, with one ghost bike.
				Assert.Equal("2000", Screen("UiMenuMap").transform.Find("Panel_StoryLevel/_textDistanceMts").GetComponent<Text>().text);
				Assert.True(Shown("Panel_StoryLevel/_imgCampo") && Shown("Panel_StoryLevel/_difficultyLevel1") && Shown("_ButtonPlay"));
				Assert.True(Shown("Scroll/Map/LevelButtons/Positions/Level3/UiMenuMap_LevelButton(Clone)/_img_bgSelected"));
				Assert.Single(Main.Instance.GhostBikeManager.GetGhostBikes());

				AssertLoadsTheRace(s);
				Assert.True(Configuration.Instance.GameMode.GetStoryMode());
				Assert.Equal(eGameMode.Race, Configuration.Instance.GameMode.getGameMode());
				Assert.Equal(eRaceMode.RaceGhostLocal, Configuration.Instance.GameMode.getRaceMode());
				StoryModeLevel level = Main.Instance.StoryMode.GetStoryLevel();
				// The story level is Level 3, 2000 m in 75 s. The story race's Race mode does not
				// replace the OneWay kept under the GameMode pref.
				Assert.Equal((3, eRoadType.campo, 2000, 75f), (level.Level, level.RoadType, level.Distance, level.Time));
				Assert.Equal(eGameMode.OneWay, (eGameMode)PlayerPrefs.GetInt("GameMode", 0));
			}
		}

		[Fact]
		public void ADisabledLevelShowsItsMissionButCannotBeStartedAndBackReturnsToTheStory()
		{
			using (Session s = OpenMap())
			{
				s.Call("UiMenuMap.SelectStoryLevel", "5");
				// A disabled level still shows its road image, but no play button.
				Assert.True(Shown("Panel_StoryLevel/_imgBosque"));
				Assert.False(Shown("_ButtonPlay"));
				s.Call("UiMenuMap.OnBack");
				Assert.True(Shown("ModesButtons/_ButtonStoryMode/_Selected") && Shown("_ButtonPlay"));
				// Play on the story panel picks the last level available rather than starting one.
				s.Call("UiMenuMap.OnPlay");
				// No scene loads, and the story level becomes 1, the last level available.
				Assert.Equal(1, Main.Instance.StoryMode.GetStoryLevel().Level);
				Assert.Equal("SceneMenu", SceneManager.GetActiveScene().name);
			}
		}

		[Fact]
		public void TheChosenModeIsKeptAndShownAgainWhenTheMapReopens()
		{
			using (Session s = OpenMap())
			{
				// A fresh map starts on endless one-way.
				Assert.True(Shown("ModesButtons/_ButtonEndless/_Selected") && Shown("Panel_Configurations/_EndlessType_group/_EndlessType_OneWay"));
				// Back from a race before any endless type is chosen, endless stays one-way.
				s.Call("UiMenuMap.OnRaceIASelected");
				s.Call("UiMenuMap.OnEndlessSelected");
				Assert.Equal(eGameMode.OneWay, Configuration.Instance.GameMode.getGameMode());
				// Next switches endless to two-way, and reopening the map shows the same choice.
				s.Call("UiMenuMap_Panel_Configurations.OnEndlesstNext");
				OpenMap(s);
				Assert.True(Shown("Panel_Configurations/_EndlessType_group/_EndlessType_TwoWay"));
				Assert.Equal(eGameMode.TwoWay, Configuration.Instance.GameMode.getGameMode());

				s.Call("UiMenuMap.OnRaceIASelected");
				OpenMap(s);
				Assert.True(Shown("ModesButtons/_ButtonRaceIA/_Selected") && Shown("Panel_Configurations/_IaLevels_group"));
				Assert.Equal(eRaceMode.RaceIA, Configuration.Instance.GameMode.getRaceMode());

				// Back from the race modes, endless comes back as the last endless type chosen.
				s.Call("UiMenuMap.OnEndlessSelected");
				Assert.Equal(eGameMode.TwoWay, Configuration.Instance.GameMode.getGameMode());

				// Quick match sets the ghost race mode and challenge sets the challenge mode. The
				// third pass checks the switch back to quick match.
				foreach (string choice in new[] { "SelectQuickmatch", "SelectChallenge", "SelectQuickmatch" })
				{
					s.Call("UiMenuMap.OnMultiplayerSelected");
					s.Call("UiMenuMap_Panel_Multiplayer." + choice);
					OpenMap(s);
					bool quickmatch = choice == "SelectQuickmatch";
					Assert.True(Shown("ModesButtons/_ButtonMultiplayer/_Selected"));
					Assert.Equal(quickmatch ? eRaceMode.RaceGhostLocal : eRaceMode.RaceFBChallenge, Configuration.Instance.GameMode.getRaceMode());
					Assert.Equal(quickmatch, Shown("Panel_Multiplayer/_imgQuickmatchSelected"));
				}
			}
		}

		[Fact]
		public void TheSettingsPanelChangesWeatherNightAndAiLevelAndKeepsThem()
		{
			using (Session s = OpenMap())
			{
				s.Call("UiMenuMap.OnRaceIASelected");
				// One step back from the default AI level gives extreme, two weather steps give
				// storm and one day-night step gives night. All three are shown again after a
				// reopen.
				s.Call("UiMenuMap_Panel_Configurations.OnIALevelPrev");
				s.Call("UiMenuMap_Panel_Configurations.OnWeatherNext");
				s.Call("UiMenuMap_Panel_Configurations.OnWeatherNext");
				s.Call("UiMenuMap_Panel_Configurations.OnDayNightNext");
				OpenMap(s);
				Assert.True(Shown("Panel_Configurations/_IaLevels_group/_IaLevels_Extreme") && Shown("Panel_Configurations/_weather_Storm") && Shown("Panel_Configurations/_Night"));
				Assert.Equal((eIALevel.extreme, eWeather.storm, true), (Configuration.Instance.GameMode.getIALevel(), Configuration.Instance.Weather.getWeather(), Configuration.Instance.Weather.getNightMode()));

				// A story level's weather goes to its own slot and leaves the player's choice alone.
				s.Call("UiMenuMap.SelectStoryLevel", "3");
				// Level 3 reads fog, while storm stays the free choice, and the settings panel is
				// hidden.
				Assert.Equal((eWeather.fog, eWeather.storm), (Configuration.Instance.Weather.getWeather(true, false, false), Configuration.Instance.Weather.getWeather()));
				Assert.False(Shown("Panel_Configurations"));
			}
		}

		[Fact]
		public void PlayLoadsTheRaceSceneWithTheChosenFreeMode()
		{
			using (Session s = OpenMap())
			{
				// Two-way and one weather step, fog, are the free choices that Play must load.
				s.Call("UiMenuMap_Panel_Configurations.OnEndlesstNext");
				s.Call("UiMenuMap_Panel_Configurations.OnWeatherNext");
				AssertLoadsTheRace(s);
				Assert.False(Configuration.Instance.GameMode.GetStoryMode());
				Assert.Equal((eGameMode.TwoWay, eWeather.fog), (Configuration.Instance.GameMode.getGameMode(), Configuration.Instance.Weather.getWeather()));
			}
		}

		[Fact]
		public void BackReturnsToTheGarage()
		{
			using (Session s = OpenMap())
			{
				// Back leaves the map for the bike garage, the only screen left open.
				s.Call("UiMenuMap.OnBack");
				s.Wait(2);
				Assert.Equal(new[] { "UiMotoSelection" }, GuiManager.Instance.Guis.Select(g => g.name));
			}
		}


		[Fact]
		public void WithoutTheStoryTheAllModesScreenPlaysTheChosenMode()
		{
			using (Session s = new Session())
			{
				// Turns story mode off through a command string before the map opens, so OpenMap
				// lands on the all-modes screen.
				s.Run("call Main.TestStoryMode false");
				OpenMap(s);
				s.Call("UiModeSelection.goTwoWay");
				Assert.True(Screen("UiModeSelectionAllModes").transform.Find("_buttonTwoWay/_selected").gameObject.activeSelf);
				s.Call("UiModeSelection.goPlay");
				s.Wait(2);
				Assert.Equal("SceneInGame", SceneManager.GetActiveScene().name);
				Assert.Equal(eGameMode.TwoWay, Configuration.Instance.GameMode.getGameMode());
			}
		}

		[Fact]
		public void TheAllModesScreensAiRaceGoesThroughTheDifficultyChoiceAndItsWeatherChoiceToTheRace()
		{
			using (Session s = new Session())
			{
				s.Run("call Main.TestStoryMode false");
				OpenMap(s);
				// The one-on-one AI race goes through the difficulty screen, where one step up
				// gives Normal.
				s.Call("UiModeSelection.goOneOnOne");
				s.Call("UiModeSelection.goPlay");
				s.Wait(2);
				Assert.Equal(new[] { "UiDifficultySelection" }, GuiManager.Instance.Guis.Select(g => g.name));
				s.Call("UiMenuMap_Panel_Configurations.OnIALevelNext");
				s.Call("UiConfigurationSelection.goPlay");
				s.Wait(2);
				Assert.Equal("SceneInGame", SceneManager.GetActiveScene().name);
				Assert.Equal((eRaceMode.RaceIA, eIALevel.Normal), (Configuration.Instance.GameMode.getRaceMode(), Configuration.Instance.GameMode.getIALevel()));

				OpenMap(s);
				// One-way goes through the weather screen, where one step gives fog.
				s.Call("UiModeSelection.goOneWay");
				s.Call("UiModeSelection.goWeatherSelection");
				s.Wait(2);
				s.Call("UiMenuMap_Panel_Configurations.OnWeatherNext");
				s.Call("UiConfigurationSelection.goPlay");
				s.Wait(2);
				Assert.Equal("SceneInGame", SceneManager.GetActiveScene().name);
				Assert.Equal((eGameMode.OneWay, eWeather.fog), (Configuration.Instance.GameMode.getGameMode(), Configuration.Instance.Weather.getWeather()));
			}
		}

		[Fact]
		public void PlayInTheQuickMatchSearchesForPlayersThenLoadsTheRace()
		{
			using (Session s = OpenMap())
			{
				s.Call("UiMenuMap.OnMultiplayerSelected");
				// Multiplayer Play first shows the player search with one ghost bike, and the race
				// loads within 8 more seconds.
				s.Call("UiMenuMap.OnPlay");
				s.Wait(2);
				Assert.Equal(new[] { "UiSearchingPlayersVs4" }, GuiManager.Instance.Guis.Select(g => g.name));
				Assert.Single(Main.Instance.GhostBikeManager.GetGhostBikes());
				s.Wait(8);
				Assert.Equal("SceneInGame", SceneManager.GetActiveScene().name);
				Assert.Equal((eGameMode.Race, eRaceMode.RaceGhostLocal), (Configuration.Instance.GameMode.getGameMode(), Configuration.Instance.GameMode.getRaceMode()));
			}
		}

		[Fact]
		public void AFirstPlayModeLocksTheOtherModesUntilItIsPlayed()
		{
			using (Session s = new Session())
			{
				Main.Instance.TestStoryMode = false;
				// Stored under the remote-config pref for the first play mode, the one-way value
				// locks the four other modes.
				PlayerPrefs.SetString("rmcfg_setprop_first_play_mode", ((int)Configuration.eFirstPlayMode.Oneway).ToString());
				OpenMap(s);
				Transform block = Screen("UiModeSelectionAllModes").transform.Find("BlockModes");
				Assert.Equal(new[] { "CH locked", "QM locked", "T locked", "TW locked" }, block.GetComponentsInChildren<Text>().Select(t => t.text));
				Assert.True(Screen("UiModeSelectionAllModes").transform.Find("_buttonOnWay/_selected").gameObject.activeSelf);
				s.Call("UiModes_blockmodes.ModesLockedPopup");
				// The popup names the mode to play. After playing it once, the reopened screen no
				// longer shows the block.
				Assert.Equal("To unlock this mode:\n -Play endless one way", GuiManager.Instance.Guis.Last().transform.Find("_description").GetComponent<Text>().text);
				s.Call("UiModeSelection.goPlay");
				OpenMap(s);
				Assert.False(Screen("UiModeSelectionAllModes").transform.Find("BlockModes").gameObject.activeSelf);
			}
		}
	}
}
