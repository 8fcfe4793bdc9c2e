// Engine stand-in: a plain replacement of Unity's TextAsset, not the engine itself.
namespace UnityEngine {
	public class TextAsset : Object {
		public TextAsset(string text) {
			this.text = text;
		}

		public string text { get; private set; }
	}
}
