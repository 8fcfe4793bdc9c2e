// Engine stand-in: a plain replacement of Unity's Rigidbody, not the engine itself: no physics.
namespace UnityEngine {
	public class Rigidbody : Component {
		public RigidbodyConstraints constraints { get; set; }
	}
}
