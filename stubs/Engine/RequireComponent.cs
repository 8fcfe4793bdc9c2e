// Engine stand-in: a plain replacement of Unity's RequireComponent, not the engine itself.
namespace UnityEngine {
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : System.Attribute {
		internal readonly System.Type type;

		public RequireComponent(System.Type type) {
			this.type = type;
		}
	}
}
