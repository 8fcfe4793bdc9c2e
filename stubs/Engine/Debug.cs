// Engine stand-in: a plain replacement of Unity's Debug, not the engine itself. The log goes to
// standard error, so that standard output keeps what the screen shows.
namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) {
			System.Console.Error.WriteLine(message);
		}

		public static void LogError(object message) {
			System.Console.Error.WriteLine("Error: " + message);
		}
	}
}
