using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

/// <summary>
/// Reads and writes the game's JSON: the profile in Application.persistentDataPath, and the
/// settings the game data is read with.
/// </summary>
public static class JsonManager {
	public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
		ObjectCreationHandling = ObjectCreationHandling.Replace,
		Converters = { new StringEnumConverter() }
	};

	public static string ProfilePath {
		get { return Path.Combine(Application.persistentDataPath, "profile.json"); }
	}

	/// <summary>
	/// Saves the profile. The profile is always written at once, so the flag changes nothing here.
	/// </summary>
	public static void Serialize(bool immediately) {
		File.WriteAllText(ProfilePath, JsonConvert.SerializeObject(ProfileData.Instance.PlayerData, Formatting.Indented, Settings));
	}

	/// <summary>
	/// The saved profile, or a new one when there is none.
	/// </summary>
	public static DataBase.PlayerData Deserialize() {
		if (!File.Exists(ProfilePath)) {
			return new DataBase.PlayerData();
		}
		return JsonConvert.DeserializeObject<DataBase.PlayerData>(File.ReadAllText(ProfilePath), Settings);
	}
}
