using UnityEngine;

/// <summary>
/// The daily gift popup. IsShowing is false while it is inactive or not in the scene.
/// </summary>
public class DailyGiftController : MonoBehaviour {
	static DailyGiftController instance;

	public static bool IsShowing {
		get { return instance != null && instance.gameObject.activeInHierarchy; }
	}

	void Awake() {
		instance = this;
	}
}
