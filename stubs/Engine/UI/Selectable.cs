// Engine stand-in: a plain replacement of Unity's UI Selectable, not the engine itself.
namespace UnityEngine.UI {
	public class Selectable : MonoBehaviour {
		public bool interactable { get; set; } = true;
	}
}
