// Engine stand-in: a plain replacement of Unity's UI LayoutElement, not the engine itself.
namespace UnityEngine.UI {
	public class LayoutElement : MonoBehaviour {
		public float preferredWidth { get; set; }
	}
}
