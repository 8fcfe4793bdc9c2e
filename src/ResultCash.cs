/// <summary>
/// Indexes into a track level's results.
/// </summary>
public enum ResultCash {
	Gold
}
