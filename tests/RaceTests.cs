/*
 * Runs the race scene. StartRun boots to the menu, marks the demo race finished unless asked not
 * to, sets the game mode and loads SceneInGame. Tests press keys with Input.SetKey, advance game
 * time with Wait, and reach the race's Game only through Session calls by method name. They read
 * back the game state, the open screens, the bike's CarController and the scene objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class RaceTests
	{
		/// <summary>Boots to the menu, then loads the race scene as the play button's path does.</summary>
		internal static void StartRun(Session s, bool demoDone = true, eGameMode mode = eGameMode.OneWay)
		{
			// Three seconds reach the menu; the demo flag and game mode are set before the scene
			// load so the race reads them.
			s.Wait(3);
			if (demoDone) Configuration.Instance.GameMode.SetDemoRaceFinished();
			Configuration.Instance.GameMode.setGameMode(mode);
			s.Call("GuiManager.LoadScene", "SceneInGame");
			s.Wait(0.1f);
		}

		/// <summary>Clears the road of traffic, so a test of the riding alone meets no car.</summary>
		internal static void NoTraffic()
		{
			// The spawner is disabled first so no new cars appear, then every car already on the
			// road is deactivated.
			Object.FindObjectOfType<IACarSpawner>().enabled = false;
			foreach (IACarController car in Object.FindObjectsOfType<IACarController>()) car.setIsActive(false);
		}

		static string[] Screens() { return GuiManager.Instance.Guis.Select(g => g.name).ToArray(); }

		static CarController Bike() { return Object.FindObjectOfType<CarController>(); }

		// The race's Game, through the calls its buttons use (the test namespace hides the type's name).
		static eGameState State(Session s) { return (eGameState)s.Call("Game.getGameState"); }

		/// <summary>
		/// get_Timer is the getter method of the Timer property, called by name like the other Game
		/// calls.
		/// </summary>
		static float Timer(Session s) { return (float)s.Call("Game.get_Timer"); }

		[Fact]
		public void CountdownRunsThreeTwoOneThenTheRaceStarts()
		{
			using (Session s = new Session())
			{
				StartRun(s);
				Assert.Equal(eGameState.countdown, State(s));
				// During the countdown the HUD, the joystick and UiCountDown are open and
				// timeScale is 0; 2.5 s later the state is play and UiCountDown is gone.
				Assert.Equal(new[] { "UiHudQuest", "UiJoystick", "UiCountDown" }, Screens());
				Assert.Equal(0f, Time.timeScale);
				s.Wait(2.5f);
				Assert.Equal(eGameState.play, State(s));
				Assert.Equal(new[] { "UiHudQuest", "UiJoystick" }, Screens());
				Assert.True(Object.FindObjectsOfType<AudioSource>().Count(a => a.isPlaying && a.clip != null && a.clip.name.StartsWith("count_")) >= 1);
			}
		}

		[Fact]
		public void ThrottleShiftsUpBrakeSlowsSteeringMovesAcross()
		{
			using (Session s = new Session())
			{
				StartRun(s);
				s.Wait(2.5f);
				NoTraffic();
				// Eight seconds of W must pass 100 km/h in gear 2 or higher. One second of S must
				// then drop the speed by more than 30, and half a second of A must move the bike
				// more than 1 unit toward lower x.
				Input.SetKey(KeyCode.W, true);
				s.Wait(8);
				Assert.True(Bike().Speedometer.KPH > 100f, "speed " + Bike().Speedometer.KPH);
				Assert.True(Bike().Engine.currentGear >= 2);
				Input.SetKey(KeyCode.W, false);
				Input.SetKey(KeyCode.S, true);
				float before = Bike().Speedometer.KPH;
				s.Wait(1);
				Assert.True(Bike().Speedometer.KPH < before - 30f);
				Input.SetKey(KeyCode.S, false);
				float x = Bike().transform.position.x;
				Input.SetKey(KeyCode.A, true);
				s.Wait(0.5f);
				Assert.True(Bike().transform.position.x < x - 1f);
			}
		}

		[Fact]
		public void RoadIsLaidAheadAndRemovedBehind()
		{
			using (Session s = new Session())
			{
				StartRun(s);
				s.Wait(2.5f);
				NoTraffic();
				Input.SetKey(KeyCode.W, true);
				// After 20 s of throttle the bike is past z 450. A road piece must lie ahead of
				// it, and none may remain at or below z 0 or more than 600 behind. No exception
				// may have been recorded.
				s.Wait(20);
				float z = Bike().transform.position.z;
				float[] roads = GameObject.Find("Roads").GetComponentsInChildren<RoadTypeEnvironment>().Select(r => r.transform.position.z).ToArray();
				Assert.True(z > 450f);
				Assert.True(roads.Max() > z);
				Assert.True(roads.Min() > 0f && roads.Min() >= z - 600f);
				Assert.Empty(Runtime.Exceptions);
			}
		}

		[Fact]
		public void TimerCountsDownAndACheckpointAddsTime()
		{
			using (Session s = new Session())
			{
				StartRun(s);
				s.Wait(2.5f);
				// After the countdown the timer is already below 30, so it is running.
				Assert.True(Timer(s) < 30f);
				NoTraffic();
				Input.SetKey(KeyCode.W, true);
				float before = 0f;
				// The loop samples the timer just before each step until the first checkpoint or
				// 30 s of game time. A checkpoint must raise the timer more than 29 above the last
				// sample and log "checkpoint 500".
				while (ScoresManager.Instance.Checkpoints == 0 && Time.time < 30f)
				{
					before = Timer(s);
					s.Wait(0.02f);
				}
				Assert.Equal(1, ScoresManager.Instance.Checkpoints);
				Assert.True(Timer(s) > before + 29f);
				Assert.Contains("checkpoint 500", s.Log);
			}
		}

		[Fact]
		public void TimeOutShowsTheFinishThenTheReviveOfferOrAfterTheDemoTheMenu()
		{
			using (Session s = new Session())
			{
				StartRun(s);
				// 33 s covers the countdown and the timeout: the race must end in showrevive with
				// only UiFinishGame open and the bike marked finished.
				s.Wait(33);
				Assert.Equal(eGameState.showrevive, State(s));
				Assert.Equal(new[] { "UiFinishGame" }, Screens());
				Assert.True(Bike().Finish);
			}
			using (Session s = new Session())
			{
				// Without the demo flag, the same timeout returns to SceneMenu within 36 s and
				// marks the demo race finished.
				StartRun(s, demoDone: false);
				s.Wait(36);
				Assert.Equal("SceneMenu", SceneManager.GetActiveScene().name);
				Assert.True(Configuration.Instance.GameMode.GetDemoRaceFinished());
			}
		}

		[Fact]
		public void PauseStopsTheClockAndBackFromPauseCountsDownAgain()
		{
			using (Session s = new Session())
			{
				StartRun(s);
				s.Wait(3);
				s.Call("UiJoystik.pressPause");
				// The timer is read right after the pause press and must be unchanged 2 s later.
				float timer = Timer(s);
				s.Wait(2);
				Assert.Equal(eGameState.pause, State(s));
				Assert.Equal(timer, Timer(s));
				Assert.Contains("UiGameOptions", Screens());
				// Returning from pause goes back to countdown, not straight to play; the console
				// command "pause true" must pause as well.
				s.Call("Game.backFromPause");
				Assert.Equal(eGameState.countdown, State(s));
				s.Wait(2.5f);
				Assert.Equal(eGameState.play, State(s));
				s.Run("pause true");
				Assert.Equal(eGameState.pause, State(s));
			}
		}

		[Fact]
		public void CameraButtonCyclesTheViewsAndTheChoiceIsKept()
		{
			using (Session s = new Session())
			{
				StartRun(s);
				s.Wait(2.5f);
				CameraController camera = Object.FindObjectOfType<CameraController>();
				Assert.Equal(eCamara.CamaraFar, camera._camaraActual.Type);
				// Each press steps the camera: Far, then FirstPerson, then Near. After goRestart
				// the new CameraController starts on Near, and Configuration stores Near.
				s.Call("UiJoystik.pressCamera");
				Assert.Equal(eCamara.CamaraFirstPerson, camera._camaraActual.Type);
				s.Call("UiJoystik.pressCamera");
				Assert.Equal(eCamara.CamaraNear, camera._camaraActual.Type);
				s.Call("Game.goRestart", "false");
				s.Wait(3);
				Assert.Equal(eCamara.CamaraNear, Object.FindObjectOfType<CameraController>()._camaraActual.Type);
				Assert.Equal(eCamara.CamaraNear, Configuration.Instance.getCamara());
			}
		}

		[Fact]
		public void ANewCameraTextureDestroysTheLastOne()
		{
			using (Session s = new Session())
			{
				StartRun(s);
				CameraShare share = Object.FindObjectOfType<CameraShare>();
				RenderTexture first = null, second = null;
				share.CameraRenderTexture(t => first = t);
				share.CameraRenderTexture(t => second = t);
				s.Wait(0.1f);
				// UnityEngine.Object equality is true for a destroyed object, so this passes when
				// the first texture was destroyed or never delivered, while the second must exist.
				Assert.True(first == null);
				Assert.False(second == null);
			}
		}

		[Fact]
		public void NightAndWeatherFollowTheSettingsAndChangeWeatherStepsToTheNext()
		{
			using (Session s = new Session())
			{
				s.Wait(3);
				// Snow and night are set before StartRun so the race starts with them; each skybox
				// name joins the weather name with Night.
				Configuration.Instance.Weather.setWeather(eWeather.snow);
				Configuration.Instance.Weather.setNightMode(true);
				StartRun(s);
				Transform weather = GameObject.Find("WeatherController").transform;
				Assert.True((bool)s.Call("Game.get_NightMode"));
				Assert.Equal(eWeather.snow, WeatherController.Instance.GetWeather());
				Assert.True(weather.Find("_Snow").gameObject.activeSelf);
				Assert.Equal("_SnowNightSkybox", RenderSettings.skybox.name);
				// ChangeWeather steps snow to rain to cleared and swaps the active weather child
				// each time.
				s.Call("WeatherController.ChangeWeather");
				Assert.Equal(eWeather.rain, WeatherController.Instance.GetWeather());
				Assert.False(weather.Find("_Snow").gameObject.activeSelf);
				Assert.True(weather.Find("_Rain").gameObject.activeSelf);
				Assert.Equal("_RainNightSkybox", RenderSettings.skybox.name);
				s.Call("WeatherController.ChangeWeather");
				Assert.Equal(eWeather.cleared, WeatherController.Instance.GetWeather());
				Configuration.Instance.Weather.setWeather(eWeather.fog);
				// The same weather Transform is read after each restart, so the WeatherController
				// object must outlive goRestart while the new setting is applied.
				s.Call("Game.goRestart", "false");
				s.Wait(0.1f);
				Assert.True(weather.Find("_Fog").gameObject.activeSelf);
				Assert.Equal("_FogNightSkybox", RenderSettings.skybox.name);
				Configuration.Instance.Weather.setWeather(eWeather.rain);
				s.Call("Game.goRestart", "false");
				s.Wait(0.1f);
				Assert.True(weather.Find("_Rain").gameObject.activeSelf);
			}
		}
	}
}
