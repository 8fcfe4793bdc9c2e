/// <summary>
/// One level of a car part: the price and time of the upgrade from it, and what that upgrade
/// adds.
/// </summary>
public class UpgradeDetail : Price {
	public float Stars;
	public float Accelerate;
	public float MaxSpeed;
	public float Suspension;
	public int SecondsBeforeUpgrade;

	/// <summary>
	/// Gold is spent at once; other money asks first.
	/// </summary>
	public bool IsConfirmPopupRequired() {
		return MoneyType != MoneyType.Gold;
	}
}
