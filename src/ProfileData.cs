/// <summary>
/// The player's profile, read from the saved file on first use.
/// </summary>
public class ProfileData {
	static ProfileData instance;

	public DataBase.PlayerData PlayerData;

	public static ProfileData Instance {
		get {
			if (instance == null) {
				Load();
			}
			return instance;
		}
	}

	/// <summary>
	/// Reads the profile again from Application.persistentDataPath.
	/// </summary>
	public static void Load() {
		instance = new ProfileData { PlayerData = JsonManager.Deserialize() };
	}

	public static CarData CurrentCar {
		get { return Instance.PlayerData.GetCar(Instance.PlayerData.IdCurrentCar); }
	}

	public static Automobile CurrentAuto {
		get { return GameData.Instance.GameDataBase.GetCarById(Instance.PlayerData.IdCurrentCar); }
	}
}
