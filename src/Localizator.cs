using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's strings, read from Resources/Localization; a missing key is shown as itself.
/// </summary>
public static class Localizator {
	static Dictionary<string, string> strings;

	public static string Get(string key) {
		if (strings == null) {
			strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization").text);
		}
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}
}
