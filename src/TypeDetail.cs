/// <summary>
/// Car parts that are upgraded, each with its own level and timer.
/// </summary>
public enum TypeDetail {
	Motor,
	Suspension,
	Wheels,
	Mass,
	Turbo
}
