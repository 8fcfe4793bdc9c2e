using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an error to the player; hidden until shown.
/// </summary>
public class ErrorPanel : MonoBehaviour {
	static ErrorPanel instance;

	[SerializeField] Text message;

	void Awake() {
		instance = this;
		gameObject.SetActive(false);
	}

	public static void Show(ErrorType type) {
		if (instance) {
			instance.message.text = Localizator.Get("error_" + type);
			instance.gameObject.SetActive(true);
		}
	}
}
