// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): a load destroys what is not kept and
// runs the builder that the start registered under the scene's name (Runtime.RegisterScene).
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static string activeScene;

		public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Runtime.QueueSceneLoad(sceneName, op);
			return op;
		}
	}
}
