// Engine stand-in: a plain replacement of Unity's HeaderAttribute, not the engine itself.
namespace UnityEngine {
	public class HeaderAttribute : PropertyAttribute {
		public HeaderAttribute(string header) {
		}
	}
}
