using UnityEngine;
using UnityEngine.UI;

namespace Farm.Code {
	/// <summary>
	/// The farm screen. On start it asks for the contracts, shows the loading overlay and arms the
	/// no-internet timeout; the answer comes through ContractManager.GlobalData.
	/// </summary>
	public class FarmController : MonoBehaviour {
		public static FarmController Instance;

		public CarSelector CarSelector;
		[SerializeField] Text contractsField;

		void Awake() {
			Instance = this;
		}

		void Start() {
			if (ContractManager.Instance != null) {
				ContractManager.NoInternetNeeded = true;
				LoadingOverlay.Show();
				ContractManager.Instance.StartCoroutine(ContractManager.Instance.waitForInternetTimeout());
			}
		}

		public void Initialize(ContractsGlobalData data) {
			int count = data.UserData.Contracts != null ? data.UserData.Contracts.Count : 0;
			contractsField.text = string.Format(Localizator.Get("farm_contracts"), count);
		}
	}
}
