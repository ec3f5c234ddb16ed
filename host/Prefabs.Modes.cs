// The screens that choose what to play: the story map (UiMenuMap) with its panels and level buttons,
// and the all-modes screen (UiModeSelection).
using System;
using System.Collections.Generic;
using Language.Components;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>A text that a StringLanguageSettings fills.</summary>
		static StringLanguageSettings LanguageText(string name, Transform parent)
		{
			GameObject go = Build.Child(name, parent);
			go.AddComponent<Text>();
			return go.AddComponent<StringLanguageSettings>();
		}

		/// <summary>The objects of these fields, under the parent, each with a caption saying what it shows, for `show`.</summary>
		static void Icons(Component owner, Transform parent, params string[] fields)
		{
			foreach (string field in fields)
			{
				GameObject icon = Build.Child(field, parent);
				Build.Child("icon", icon.transform).AddComponent<Text>().text = field.TrimStart('_');
				Build.Set(owner, field, icon);
			}
		}

		/// <summary>The settings panel of the map and of the difficulty and weather screens: AI level, endless type, night and weather.</summary>
		static UiMenuMap_Panel_Configurations ConfigurationsPanel(Transform parent)
		{
			UiMenuMap_Panel_Configurations configurations = Build.Child("Panel_Configurations", parent).AddComponent<UiMenuMap_Panel_Configurations>();
			Transform iaLevels = Build.Child("_IaLevels_group", configurations.transform).transform;
			Build.Set(configurations, "_IaLevels_group", iaLevels.gameObject);
			Icons(configurations, iaLevels, "_IaLevels_Easy", "_IaLevels_Normal", "_IaLevels_Hard", "_IaLevels_Extreme");
			Build.Set(configurations, "_IaLevels_Coins", Build.Child("_IaLevels_Coins", iaLevels).AddComponent<Text>());
			Transform endlessType = Build.Child("_EndlessType_group", configurations.transform).transform;
			Build.Set(configurations, "_EndlessType_group", endlessType.gameObject);
			Icons(configurations, endlessType, "_EndlessType_OneWay", "_EndlessType_TwoWay");
			Icons(configurations, configurations.transform, "_Day", "_Night", "_weather_Clear", "_weather_Fog", "_weather_Snow", "_weather_Storm");
			return configurations;
		}

		/// <summary>The story map: a scrolled map with one marker a level, the mode tabs and the four panels.</summary>
		static void MenuMap(GameObject gui)
		{
			UiMenuMap map = gui.GetComponent<UiMenuMap>();
			GameObject scroll = Build.Child("Scroll", gui.transform);
			ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
			scrollRect.content = (RectTransform)Build.Child("Map", scroll.transform).transform;
			Build.Set(map, "_Scroll_Center", scroll.AddComponent<ScrollRectEnsureVisible>());
			Build.Set(map, "_ModesMapCenter", Build.Child("ModesMapCenter", scrollRect.content));

			UiMenuMap_LevelButtonsManager levels = Build.Child("LevelButtons", scrollRect.content).AddComponent<UiMenuMap_LevelButtonsManager>();
			Transform markers = Build.Child("Positions", levels.transform).transform;
			for (int i = 0; i < Main.Instance.StoryMode.GetLevelsCount(); i++)
				Build.Child("Level" + (i + 1), markers).transform.localPosition = new Vector3(150f * i, 100f * (i % 2), 0f);
			Build.Set(levels, "_PositionsParent", markers);
			Build.Set(levels, "_buttonPrefab", LevelButton());
			Build.Set(map, "_StoryLevelsButtonsManager", levels);

			UiMenuMap_ModesButtonsManager modes = Build.Child("ModesButtons", gui.transform).AddComponent<UiMenuMap_ModesButtonsManager>();
			foreach (string button in new[] { "_ButtonEndless", "_ButtonRaceIA", "_ButtonMultiplayer", "_ButtonStoryMode" })
			{
				UiMenuMap_ModesButtons tab = Build.Child(button, modes.transform).AddComponent<UiMenuMap_ModesButtons>();
				Icons(tab, tab.transform, "_Selected");
				tab.GetComponentInChildren<Text>(true).text = button.Substring(7) + " selected";
				Build.Set(modes, button, tab);
			}
			Build.Set(map, "_ModesButtonsManager", modes);

			UiMenuMap_Panel_Configurations configurations = ConfigurationsPanel(gui.transform);
			Build.Set(map, "_Panel_Configurations", configurations);

			UiMenuMap_Panel_StoryLevel storyLevel = Build.Child("Panel_StoryLevel", gui.transform).AddComponent<UiMenuMap_Panel_StoryLevel>();
			Build.Set(storyLevel, "_Panel_Configurations", configurations);
			Icons(storyLevel, storyLevel.transform, "_weatherDay", "_weatherNight", "_weatherClear", "_weatherSnow", "_weatherFog", "_weatherStorm",
				"_difficultyLevel1", "_difficultyLevel2", "_difficultyLevel3", "_imgBosque", "_imgCiudad", "_imgCampo", "_imgCanyon", "_imgTokio");
			Build.Set(map, "_Panel_StoryLevel", storyLevel);
			UiMenuMap_Panel_Multiplayer multiplayer = Build.Child("Panel_Multiplayer", gui.transform).AddComponent<UiMenuMap_Panel_Multiplayer>();
			Icons(multiplayer, multiplayer.transform, "_imgChallengeSelected", "_imgQuickmatchSelected");
			Build.Set(map, "_Panel_Multiplayer", multiplayer);
			Build.Set(map, "_Panel_StoryMode", Build.Child("Panel_StoryMode", gui.transform).AddComponent<UiMenuMap_Panel_StoryMode>());
			// The panels start hidden; each shows itself when its mode is chosen.
			foreach (string panel in new[] { "Panel_Configurations", "Panel_StoryLevel", "Panel_Multiplayer", "Panel_StoryMode" })
				gui.transform.Find(panel).gameObject.SetActive(false);
			Build.Set(map, "_textTitle", LanguageText("_textTitle", gui.transform));
			Build.Set(map, "_textDesc", LanguageText("_textDesc", gui.transform));
			Icons(map, gui.transform, "_ButtonPlay");
		}

		/// <summary>A level button of the map: its state images and its highlight, captioned.</summary>
		static GameObject LevelButton()
		{
			GameObject button = Build.Asset("UiMenuMap_LevelButton");
			button.AddComponent<Button>();
			UiMenuMap_LevelButton level = button.AddComponent<UiMenuMap_LevelButton>();
			Icons(level, button.transform, "_imgDisabled", "_imgAvailable", "_imgCompleted", "_img_bgSelected");
			foreach (string state in new[] { "_imgDisabled", "_imgAvailable", "_imgCompleted" })
				((GameObject)Build.Get(level, state)).AddComponent<Image>();
			return button;
		}

		/// <summary>The all-modes screen: a button a mode, each with its captioned highlight, the challenges badge,
		/// and the lock over the modes while a first mode must be played.</summary>
		static void ModeSelection(GameObject gui)
		{
			UnityEngine.UI.Extensions.UiModeSelection screen = gui.GetComponent<UnityEngine.UI.Extensions.UiModeSelection>();
			foreach (string button in new[] { "_buttonOneOnOne", "_buttonRaceVsGhost", "_buttonOnWay", "_buttonTwoWay", "_buttonChallenge", "_buttonLoginReward" })
			{
				ButtonModeSelection mode = Build.Child(button, gui.transform).AddComponent<ButtonModeSelection>();
				Icons(mode, mode.transform, "_selected");
				mode.GetComponentInChildren<Text>(true).text = button.Substring(7) + " selected";
				Build.Set(screen, button, mode);
			}
			Build.Set(screen, "_loginText", LanguageText("_loginText", gui.transform));
			Build.Child("ChallengesCount", gui.transform).AddComponent<UiModeSelection_NotificationsCount>();
			UiModes_blockmodes block = Build.Child("BlockModes", gui.transform).AddComponent<UiModes_blockmodes>();
			foreach (string button in new[] { "_buttonCH", "_buttonQM", "_buttonT", "_buttonOW", "_buttonTW" })
			{
				Icons(block, block.transform, button);
				block.transform.Find(button).GetComponentInChildren<Text>(true).text = button.Substring(7) + " locked";
			}
		}
	}
}
