/// <summary>
/// Kinds of money; each name is also its icon's name under Resources/Icons.
/// </summary>
public enum MoneyType {
	Gold,
	InGame,
	Detail
}
