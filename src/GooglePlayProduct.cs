/// <summary>
/// A store product with its price as the store shows it.
/// </summary>
public class GooglePlayProduct {
	public int Id;
	public string Price;
}
