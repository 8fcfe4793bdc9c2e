// Engine stand-in: a plain replacement of Unity's UI ScrollRect, not the engine itself: the
// position stays between 0 and 1.
namespace UnityEngine.UI {
	public class ScrollRect : MonoBehaviour {
		float position;

		public float horizontalNormalizedPosition {
			get { return position; }
			set { position = value < 0 ? 0 : value > 1 ? 1 : value; }
		}
	}
}
