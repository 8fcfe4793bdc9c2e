/// <summary>
/// One level of a track: the price of reaching it and its results, indexed by ResultCash.
/// </summary>
public class TraceLevel {
	public Price Price;
	public int[] Results;
}
