using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player which money is short; hidden until shown.
/// </summary>
public class NotEnoughMoneyUI : MonoBehaviour {
	static NotEnoughMoneyUI instance;

	[SerializeField] Text message;

	void Awake() {
		instance = this;
		gameObject.SetActive(false);
	}

	public static void Show(MoneyType type) {
		if (instance) {
			instance.message.text = Localizator.Get("not_enough_" + type);
			instance.gameObject.SetActive(true);
		}
	}
}
