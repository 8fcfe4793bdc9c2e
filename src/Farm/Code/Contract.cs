namespace Farm.Code {
	/// <summary>
	/// A farm contract and the cars it holds.
	/// </summary>
	public class Contract {
		public int[] _carsIds;
		public ContractState _state;
	}
}
