using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to confirm a purchase; its yes button runs the purchase and raises
/// onPurchased. Hidden until shown.
/// </summary>
public class PurchasePanel : MonoBehaviour {
	public static event Action onPurchased;
	static PurchasePanel instance;

	[SerializeField] Text question;
	Action onYes;

	void Awake() {
		instance = this;
		gameObject.SetActive(false);
	}

	public static void Show(Action onYes) {
		if (instance) {
			instance.onYes = onYes;
			instance.question.text = Localizator.Get("purchase_confirm");
			instance.gameObject.SetActive(true);
		}
	}

	public void onClick_yes() {
		gameObject.SetActive(false);
		onYes();
		if (onPurchased != null) {
			onPurchased();
		}
	}
}
