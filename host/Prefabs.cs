// The prefabs the game loads by name from Resources: the GUI screens ("Ui/<name>") with the component
// each carries, the music player, and what PrefabsList's inspector fields point at.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>Each GUI screen's name and the component it carries (null: a blank screen).</summary>
		public static readonly Dictionary<string, Type> Screens = new Dictionary<string, Type>
		{
			{ "UiPlay", typeof(UnityEngine.UI.Extensions.UiPlay) },
			{ "UiGameOptions", null },
			{ "UiQuest", null },
			{ "UiAchievements", null },
			{ "UiLeaderboards", typeof(UiLeaderboard) },
			{ "UiTutorialControls", typeof(UiControlSelection) },
			{ "UiGenericPopUp", typeof(UIGenericPopUp) },
			{ "UiExit", typeof(UIGenericPopUp) },
			{ "UiLoading", typeof(UILoading) },
			{ "UiDailyGift", typeof(UiDailyGift) },
			{ "UiStore", null },
			{ "UiTest", null },
			{ "UiPushIap", typeof(UiPushIap) },
			{ "UiMotoSelection", typeof(UiMotoSelection) },
			{ "UiCharacterSelection", typeof(UiCharacterSelection) },
			{ "UiMenuMap", typeof(UiMenuMap) },
			{ "UiModeSelectionAllModes", typeof(UnityEngine.UI.Extensions.UiModeSelection) },
			{ "UiSearchingPlayersVs4", typeof(UiSearchingPlayers) },
			{ "UiLoadingSimple", null },
			{ "UiWeatherSelection", typeof(UiConfigurationSelection) },
			{ "UiDifficultySelection", typeof(UiConfigurationSelection) },
			{ "UiChallenge", null },
			{ "UiHudQuest", null },
			{ "UiJoystick", typeof(UiJoystik) },
			{ "UiCountDown", typeof(UiCountDown) },
			{ "UiFinishGame", typeof(UiFinishGame) },
			{ "UiRevive", typeof(UiRevive) },
			{ "UiGameOverSinglePlayer", typeof(UnityEngine.UI.Extensions.UiGameOver) },
			{ "UiGameOverVs2", typeof(UnityEngine.UI.Extensions.UiGameOver) },
			{ "UiGameOverVs4", typeof(UnityEngine.UI.Extensions.UiGameOver) },
			{ "UiRate", null },
		};

		/// <summary>The parts of a screen that carry the game's own components, as its prefab holds them.</summary>
		static readonly Dictionary<string, Action<GameObject>> ScreenParts = new Dictionary<string, Action<GameObject>>
		{
			{ "UiPlay", MenuParts },
			{ "UiQuest", gui => QuestRow(gui.transform) },
			{ "UiLeaderboards", gui => Build.Set(gui.GetComponent<UiLeaderboard>(), "_lbItem", LeaderboardRow(gui.transform)) },
			{ "UiPushIap", PushIapParts },
			{ "UiRevive", ReviveParts },
			{ "UiGameOverSinglePlayer", GameOverParts },
			{ "UiGameOverVs2", GameOverParts },
			{ "UiGameOverVs4", GameOverParts },
			{ "UiMotoSelection", MotoSelection },
			{ "UiCharacterSelection", CharacterSelection },
			{ "UiTutorialControls", ControlSelection },
			{ "UiMenuMap", MenuMap },
			{ "UiModeSelectionAllModes", ModeSelection },
			{ "UiWeatherSelection", gui => ConfigurationsPanel(gui.transform) },
			{ "UiDifficultySelection", gui => ConfigurationsPanel(gui.transform) },
		};

		public static void Register()
		{
			// Every screen, including the blank ones, becomes a prefab named "Ui/" plus its name.
			foreach (KeyValuePair<string, Type> screen in Screens)
			{
				string name = screen.Key;
				Type component = screen.Value;
				// The factory builds the screen with its own name and component; screens that
				// share a component, such as the three game-over screens, still get their own
				// parts.
				Runtime.RegisterPrefab("Ui/" + name, () => Screen(name, component));
			}
			Runtime.RegisterPrefab("MusicSource", MusicSource);
			RegisterFlags();
			RegisterGarage();
		}

		static GameObject Screen(string name, Type component)
		{
			GameObject gui = Build.Asset(name);
			gui.AddComponent<Animator>();
			// The component is added before the parts because the parts functions fetch it with
			// GetComponent; in the other order they would get null. A blank screen gets only its
			// Animator.
			if (component != null) gui.AddComponent(component);
			// Only screens listed in ScreenParts get inner parts.
			if (ScreenParts.TryGetValue(name, out Action<GameObject> parts)) parts(gui);
			return gui;
		}

		/// <summary>The menu's coin counter, and its quest texts inside the containers it shows and hides.</summary>
		static void MenuParts(GameObject gui)
		{
			Build.Child("Coins", gui.transform).AddComponent<UiCoins>();
			UnityEngine.UI.Extensions.UiPlay menu = gui.GetComponent<UnityEngine.UI.Extensions.UiPlay>();
			// The quest text and icon sit under the quest container, and the count text under its
			// own, so hiding a container also hides what it holds.
			GameObject quest = Build.Child("_questContainer", gui.transform);
			GameObject count = Build.Child("_questCountContainer", gui.transform);
			Build.Set(menu, "_questContainer", quest);
			Build.Set(menu, "_questCountContainer", count);
			Build.Set(menu, "_questText", Build.Child("_questText", quest.transform).AddComponent<UnityEngine.UI.Text>());
			Build.Set(menu, "_questIcon", Build.Child("_questIcon", quest.transform).AddComponent<UnityEngine.UI.Image>());
			Build.Set(menu, "_questCountText", Build.Child("_questCountText", count.transform).AddComponent<UnityEngine.UI.Text>());
		}

		/// <summary>A row of the quest list: its title and description texts are localised, and its button has two colours.</summary>
		static void QuestRow(Transform parent)
		{
			ButtonQuestObj_like row = Build.Child("Quest", parent).AddComponent<ButtonQuestObj_like>();
			foreach (string field in new[] { "_title", "_description" })
			{
				UnityEngine.UI.Text text = Build.Child(field, row.transform).AddComponent<UnityEngine.UI.Text>();
				// Both the title and the description carry a localisation component on their own
				// object.
				text.gameObject.AddComponent<Language.Components.StringLanguageSettings>();
				Build.Set(row, field, text);
			}
			Build.Set(row, "_button", Build.Child("_button", row.transform).AddComponent<UnityEngine.UI.Image>().gameObject);
			// Two sprites for the button, named "accept" and "claim".
			Build.Set(row, "_buttonColor", new[] { new Sprite { name = "accept" }, new Sprite { name = "claim" } });
		}

		static GameObject LeaderboardRow(Transform parent)
		{
			// The field takes the row's GameObject, not its LeaderboardContainer.
			return Build.Child("_lbItem", parent).AddComponent<LeaderboardContainer>().gameObject;
		}

		static GameObject MusicSource()
		{
			GameObject go = Build.Asset("MusicSource");
			// The SoundManager's _music is the AudioSource on the same object.
			Build.Set(go.AddComponent<SoundManager>(), "_music", go.AddComponent<AudioSource>());
			return go;
		}

		/// <summary>What PrefabsList's inspector fields point at.</summary>
		public static void Wire(PrefabsList prefabs)
		{
			WireRace(prefabs);
		}
	}
}
