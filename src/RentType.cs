/// <summary>
/// How a car is held; with RENT the status shows races left.
/// </summary>
public enum RentType {
	FULL,
	RENT,
	NONE
}
