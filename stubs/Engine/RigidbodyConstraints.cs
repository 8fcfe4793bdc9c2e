// Engine stand-in: a plain replacement of Unity's RigidbodyConstraints, not the engine itself.
namespace UnityEngine {
	[System.Flags]
	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionX = 2,
		FreezePositionZ = 8,
		FreezeRotationY = 32
	}
}
