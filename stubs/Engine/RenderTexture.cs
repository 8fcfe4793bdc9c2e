// Engine stand-in: a plain replacement of Unity's RenderTexture, not the engine itself: nothing is
// rendered into it.
namespace UnityEngine {
	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) {
			name = width + "x" + height;
		}
	}
}
