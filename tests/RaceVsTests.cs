using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RaceVsTests
	{
		/// <summary>Boots to the menu and loads a race of that mode, as the map's Play does.</summary>
		static void StartRace(Session s, eRaceMode mode, bool boot = true)
		{
			S = s;
			if (boot) s.Wait(3);
			Configuration.Instance.GameMode.SetDemoRaceFinished();
			Configuration.Instance.GameMode.setGameMode(eGameMode.Race);
			Configuration.Instance.GameMode.setRaceMode(mode);
			s.Call("GuiManager.LoadScene", "SceneInGame");
			s.Wait(0.1f);
		}

		// The race's Game through the calls its buttons use (the test namespace hides the type's name).
		static Session S;
		static T Race<T>(string member) { return (T)S.Call("Game." + member); }

		static CarController Player() { return Race<CarController>("getPlayerBikeController"); }

		static CarController Rival() { return Race<System.Collections.Generic.List<CarController>>("getOpponentBikeController")[0]; }

		/// <summary>A text of the game-over screen of that name, once it is open.</summary>
		static string GameOver(string screen, string label = "LabelGameOver")
		{
			return GuiManager.Instance.Guis.Single(g => g.name == screen).transform.Find(label).GetComponent<UnityEngine.UI.Text>().text;
		}

		/// <summary>Puts a bike just before the finish line, riding on, with the traffic around it cleared so it neither
		/// lands in a car nor is run into from behind while it starts.</summary>
		static void NearFinish(CarController bike, float before = 5f)
		{
			bike.transform.position = new Vector3(bike.transform.position.x, 0f, Race<Checkpoint_like>("get_Checkpoint").Position - before);
			foreach (IACarController car in GameObject.Find("IACarPool").GetComponentsInChildren<IACarController>(true))
			{
				float d = car.CalculatePosition().z - bike.transform.position.z;
				if (d > -200f && d < 40f)
				{
					car.gameObject.SetActive(true);
					car.setIsActive(false);
				}
			}
		}

		[Fact]
		public void AiBikeRidesToTheFinishFirstOverTheLineWins()
		{
			using (Session s = new Session())
			{
				StartRace(s, eRaceMode.RaceIA);
				Assert.Equal(new[] { -6f, -12f }, new[] { Rival().transform.position.z, Player().transform.position.z });
				bool won = false;
				GameMessenger.AddListener(GameMessageType.winrace, () => won = true);
				s.Wait(4.5f);
				Assert.True(Rival().Speedometer.KPH > 40f && Rival().transform.position.z > 0f);
				Input.SetKey(KeyCode.W, true);
				NearFinish(Player());
				s.Wait(1);
				Assert.True(won && Race<bool>("getWinRace"));
				Assert.Equal(eGameState.end, Race<eGameState>("getGameState"));
				NearFinish(Rival());
				s.Wait(2.5f);
				Assert.True(Rival().Finish);
				Assert.Equal("You win", GameOver("UiGameOverVs2"));
				Rival().transform.position = Player().transform.position + new Vector3(0f, 0f, 50f);
				s.Wait(0.1f);
				Assert.Equal(1, Race<int>("GetPlayerPosition"));
			}
			using (Session s = new Session())
			{
				StartRace(s, eRaceMode.RaceIA);
				s.Wait(2.5f);
				NearFinish(Rival());
				s.Wait(1);
				Input.SetKey(KeyCode.W, true);
				NearFinish(Player());
				s.Wait(1);
				Assert.True(Race<bool>("getFinishRace"));
				Assert.False(Race<bool>("getWinRace"));
				Assert.Equal(2, Race<int>("GetPlayerPosition"));
				s.Wait(2.5f);
				Assert.Equal("You lose", GameOver("UiGameOverVs2"));
				Assert.Equal(1, s.Log.Count(l => l == "FirebaseAnalytics: LevelDie_Race"));
			}
		}

		[Fact]
		public void PlaceChangesAsThePlayerOvertakesTheAiBike()
		{
			using (Session s = new Session())
			{
				StartRace(s, eRaceMode.RaceIA);
				s.Wait(3.5f);
				Assert.Equal(2, Race<int>("GetPlayerPosition"));
				Input.SetKey(KeyCode.W, true);
				s.Wait(12);
				Assert.True(Player().transform.position.z > Rival().transform.position.z);
				Assert.Equal(1, Race<int>("GetPlayerPosition"));
				Assert.InRange(Rival().Speedometer.KPH / Rival().Engine.GetMaxKPH(), 0.7f, 0.76f);
			}
		}

		[Fact]
		public void ACrashInARaceEndsItWithNoReviveAndSurrenderLoses()
		{
			using (Session s = new Session())
			{
				StartRace(s, eRaceMode.RaceIA);
				s.Wait(3);
				IACarController car = Object.FindObjectsOfType<IACarController>().Where(c => c.gameObject.activeInHierarchy && c.getIsActive()).OrderBy(c => c.transform.position.z).First();
				Player().transform.position = car.transform.position;
				s.Wait(2.5f);
				Assert.True(Player().Collided);
				Assert.False(Race<bool>("getWinRace"));
				Assert.Equal("You lose", GameOver("UiGameOverVs2"));
				Assert.Equal(1, s.Log.Count(l => l == "FirebaseAnalytics: LevelDie_Race"));
			}
			using (Session s = new Session())
			{
				StartRace(s, eRaceMode.RaceIA);
				s.Wait(3);
				s.Call("Game.setSurrender");
				s.Wait(0.1f);
				Assert.Equal(eGameState.end, Race<eGameState>("getGameState"));
				Assert.False(Race<bool>("getWinRace"));
				Assert.Equal(0f, Race<float>("getFinishRaceTime"));
				s.Wait(2.5f);
				Assert.Equal(new[] { "You lose", "----" }, new[] { GameOver("UiGameOverVs2"), GameOver("UiGameOverVs2", "txtTimeValue") });
			}
		}

		/// <summary>A finished race is kept as a ghost file with its traffic seed; the quick match then replays it on that
		/// traffic, with the rider's name and country flag on its label, and the category's best time is the faster run.</summary>
		[Fact]
		public void AFinishedRunIsRecordedAndAQuickMatchReplaysItOnTheSameTraffic()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				Configuration.Instance.SetPlayerName("Ann");
				Configuration.Instance.SetCountry("ES");
				StartRace(s, eRaceMode.RaceIA, false);
				s.Wait(2.5f);
				int seed = Object.FindObjectOfType<IACarSpawner>().TrafficSeed;
				Input.SetKey(KeyCode.W, true);
				s.Wait(2);
				NearFinish(Player(), 30f);
				s.Wait(2);
				float time = Race<float>("getFinishRaceTime");
				string file = Path.Combine(Application.persistentDataPath, "Ghost1.txt");
				Assert.True(File.Exists(file));
				Assert.Contains("seed=" + seed, File.ReadAllLines(file));
				Assert.Equal(time, Main.Instance.GhostBikeManager.GetPlayerBestTime(Player().BikeCategory));

				Configuration.Instance.SetPlayerName("Bob");
				Main.Instance.GhostBikeManager.GetGhostBikes(3, Player().BikeCategory);
				StartRace(s, eRaceMode.RaceGhostLocal, false);
				Assert.Single(Race<System.Collections.Generic.List<CarController>>("getOpponentBikeController"));
				Assert.Equal(seed, Object.FindObjectOfType<IACarSpawner>().TrafficSeed);
				EnemyInfo label = Object.FindObjectOfType<EnemyInfo>();
				Assert.Equal("Ann", label.transform.Find("_name").GetComponent<UnityEngine.UI.Text>().text);
				Assert.Equal("p_ES", label.transform.Find("_flag").GetComponent<UnityEngine.UI.Image>().sprite.name);
				s.Wait(3);
				GhostBike ghost = Rival().GetComponent<GhostBikeController>().GetGhostBike();
				float timer = Race<float>("get_Timer");
				Assert.Equal(ghost.States.Last(g => g.time <= timer).position.z, Rival().transform.position.z, 0);
				Input.SetKey(KeyCode.W, true);
				s.Wait(time);
				NearFinish(Player());
				s.Wait(1);
				Assert.False(Race<bool>("getWinRace"));
				Assert.Equal(2, Race<int>("GetPlayerPosition"));
				s.Wait(1.5f);
				Assert.Equal("Position #2", GameOver("UiGameOverVs2"));
				Assert.Equal(time.ToString("F2") + "s", GameOver("UiGameOverVs2", "txtBestTimeValue"));
				Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Ghost2.txt")));
				Assert.Equal(time, Main.Instance.GhostBikeManager.GetPlayerBestTime(Player().BikeCategory));
			}
		}

		/// <summary>With no run of its category recorded, a story race level's ghosts, as many as it reads, ride its
		/// distance in its time: the player wins by finishing sooner and loses by finishing later.</summary>
		[Fact]
		public void AStoryRaceLevelsGhostsRideItsDistanceInItsTime()
		{
			foreach (bool sooner in new[] { true, false })
			using (Session s = new Session())
			{
				S = s;
				s.Wait(3);
				Configuration.Instance.GameMode.SetDemoRaceFinished();
				Configuration.Instance.GameMode.SetStoryModeLevelState(8, eStoryLevelState.available);
				GuiManager.Instance.ChangeGui("UiMenuMap");
				s.Wait(0.5f);
				s.Call("UiMenuMap.SelectStoryLevel", "8");
				s.Call("UiMenuMap.OnPlay");
				s.Wait(8);
				StoryModeLevel level = Main.Instance.StoryMode.GetStoryLevel(8);
				CarController[] ghosts = Race<System.Collections.Generic.List<CarController>>("getOpponentBikeController").ToArray();
				Assert.Equal(level.RaceOpponentsCount, ghosts.Length);
				float timer = Race<float>("get_Timer");
				Assert.All(ghosts, g => Assert.Equal(level.Distance * timer / level.Time, g.transform.position.z, 30f));
				Input.SetKey(KeyCode.W, true);
				if (!sooner) s.Wait(level.Time - timer);
				NearFinish(Player());
				s.Wait(1);
				Assert.Equal(sooner, Race<bool>("getWinRace"));
				Assert.Equal(sooner ? 1 : 4, Race<int>("GetPlayerPosition"));
			}
		}

		/// <summary>With no run recorded, the quick match's first ghost is a blank run: it keeps its grid slot and never finishes.</summary>
		[Fact]
		public void WithNoRunRecordedTheQuickMatchGhostStandsOnTheGrid()
		{
			using (Session s = new Session())
			{
				StartRace(s, eRaceMode.RaceGhostLocal);
				s.Wait(4);
				Assert.Equal(new Vector3(3.75f, 0f, -6f), Rival().transform.position);
				Assert.Empty(Rival().GetComponent<GhostBikeController>().GetGhostBike().States);
				Input.SetKey(KeyCode.W, true);
				NearFinish(Player());
				s.Wait(1);
				Assert.True(Race<bool>("getWinRace"));
			}
		}
	}
}
