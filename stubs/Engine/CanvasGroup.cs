// Engine stand-in: a plain replacement of Unity's CanvasGroup, not the engine itself.
namespace UnityEngine {
	public class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1f;
	}
}
