using System.Collections.Generic;

namespace Farm.Code {
	/// <summary>
	/// The player's part of the farm server's answer.
	/// </summary>
	public class ContractsUserData {
		public List<Contract> Contracts;
	}
}
