// Engine stand-in: a plain replacement of Unity's UI Image, not the engine itself.
namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
