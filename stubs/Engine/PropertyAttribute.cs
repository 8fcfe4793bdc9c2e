// Engine stand-in: a plain replacement of Unity's PropertyAttribute, not the engine itself.
namespace UnityEngine {
	[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PropertyAttribute : System.Attribute {
	}
}
