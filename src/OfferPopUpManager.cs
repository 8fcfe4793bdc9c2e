using UnityEngine;

/// <summary>
/// The popup of the current offers. IsShowing is false while it is inactive or not in the scene.
/// </summary>
public class OfferPopUpManager : MonoBehaviour {
	static OfferPopUpManager instance;

	public static bool IsShowing {
		get { return instance != null && instance.gameObject.activeInHierarchy; }
	}

	void Awake() {
		instance = this;
	}
}
