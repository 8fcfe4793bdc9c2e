using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar of the garage: Back returns to the garage, Go opens the map selection and BankPlus
/// the bank. Showing or hiding the back button is announced through OnShowBackButton.
/// </summary>
public class UIPanelController : MonoBehaviour {
	public static UIPanelController Instance;
	public static event Action<bool> OnShowBackButton;

	public Button Back;
	public Button Go;
	public Button BankPlus;

	[SerializeField] GameObject garage;
	[SerializeField] GameObject mapSelection;
	[SerializeField] GameObject bank;

	void Awake() {
		Instance = this;
		Back.onClick.AddListener(() => open(garage));
		Go.onClick.AddListener(() => open(mapSelection));
		BankPlus.onClick.AddListener(() => open(bank));
	}

	void open(GameObject panel) {
		garage.SetActive(panel == garage);
		mapSelection.SetActive(panel == mapSelection);
		bank.SetActive(panel == bank);
		Debug.Log("panel " + panel.name);
	}

	public void HideAllTopButtons() {
		Back.gameObject.SetActive(false);
		Go.gameObject.SetActive(false);
		BankPlus.gameObject.SetActive(false);
	}

	public void ShowBack() {
		Back.gameObject.SetActive(true);
		if (OnShowBackButton != null) {
			OnShowBackButton(true);
		}
	}

	public void HideBack() {
		Back.gameObject.SetActive(false);
		if (OnShowBackButton != null) {
			OnShowBackButton(false);
		}
	}
}
