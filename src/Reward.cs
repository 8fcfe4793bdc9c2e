using UnityEngine;

/// <summary>
/// A gift: money (SubIndex 0 for gold, else in-game money) or details of the car whose id is
/// SubIndex.
/// </summary>
public class Reward {
	public GiftType Type;
	public int SubIndex;
	public int Value;

	public Sprite GetDetailCarIcon() {
		Automobile car = GameData.Instance.GameDataBase.GetCarById(SubIndex);
		return car != null ? car.GetCarImage() : null;
	}
}
