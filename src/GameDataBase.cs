using Stores.JsonTypes.ShopTournament;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Chests, tracks, cars and store products, with the free-chest period and the training factor.
/// </summary>
public class GameDataBase {
	public long FreeChestEachNSeconds;
	public float TrainingModeScoreFactor;
	public ChestData[] Chests;
	public Trace[] Traces;
	public List<Automobile> Cars;
	public GooglePlayProduct[] Products;

	public ChestData GetChestByType(ChestType type) {
		return Chests.FirstOrDefault(c => c.Type == type);
	}

	/// <summary>
	/// Draws count different rewards from the chest's rewards into its TakenRewards.
	/// </summary>
	public void GenerateChest(ChestData chest, int count) {
		ChestReward[] rewards = (ChestReward[]) chest.Rewards.Clone();
		Utils.reshuffle(rewards);
		chest.TakenRewards = rewards.Take(count).ToArray();
	}

	public Trace GetTraceById(int id) {
		return Traces.FirstOrDefault(t => t.Id == id);
	}

	public Automobile GetCarById(int id) {
		return Cars.FirstOrDefault(c => c.Id == id);
	}

	public GooglePlayProduct GetGooglePlayProduct(int id) {
		return Products.FirstOrDefault(p => p.Id == id);
	}
}
