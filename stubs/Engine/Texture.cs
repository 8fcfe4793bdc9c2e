// Engine stand-in: a plain replacement of Unity's Texture, not the engine itself.
namespace UnityEngine {
	public class Texture : Object {
	}
}
