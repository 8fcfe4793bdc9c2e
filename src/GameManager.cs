/// <summary>
/// The state of the game in play: the current car and track, and the tutorial.
/// </summary>
public class GameManager {
	public int CurrentTraceId = 1;

	public CarData CurrentCar {
		get { return ProfileData.CurrentCar; }
	}

	public bool IsActiveTutorial {
		get { return QuestSystem.QuestManager.Instance.IsActiveTutorial; }
	}

	/// <summary>
	/// Whether the profile can pay the price; when it can't, the shortage is shown if asked.
	/// </summary>
	public bool CheckMoney(Price price, bool showNotEnough) {
		bool enough = ProfileData.Instance.PlayerData.CheckMoney(price.PriceCount, price.MoneyType);
		if (!enough && showNotEnough) {
			NotEnoughMoneyUI.Show(price.MoneyType);
		}
		return enough;
	}
}
