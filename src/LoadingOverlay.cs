using UnityEngine;

/// <summary>
/// Covers the screen while the game waits; hidden until shown.
/// </summary>
public class LoadingOverlay : MonoBehaviour {
	static LoadingOverlay instance;

	void Awake() {
		instance = this;
		gameObject.SetActive(false);
	}

	public static void Show() {
		if (instance) {
			instance.gameObject.SetActive(true);
		}
	}

	public static void Hide() {
		if (instance) {
			instance.gameObject.SetActive(false);
		}
	}
}
