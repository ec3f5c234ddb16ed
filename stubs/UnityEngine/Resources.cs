// Stand-in for Unity's Resources: prefabs come from the builders the start registered
// (Runtime.RegisterPrefab), text assets from the Resources folder beside the build, and art that no
// file holds is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }

		public TextAsset(string text) { this.text = text; }

		public string text { get; internal set; } = "";

		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] s_extensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		public static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				GameObject prefab = Runtime.GetPrefab(path);
				if (prefab != null)
					return systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) ? prefab : prefab.GetComponent(systemTypeInstance);
				if (systemTypeInstance != typeof(Object)) return null;
			}
			string key = systemTypeInstance.Name + ":" + path;
			if (s_assets.TryGetValue(key, out Object cached)) return cached;
			Object asset = null;
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
			{
				foreach (string ext in s_extensions)
				{
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file))
					{
						asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
						break;
					}
				}
			}
			else if (!systemTypeInstance.IsAbstract && systemTypeInstance.GetConstructor(Type.EmptyTypes) != null)
			{
				// Any type with a public parameterless constructor gets a new blank instance here
				// even when no file exists at the path, unlike Unity, which returns null for an
				// asset it cannot find.
				asset = (Object)Activator.CreateInstance(systemTypeInstance);
				asset.name = Path.GetFileName(path);
			}
			if (asset != null) s_assets[key] = asset;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}

		internal static void Reset() { s_assets.Clear(); }
	}
}
