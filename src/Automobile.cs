using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A car of the game data: its base stats and the levels of its five parts.
/// </summary>
public class Automobile {
	public int Id;
	public int IsTournament;
	public int LevelLock;
	public float Acceleration;
	public float MaxSpeed;
	public float Clutch;
	public List<UpgradeDetail> Motor;
	public List<UpgradeDetail> Suspension;
	public List<UpgradeDetail> Wheels;
	public List<UpgradeDetail> Mass;
	public List<UpgradeDetail> Turbo;

	public List<UpgradeDetail> GetDetails(TypeDetail type) {
		switch (type) {
		case TypeDetail.Motor:
			return Motor;
		case TypeDetail.Suspension:
			return Suspension;
		case TypeDetail.Wheels:
			return Wheels;
		case TypeDetail.Mass:
			return Mass;
		default:
			return Turbo;
		}
	}

	public Sprite GetCarImage() {
		return Resources.Load<Sprite>("Cars/Car_" + Id);
	}
}
