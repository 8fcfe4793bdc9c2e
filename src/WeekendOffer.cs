using System;

/// <summary>
/// The offer of a week, as the offers server sends it.
/// </summary>
public class WeekendOffer {
	public Reward[] rewards;
	public int weekId;
	public DateTime endTime;

	public TimeSpan GetRemainingTime() {
		return endTime.ToUniversalTime() - DateTime.UtcNow;
	}
}
