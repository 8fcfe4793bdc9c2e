using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's fixed data, read from Resources/GameData on first use.
/// </summary>
public class GameData {
	static GameData instance;

	public GameDataBase GameDataBase;

	public static GameData Instance {
		get {
			if (instance == null) {
				instance = new GameData {
					GameDataBase = JsonConvert.DeserializeObject<GameDataBase>(Resources.Load<TextAsset>("GameData").text, JsonManager.Settings)
				};
			}
			return instance;
		}
	}
}
