// Engine stand-in: a plain replacement of Unity's WaitForEndOfFrame, not the engine itself.
namespace UnityEngine {
	public class WaitForEndOfFrame {
	}
}
