namespace Stores.JsonTypes.ShopTournament {
	/// <summary>
	/// One of the rewards a chest can hold.
	/// </summary>
	public class ChestReward : Reward {
	}
}
