using Stores.JsonTypes.ShopTournament;
using System.Collections.Generic;

namespace DataBase {
	/// <summary>
	/// What the profile holds: money, chests, cars with their upgrades, tracks and offers. A new
	/// profile starts with the first car and the first track.
	/// </summary>
	public class PlayerData {
		public int Gold = 50;
		public int InGameMoney = 2000;
		public int PlayerLevel = 1;
		public int IdCurrentCar = 1;
		/// <summary>Details owned, by car id.</summary>
		public Dictionary<int, int> Details = new Dictionary<int, int>();
		public Dictionary<ChestType, int> Chests = new Dictionary<ChestType, int>();
		/// <summary>Server time in ms when the last free chest was taken.</summary>
		public long prevFreeCaseTime;
		public Dictionary<int, CarData> Cars = new Dictionary<int, CarData> { { 1, new CarData { Id = 1, RentType = RentType.FULL } } };
		public List<int> purchasedTraces = new List<int> { 1 };
		public Dictionary<int, int> TrackLevels = new Dictionary<int, int>();
		/// <summary>Best place on each track at its current level, 0 for first place.</summary>
		public Dictionary<int, int> TrackBestResults = new Dictionary<int, int>();
		public Dictionary<int, CarFixed> CarsFixed = new Dictionary<int, CarFixed> { { 1, new CarFixed { carId = 1 } } };
		public List<int> PurchasedWeekendOffers = new List<int>();

		public bool CheckMoney(int count, MoneyType type) {
			switch (type) {
			case MoneyType.Gold:
				return Gold >= count;
			case MoneyType.InGame:
				return InGameMoney >= count;
			default:
				return GetDetailByCar(IdCurrentCar) >= count;
			}
		}

		/// <summary>
		/// Takes the price from the profile; false, with nothing taken, when there is not enough.
		/// Details are those of the current car.
		/// </summary>
		public bool SpendMoney(Price price, MoneySource source) {
			if (!CheckMoney(price.PriceCount, price.MoneyType)) {
				return false;
			}
			switch (price.MoneyType) {
			case MoneyType.Gold:
				Gold -= price.PriceCount;
				break;
			case MoneyType.InGame:
				InGameMoney -= price.PriceCount;
				break;
			default:
				Details[IdCurrentCar] = GetDetailByCar(IdCurrentCar) - price.PriceCount;
				break;
			}
			return true;
		}

		static int valueOf<T>(Dictionary<T, int> values, T key, int otherwise = 0) {
			int value;
			return values.TryGetValue(key, out value) ? value : otherwise;
		}

		public int GetDetailByCar(int carId) {
			return valueOf(Details, carId);
		}

		public int GetChestsNumber(ChestType type) {
			return valueOf(Chests, type);
		}

		public void AddChests(ChestType type, int count) {
			Chests[type] = GetChestsNumber(type) + count;
		}

		/// <summary>
		/// The car's upgrades in the profile; a car the player doesn't have gets an entry with no
		/// rent.
		/// </summary>
		public CarData GetCar(int carId) {
			CarData car;
			if (!Cars.TryGetValue(carId, out car)) {
				car = new CarData { Id = carId, RentType = RentType.NONE };
				Cars[carId] = car;
			}
			return car;
		}

		public int getTrackLevel(int traceId) {
			return valueOf(TrackLevels, traceId);
		}

		/// <summary>
		/// -1 while the track has no result at its level.
		/// </summary>
		public int getTrackBestResult(int traceId) {
			return valueOf(TrackBestResults, traceId, -1);
		}

		public bool isTrackUpgradable(int traceId) {
			return getTrackLevel(traceId) + 1 < GameData.Instance.GameDataBase.GetTraceById(traceId).Upgrades.Length;
		}

		/// <summary>
		/// A track's next level opens once first place has been taken at its current level.
		/// </summary>
		public bool isTrackUpgradeOpened(int traceId) {
			return getTrackBestResult(traceId) == 0;
		}

		public Price getTrackUpgradePrice(int traceId) {
			TraceLevel[] levels = GameData.Instance.GameDataBase.GetTraceById(traceId).Upgrades;
			return levels[System.Math.Min(getTrackLevel(traceId) + 1, levels.Length - 1)].Price;
		}

		/// <summary>
		/// Spends the price of the next level and raises the track to it, where first place has to
		/// be taken again. False when the price can't be paid.
		/// </summary>
		public bool upgradeTrack(int traceId) {
			if (!isTrackUpgradable(traceId) || !SpendMoney(getTrackUpgradePrice(traceId), MoneySource.Upgrade)) {
				return false;
			}
			TrackLevels[traceId] = getTrackLevel(traceId) + 1;
			TrackBestResults.Remove(traceId);
			JsonManager.Serialize(true);
			return true;
		}

		public bool WeekendOfferPurchased(int weekId) {
			return PurchasedWeekendOffers.Contains(weekId);
		}
	}
}
