// The scenes the game loads by name, and the settings (environment variables) that point the game at
// this machine: GAME_PREFS_DIR, GAME_DATA_DIR and GAME_REMOTE_CONFIG_URL.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class Setup
	{
		public const string FirstScene = "SceneInit";

		/// <summary>Forgets any earlier session, registers the scenes and prefabs and loads the first scene.</summary>
		public static void Boot()
		{
			Runtime.Reset(typeof(Main).Assembly);
			Register();
			Runtime.LoadSceneNow(FirstScene);
		}

		public static void Register()
		{
			Runtime.RegisterScene(FirstScene, BuildInit);
			Runtime.RegisterScene(eScenes.SceneMenu.ToString(), BuildMenu);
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
			main.AddComponent<ChallengesWebService_like>();
			// SavedGamesFiles keeps the saves in the project's SavedGames folder under Application.dataPath.
			Directory.CreateDirectory(Application.dataPath + "/SavedGames");
			Build.Set(main.AddComponent<SavedGamesManager>(), "_savedGamesFiles", main.AddComponent<SavedGamesFiles>());
			main.AddComponent<UISoundController>();
			Build.Set(main.AddComponent<FramesPerSecond>(), "_interval", 5f);
			Build.Set(main.AddComponent<BxServerStandalone>(), "_url", Environment.GetEnvironmentVariable("GAME_REMOTE_CONFIG_URL") ?? string.Empty);

			GameObject firebase = Build.Object("FirebaseManager", main.transform);
			FirebaseManager manager = firebase.AddComponent<FirebaseManager>();
			manager.Messaging = firebase.AddComponent<FirebaseMessagingManager>();
			manager.Analytics = firebase.AddComponent<FirebaseAnalyticsManager_like>();
			manager.DynamicLinks = firebase.AddComponent<FirebaseDynamicLinksManager_like>();
			firebase.SetActive(true);
			main.SetActive(true);

			GameObject init = Build.Object("InitGame");
			init.AddComponent<InitGame_like>();
			init.SetActive(true);
		}

		/// <summary>The menu scene: its loader opens the first screen.</summary>
		static void BuildMenu()
		{
			GameObject loader = Build.Object("MainMenuLoader");
			loader.AddComponent<MainMenuLoader>();
			loader.SetActive(true);
			Prefabs.BuildGarage();
		}
	}
}
