// Engine stand-in: a plain replacement of Unity's UI RawImage, not the engine itself.
namespace UnityEngine.UI {
	public class RawImage : MonoBehaviour {
		public Texture texture { get; set; }
	}
}
