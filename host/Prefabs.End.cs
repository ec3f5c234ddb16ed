// The screens at the end of a run: the revive offer with its localised labels and its filled timer,
// the game-over screens' localised button labels inside their buttons, and the store offer's pack icons.
using System;
using Language.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Prefabs
	{
		static StringLanguageSettings Localised(string name, Transform parent, string id = null)
		{
			GameObject go = Build.Child(name, parent);
			go.AddComponent<Text>();
			StringLanguageSettings text = go.AddComponent<StringLanguageSettings>();
			if (id != null) Build.Set(text, "_idString", id);
			return text;
		}

		static void ReviveParts(GameObject gui)
		{
			UiRevive revive = gui.GetComponent<UiRevive>();
			Build.Set(revive, "_reviveCost", Localised("_reviveCost", gui.transform));
			Build.Set(revive, "_reviveBonus", Localised("_reviveBonus", gui.transform, "txtReviveBonus"));
			Build.Set(revive, "_revivePackQuantity", Localised("_revivePackQuantity", gui.transform));
			Image timer = Build.Child("_imageTimer", gui.transform).AddComponent<Image>();
			timer.type = Image.Type.Filled;
			Build.Set(revive, "_imageTimer", timer);
		}

		static void GameOverParts(GameObject gui)
		{
			UnityEngine.UI.Extensions.UiGameOver gameOver = gui.GetComponent<UnityEngine.UI.Extensions.UiGameOver>();
			GameObject reward = Build.Child("_btnDoubleReward", gui.transform);
			GameObject multiplier = Build.Child("_btnMultiplicadorCoins", gui.transform);
			Build.Set(gameOver, "_btnDoubleReward", reward);
			Build.Set(gameOver, "_btnMultiplicadorCoins", multiplier);
			Build.Set(gameOver, "_textBtnReward", Localised("_textBtnReward", reward.transform));
			Build.Set(gameOver, "_textBtnMultiplicadorCoins", Localised("_textBtnMultiplicadorCoins", multiplier.transform));
		}

		/// <summary>The starter pack's labels, and an icon for each pack, named as the pack.</summary>
		static void PushIapParts(GameObject gui)
		{
			UiPushIap offer = gui.GetComponent<UiPushIap>();
			Build.Set(offer, "_bodyStarterpack", Build.Child("_bodyStarterpack", gui.transform).AddComponent<StarterPackLabels_like>().gameObject);
			Build.Set(offer, "_PackIcons", Array.ConvertAll((eStoreId[])Enum.GetValues(typeof(eStoreId)), pack => Build.Child(pack.ToString(), gui.transform)));
		}
	}
}
