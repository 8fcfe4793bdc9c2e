// Engine stand-in: a plain replacement of Unity's Application, not the engine itself. The data
// folder is the current folder unless the host points it elsewhere.
namespace UnityEngine {
	public static class Application {
		public static string persistentDataPath { get; set; } = System.IO.Directory.GetCurrentDirectory();
	}
}
