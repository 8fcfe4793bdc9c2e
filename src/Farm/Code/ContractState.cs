/*
 * State of a contract; only cars of InProgress contracts get marked.
 */
namespace Farm.Code {
	public enum ContractState {
		InProgress,
		Completed
	}
}
