// Engine stand-in: a plain replacement of Unity's ExecuteInEditMode, not the engine itself. There
// is no editor here, so it changes nothing.
namespace UnityEngine {
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class ExecuteInEditMode : System.Attribute {
	}
}
