// Engine stand-in: a plain replacement of Unity's Behaviour, not the engine itself.
namespace UnityEngine {
	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				var behaviour = this as MonoBehaviour;
				if (behaviour != null && gameObject.activeInHierarchy && behaviour.awoken) {
					Host.Call(behaviour, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}
}
