namespace Core.Interface {
	/// <summary>
	/// A screen where something is bought.
	/// </summary>
	public interface IPurchaseble {
	}
}
