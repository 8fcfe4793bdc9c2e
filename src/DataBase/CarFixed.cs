namespace DataBase {
	/// <summary>
	/// A car of the profile as the farm sees it: whether a contract in progress holds it.
	/// </summary>
	public class CarFixed {
		public int carId;
		public bool IsContract;
	}
}
