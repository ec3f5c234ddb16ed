// The scenes the game loads by name, and the settings (environment variables) that point the game at
// this machine: GAME_PREFS_DIR, GAME_DATA_DIR, GAME_REMOTE_CONFIG_URL and GAME_SERVER_URL.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using VELMENIX.ChallangeMatchmaking;
using VELMENIX.Social;

namespace Host
{
	/// <summary>
	/// Builds each scene in code: every builder makes objects, adds components, fills their
	/// serialized fields through Build.Set (given a component, a field name and a value, it hands
	/// back the component so calls nest) and switches each object on only after it is filled.
	/// </summary>
	public static class Setup
	{
		/// <summary>
		/// Registered under this literal rather than an eScenes name, and Boot loads it directly.
		/// </summary>
		public const string FirstScene = "SceneInit";

		/// <summary>Forgets any earlier session, registers the scenes and prefabs and loads the first scene.</summary>
		public static void Boot()
		{
			// Reset comes first so the registrations below start from a runtime with no earlier
			// session, and Register must come before LoadSceneNow because a scene is found by its
			// registered name.
			Runtime.Reset(typeof(Main).Assembly);
			Register();
			Runtime.LoadSceneNow(FirstScene);
		}

		public static void Register()
		{
			Runtime.RegisterScene(FirstScene, BuildInit);
			// The menu and race scenes are registered under their eScenes names as text, so
			// loading by eScenes value.ToString() reaches these builders.
			Runtime.RegisterScene(eScenes.SceneMenu.ToString(), BuildMenu);
			Runtime.RegisterScene(eScenes.SceneInGame.ToString(), BuildInGame);
			Prefabs.Register();
		}

		/// <summary>The first scene: InitGame_like, and Main with the managers that live through every scene.</summary>
		static void BuildInit()
		{
			GameObject main = Build.Object("Main");
			main.AddComponent<Main>();
			main.AddComponent<GuiManager>();
			PrefabsList prefabs = main.AddComponent<PrefabsList>();
			Prefabs.Wire(prefabs);
			main.AddComponent<GhostBikeManager>();
			main.AddComponent<StoryMode>();
			// An unset variable gives an empty server, not null, and the same value goes to every
			// web client below, each with its own relative path.
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? string.Empty;
			Build.Set(Build.Set(main.AddComponent<MultiPlatformAuthClient>(), "m_server", server), "m_authenticateUrl", "authenticate");
			Build.Set(Build.Set(Build.Set(main.AddComponent<FriendHttpClient>(), "m_server", server), "m_addFriendUrl", "friends/add"), "m_getFriendListUrl", "friends/list");
			Build.Set(Build.Set(Build.Set(main.AddComponent<NotificationsHttpClient>(), "m_server", server), "m_requestNotificationCountUrl", "notifications/count"), "m_requestClearNotificationCountUrl", "notifications/clear");
			Build.Set(main.AddComponent<ChallengesWebService_like>(), "m_server", server);
			// SavedGamesFiles keeps the saves in the project's SavedGames folder under Application.dataPath.
			Directory.CreateDirectory(Application.dataPath + "/SavedGames");
			// SavedGamesFiles is added to the same object and handed to SavedGamesManager as its
			// file store.
			Build.Set(main.AddComponent<SavedGamesManager>(), "_savedGamesFiles", main.AddComponent<SavedGamesFiles>());
			main.AddComponent<UISoundController>();
			Build.Set(main.AddComponent<FramesPerSecond>(), "_interval", 5f);
			Build.Set(main.AddComponent<BxServerStandalone>(), "_url", Environment.GetEnvironmentVariable("GAME_REMOTE_CONFIG_URL") ?? string.Empty);

			// FirebaseManager sits under Main with its messaging, analytics and dynamic-link
			// managers set directly; JPAnalyticsController sends its events through this
			// Analytics.
			GameObject firebase = Build.Object("FirebaseManager", main.transform);
			FirebaseManager manager = firebase.AddComponent<FirebaseManager>();
			manager.Messaging = firebase.AddComponent<FirebaseMessagingManager>();
			manager.Analytics = firebase.AddComponent<FirebaseAnalyticsManager_like>();
			manager.DynamicLinks = firebase.AddComponent<FirebaseDynamicLinksManager_like>();
			firebase.SetActive(true);
			main.SetActive(true);

			// InitGame is built and switched on last, after Main and its managers are active.
			GameObject init = Build.Object("InitGame");
			init.AddComponent<InitGame_like>();
			init.SetActive(true);
		}

		/// <summary>The race scene: the camera with its three views, the weather and sound objects, the
		/// objects Game finds by type, and Game with its checkpoint and spawners; Game's Start begins the run.</summary>
		static void BuildInGame()
		{
			GameObject camera = Build.Object("Main Camera");
			// Unity's Camera.main looks up the object tagged MainCamera.
			camera.tag = "MainCamera";
			Build.Set(camera.AddComponent<Camera>(), "farClipPlane", 300f);
			camera.AddComponent<AudioListener>();
			camera.AddComponent<CameraFx>();
			// Kept so WeatherController can be given this same CameraWeatherFX below.
			CameraWeatherFX weatherFx = camera.AddComponent<CameraWeatherFX>();
			camera.AddComponent<CameraShare>();
			CameraController cameraController = camera.AddComponent<CameraController>();
			// Each view gives height, distance behind, tilt and PlayerPos: near is 2.2, 4.5, 8
			// with PlayerPos set; far is 4.5, 9, 14 without it; first person is all zero with it.
			cameraController.Camaras = new[]
			{
				View(eCamara.CamaraNear, 2.2f, 4.5f, 8f, true),
				View(eCamara.CamaraFar, 4.5f, 9f, 14f, false),
				View(eCamara.CamaraFirstPerson, 0f, 0f, 0f, true),
			};
			// Both keys have zero tangents, so Evaluate eases rather than climbing evenly: 0.25
			// gives 0.15625, 0.5 gives 0.5, 1 gives 1. One curve object is shared by both fields.
			AnimationCurve linear = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			Build.Set(cameraController, "_curvaMovimientoLateral", linear);
			Build.Set(cameraController, "_curvaCabeceo", linear);
			camera.SetActive(true);

			GameObject weather = Build.Object("WeatherController");
			Build.Set(weather.AddComponent<WeatherController>(), "_cameraFX", weatherFx);
			weather.SetActive(true);

			GameObject sounds = Build.Object("Sounds");
			sounds.AddComponent<AudioSource>();
			sounds.AddComponent<EnviromentSoundController>();
			sounds.AddComponent<BikeSoundController>();
			sounds.SetActive(true);

			GameObject scene = Build.Object("InGame");
			scene.AddComponent<BikeRaceInfoController_like>();
			scene.AddComponent<UiFadeout>();
			scene.AddComponent<CurvyVariationOverTime>();
			scene.SetActive(true);

			Build.Object("IACarPool").SetActive(true);

			GameObject game = Build.Object("Game");
			Game component = game.AddComponent<Game>();
			Build.Set(component, "InitialTime", 30f);
			Build.Set(component, "_checkpoint", Build.Child("Checkpoint", game.transform).AddComponent<Checkpoint_like>());
			// The bike spawner gets its enemy data from Prefabs and is then set on Game.
			Build.Set(component, "_BikeSpawner", Build.Set(game.AddComponent<BikeSpawner>(), "_enemyInfo", Prefabs.EnemyInfo()));
			Build.Set(component, "_roadSpawner", game.AddComponent<RoadSpawner>());
			GameObject traffic = Build.Child("Traffic", game.transform);
			IACarVelocities velocities = traffic.AddComponent<IACarVelocities>();
			// One speed per lane, four lanes; each tier after the first adds 10 to every lane,
			// from 50–80 up to 80–110.
			Build.Set(velocities, "_initialLaneVelocities", new[] { 50, 60, 70, 80 });
			Build.Set(velocities, "_bronzeLaneVelocities", new[] { 60, 70, 80, 90 });
			Build.Set(velocities, "_silverLaneVelocities", new[] { 70, 80, 90, 100 });
			Build.Set(velocities, "_goldLaneVelocities", new[] { 80, 90, 100, 110 });
			// The traffic gap ranges narrow with the tier: 40–80, then 30–60, then 25–50.
			Build.Set(velocities, "_bronceDistance", new sTrafficDistance { Min = 40f, Max = 80f });
			Build.Set(velocities, "_silverDistance", new sTrafficDistance { Min = 30f, Max = 60f });
			Build.Set(velocities, "_goldDistance", new sTrafficDistance { Min = 25f, Max = 50f });
			IACarSpawner spawner = traffic.AddComponent<IACarSpawner>();
			Build.Set(spawner, "m_mask", (LayerMask)Prefabs.TrafficMask);
			Build.Set(spawner, "_SpawnTime", 10f);
			// The spawn curve runs from 2 at time 0 to 4 at time 1; with zero tangents it passes 3
			// at 0.5.
			Build.Set(spawner, "_CurveSpawner", new AnimationCurve(new Keyframe(0f, 2f), new Keyframe(1f, 4f)));
			Build.Set(component, "_IACarSpawner", spawner);
			game.SetActive(true);
		}

		static CameraController.Camara View(eCamara type, float height, float behind, float tilt, bool followPlayer)
		{
			CameraController.Camara view = new CameraController.Camara();
			view.Type = type;
			view.Altura = height;
			view.DesplazamientoZ = behind;
			view.Inclinacion = tilt;
			view.PlayerPos = followPlayer;
			// Every view uses a normal field of view of 60.
			view._FOVNormalVal = 60f;
			return view;
		}

		/// <summary>The menu scene: its loader opens the first screen.</summary>
		static void BuildMenu()
		{
			GameObject loader = Build.Object("MainMenuLoader");
			loader.AddComponent<MainMenuLoader>();
			loader.AddComponent<CountryNames_like>();
			loader.SetActive(true);
			Prefabs.BuildGarage();
		}
	}
}
