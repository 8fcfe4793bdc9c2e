/// <summary>
/// Where a spending comes from, passed along with each purchase.
/// </summary>
public enum MoneySource {
	Unknown,
	Upgrade
}
