using UnityEngine;

/// <summary>
/// The popup that shows a reward received. IsShowing is false while it is inactive or not in the scene.
/// </summary>
public class RewardPanel : MonoBehaviour {
	static RewardPanel instance;

	public static bool IsShowing {
		get { return instance != null && instance.gameObject.activeInHierarchy; }
	}

	void Awake() {
		instance = this;
	}
}
