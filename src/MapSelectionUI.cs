using DataBase;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The map selection: a bought track is chosen and its scene loaded, a locked one is bought. The
/// panel itself is the one UIPanelController's Go opens.
/// </summary>
public static class MapSelectionUI {
	/// <summary>
	/// True once the selection was opened for the tournament.
	/// </summary>
	public static bool IsTournament { get; private set; }

	public static void ChooseMap(int traceId, TraceContainerUI card) {
		PlayerData data = ProfileData.Instance.PlayerData;
		if (data.purchasedTraces.Contains(traceId)) {
			Singleton<GameManager>.Instance.CurrentTraceId = traceId;
			SceneManager.LoadScene(card.TraceSceneName);
			return;
		}
		Trace trace = GameData.Instance.GameDataBase.GetTraceById(traceId);
		var price = new Price(trace.PriceCount, trace.MoneyType);
		if (!data.SpendMoney(price, MoneySource.Unknown)) {
			NotEnoughMoneyUI.Show(price.MoneyType);
			return;
		}
		data.purchasedTraces.Add(traceId);
		JsonManager.Serialize(true);
		card.Activate();
	}

	public static void ChooseTournament() {
		IsTournament = true;
		if (UIPanelController.Instance) {
			UIPanelController.Instance.Go.onClick.Invoke();
		}
	}
}
