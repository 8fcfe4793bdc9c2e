/// <summary>
/// The rules of the race in play: the game type, laps, time allowed and whether the clock runs.
/// </summary>
public class Regulation {
	public static readonly Regulation Instance = new Regulation();

	public TypeGame TypeGame;
	public int Laps;
	public Times MaxTime;
	public bool IsTimeStart;
	public UITimeCounter UITimer { get; private set; }

	public TypeGame GetTypeGame() {
		return TypeGame;
	}

	public void SetUITimer(UITimeCounter timer) {
		UITimer = timer;
	}

	public void UpdateLaps() {
		Laps = GameData.Instance.GameDataBase.GetTraceById(Singleton<GameManager>.Instance.CurrentTraceId).Laps;
	}

	/// <summary>
	/// Stops the clock and sets it back to zero.
	/// </summary>
	public void Initialize() {
		IsTimeStart = false;
		CCounter.Restart();
	}
}
