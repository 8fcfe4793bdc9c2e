/// <summary>
/// Kind of a reward, Detail or Money; its SubIndex picks which one.
/// </summary>
public enum GiftType {
	Detail,
	Money
}
