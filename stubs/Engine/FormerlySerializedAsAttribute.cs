// Engine stand-in: a plain replacement of Unity's FormerlySerializedAsAttribute, not the engine
// itself.
namespace UnityEngine.Serialization {
	[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : System.Attribute {
		public FormerlySerializedAsAttribute(string oldName) {
		}
	}
}
