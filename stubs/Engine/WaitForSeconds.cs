// Engine stand-in: a plain replacement of Unity's WaitForSeconds, not the engine itself.
namespace UnityEngine {
	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
