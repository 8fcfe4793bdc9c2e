/// <summary>
/// The analytics event of a car purchase or upgrade.
/// </summary>
public class Analytics_Car {
	public int carName;
	public int playerLevel;
	public string source;
	public string rentType;
	public int value;
}
