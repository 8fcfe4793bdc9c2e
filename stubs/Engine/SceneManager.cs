// Engine stand-in: a plain replacement of Unity's SceneManager, not the engine itself. No scene is
// loaded: the name of the one asked for is kept and logged.
namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static string LoadedSceneName { get; private set; }

		public static void LoadScene(string sceneName) {
			LoadedSceneName = sceneName;
			Debug.Log("LoadScene " + sceneName);
		}
	}
}
