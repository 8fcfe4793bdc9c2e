using System;
using UnityEngine;

/// <summary>
/// Ends the profile's upgrades when their time has run out, saves, and raises onCarUpgraded.
/// </summary>
public class UpgrateTimersManager : MonoBehaviour {
	public static event Action onCarUpgraded;

	void Update() {
		bool ended = false;
		foreach (CarData car in ProfileData.Instance.PlayerData.Cars.Values) {
			ended |= car.FinishUpgrades(DateTime.UtcNow.Ticks);
		}
		if (ended) {
			JsonManager.Serialize(true);
			if (onCarUpgraded != null) {
				onCarUpgraded();
			}
		}
	}
}
