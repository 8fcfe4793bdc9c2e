// Engine stand-in: a plain replacement of Unity's Screen, not the engine itself: a fixed screen.
namespace UnityEngine {
	public static class Screen {
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}
}
