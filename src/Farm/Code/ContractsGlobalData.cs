namespace Farm.Code {
	/// <summary>
	/// The farm server's answer.
	/// </summary>
	public class ContractsGlobalData {
		public ContractsUserData UserData = new ContractsUserData();
	}
}
