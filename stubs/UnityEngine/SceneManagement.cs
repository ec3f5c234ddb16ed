// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): a load destroys what is not kept and
// runs the builder that the start registered under the scene's name (Runtime.RegisterScene).
using System;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		internal static string activeScene;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Runtime.QueueSceneLoad(sceneName, op);
			return op;
		}

		internal static void RaiseLoaded() { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
	}
}
