// Engine stand-in: a plain replacement of Unity's SerializeField, not the engine itself.
namespace UnityEngine {
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SerializeField : System.Attribute {
	}
}
