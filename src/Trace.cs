/// <summary>
/// A track: its price, laps, time allowed and levels.
/// </summary>
public class Trace {
	public int Id;
	public string Name;
	public int PriceCount;
	public MoneyType MoneyType;
	public bool IsReversed;
	public int Laps;
	public Times MaxTime;
	public TraceLevel[] Upgrades;

	/// <summary>
	/// A copy of the level's results, so that the caller may change it.
	/// </summary>
	public int[] GetResults(int level) {
		return (int[]) Upgrades[level].Results.Clone();
	}
}
