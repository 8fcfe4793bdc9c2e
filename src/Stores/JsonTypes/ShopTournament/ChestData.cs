using Newtonsoft.Json;

namespace Stores.JsonTypes.ShopTournament {
	/// <summary>
	/// A kind of chest: what it costs, the rewards it can hold, and the price of each card after the
	/// first. TakenRewards holds the rewards of the chest being opened.
	/// </summary>
	public class ChestData {
		public ChestType Type;
		public Price Price;
		public ChestReward[] Rewards;
		public Price[] CardsPrices;
		[JsonIgnore]
		public ChestReward[] TakenRewards = new ChestReward[0];
	}
}
