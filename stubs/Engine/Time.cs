// Engine stand-in: a plain replacement of Unity's Time, not the engine itself. The host's frame
// loop sets it.
namespace UnityEngine {
	public static class Time {
		public static float time { get { return (float) Host.time; } }
		public static float deltaTime { get; internal set; }
	}
}
