// The prefabs the game loads by name from Resources: the GUI screens ("Ui/<name>") with the component
// each carries, the music player, and what PrefabsList's inspector fields point at.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class Prefabs
	{
		/// <summary>Each GUI screen's name and the component it carries (null: a blank screen).</summary>
		public static readonly Dictionary<string, Type> Screens = new Dictionary<string, Type>
		{
			{ "UiPlay", typeof(UnityEngine.UI.Extensions.UiPlay) },
		};

		public static void Register()
		{
			foreach (KeyValuePair<string, Type> screen in Screens)
			{
				string name = screen.Key;
				Type component = screen.Value;
				Runtime.RegisterPrefab("Ui/" + name, () => Screen(name, component));
			}
			Runtime.RegisterPrefab("MusicSource", MusicSource);
		}

		static GameObject Screen(string name, Type component)
		{
			GameObject gui = Build.Asset(name);
			gui.AddComponent<Animator>();
			if (component != null) gui.AddComponent(component);
			return gui;
		}

		static GameObject MusicSource()
		{
			GameObject go = Build.Asset("MusicSource");
			Build.Set(go.AddComponent<SoundManager>(), "_music", go.AddComponent<AudioSource>());
			return go;
		}

		/// <summary>What PrefabsList's inspector fields point at.</summary>
		public static void Wire(PrefabsList prefabs)
		{
		}
	}
}
