// Engine stand-in: a plain replacement of Unity's Sprite, not the engine itself: a blank
// placeholder that has only its name.
namespace UnityEngine {
	public class Sprite : Object {
	}
}
