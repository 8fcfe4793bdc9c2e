// Engine stand-in: a plain replacement of Unity's Canvas, not the engine itself. Nothing is laid
// out, so there is nothing to update.
namespace UnityEngine {
	public class Canvas : Behaviour {
		public static void ForceUpdateCanvases() {
		}
	}
}
