// Engine stand-in: a plain replacement of Unity's UI Text, not the engine itself: it keeps its
// text and colour and draws nothing.
namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text { get; set; } = string.Empty;
		public Color color { get; set; } = Color.white;
	}
}
