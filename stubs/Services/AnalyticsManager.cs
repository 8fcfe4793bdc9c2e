// Analytics stand-in: not an analytics service. An event is written to the log and kept as the
// last one sent.
using UnityEngine;

public static class AnalyticsManager {
	public static Analytics_Car LastSent { get; private set; }

	public static void Send(Analytics_Car data) {
		LastSent = data;
		Debug.Log("analytics " + Newtonsoft.Json.JsonConvert.SerializeObject(data));
	}
}
