// Engine stand-in: a plain replacement of Unity's UI Slider, not the engine itself.
namespace UnityEngine.UI {
	public class Slider : Selectable {
		public float value { get; set; }

		protected virtual void Awake() {
		}
	}
}
