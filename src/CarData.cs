using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// A car in the profile: how it is owned, the level of each part, and the upgrades running, as
/// their end times in UTC ticks. Stats and stars add up the levels installed.
/// </summary>
public class CarData {
	public const int ReduceMinutes = 30;
	const int SkipMinutesPerGold = 10;

	public int Id;
	public RentType RentType;
	public int MaxIndexRent;
	public int CurrentIndexRent;
	public int IndexLevelMotor;
	public int IndexLevelSuspension;
	public int IndexLevelWheels;
	public int IndexLevelMass;
	public int IndexLevelTurbo;
	public Dictionary<TypeDetail, long> UpgradeEnds = new Dictionary<TypeDetail, long>();

	[JsonIgnore]
	public bool _StarsDirty = true;
	float stars;

	[JsonIgnore]
	public int CarId {
		get { return Id; }
	}

	Automobile auto {
		get { return GameData.Instance.GameDataBase.GetCarById(Id); }
	}

	ref int level(TypeDetail type) {
		switch (type) {
		case TypeDetail.Motor:
			return ref IndexLevelMotor;
		case TypeDetail.Suspension:
			return ref IndexLevelSuspension;
		case TypeDetail.Wheels:
			return ref IndexLevelWheels;
		case TypeDetail.Mass:
			return ref IndexLevelMass;
		default:
			return ref IndexLevelTurbo;
		}
	}

	/// <summary>
	/// The levels below each part's own level are installed.
	/// </summary>
	IEnumerable<UpgradeDetail> installed() {
		return Enum.GetValues(typeof(TypeDetail)).Cast<TypeDetail>().SelectMany(t => auto.GetDetails(t).Take(level(t)));
	}

	[JsonIgnore]
	public float Stars {
		get {
			if (_StarsDirty) {
				stars = installed().Sum(d => d.Stars);
				_StarsDirty = false;
			}
			return stars;
		}
	}

	[JsonIgnore]
	public float Acceleration {
		get { return auto.Acceleration + installed().Sum(d => d.Accelerate); }
	}

	[JsonIgnore]
	public float MaxSpeed {
		get { return auto.MaxSpeed + installed().Sum(d => d.MaxSpeed); }
	}

	[JsonIgnore]
	public float Clutch {
		get { return auto.Clutch + installed().Sum(d => d.Suspension); }
	}

	public int GetDetailLevel(TypeDetail type) {
		return level(type);
	}

	/// <summary>
	/// The part's current level, which tells the next upgrade's price, time and gains.
	/// </summary>
	public UpgradeDetail GetDeatilByType(TypeDetail type) {
		List<UpgradeDetail> levels = auto.GetDetails(type);
		return levels[Math.Min(level(type), levels.Count - 1)];
	}

	/// <summary>
	/// Starts the part's upgrade; it ends after the level's SecondsBeforeUpgrade.
	/// </summary>
	public void AddUpgrade(TypeDetail type) {
		UpgradeEnds[type] = DateTime.UtcNow.Ticks + GetDeatilByType(type).SecondsBeforeUpgrade * TimeSpan.TicksPerSecond;
	}

	public bool UpgradeIsRunning(TypeDetail type) {
		return UpgradeEnds.ContainsKey(type);
	}

	public long GetUpgradeEndTicks(TypeDetail type) {
		long ticks;
		return UpgradeEnds.TryGetValue(type, out ticks) ? ticks : 0;
	}

	/// <summary>
	/// One gold for each ten minutes, or part of them, left.
	/// </summary>
	public int GetUpgradeSkipPrice(TypeDetail type) {
		long left = Math.Max(0, GetUpgradeEndTicks(type) - DateTime.UtcNow.Ticks);
		return (int) Math.Ceiling(left / (double) (SkipMinutesPerGold * TimeSpan.TicksPerMinute));
	}

	/// <summary>
	/// Spends the skip price in gold and lets the upgrade end now.
	/// </summary>
	public void SkipUpgradeTimer(TypeDetail type) {
		if (!UpgradeIsRunning(type)) {
			return;
		}
		if (ProfileData.Instance.PlayerData.SpendMoney(new Price(GetUpgradeSkipPrice(type), MoneyType.Gold), MoneySource.Upgrade)) {
			UpgradeEnds[type] = DateTime.UtcNow.Ticks;
		} else {
			NotEnoughMoneyUI.Show(MoneyType.Gold);
		}
	}

	public void ReduceUpgradeTimer(TypeDetail type) {
		if (UpgradeIsRunning(type)) {
			UpgradeEnds[type] -= ReduceMinutes * TimeSpan.TicksPerMinute;
		}
	}

	/// <summary>
	/// Ends the upgrades whose time has run out, each raising its part one level. True when any
	/// ended.
	/// </summary>
	public bool FinishUpgrades(long nowTicks) {
		List<TypeDetail> due = UpgradeEnds.Where(u => u.Value <= nowTicks).Select(u => u.Key).ToList();
		foreach (TypeDetail type in due) {
			level(type)++;
			UpgradeEnds.Remove(type);
		}
		_StarsDirty |= due.Count > 0;
		return due.Count > 0;
	}
}
