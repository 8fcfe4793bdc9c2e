/*
 * Race clock that counts only while Regulation.Instance.IsTimeStart holds and raises a static
 * event for each time part that changes; all its state is static and shared.
 */
using System;
using UnityEngine;

/// <summary>
/// The race clock: counts while Regulation.IsTimeStart and tells each change of its minutes,
/// seconds and milliseconds.
/// </summary>
public class CCounter : MonoBehaviour {
	public static event Action<int> onChangedMinutes;
	public static event Action<int> onChangedSeconds;
	public static event Action<int> onChangedMSeconds;

	static float elapsed;
	/// <summary>
	/// -1 is no real value, so the first counted frame raises all three events.
	/// </summary>
	static int minutes = -1;
	static int seconds = -1;
	static int mSeconds = -1;

	public static void Restart() {
		elapsed = 0;
		minutes = seconds = mSeconds = -1;
	}

	void Update() {
		if (!Regulation.Instance.IsTimeStart) {
			return;
		}
		elapsed += Time.deltaTime;
		// For example, 61.2 s gives 61200 ms: minute 1, second 1, millisecond 200.
		int ms = (int) Math.Round(elapsed * 1000);
		raise(ref minutes, ms / 60000, onChangedMinutes);
		raise(ref seconds, ms / 1000 % 60, onChangedSeconds);
		raise(ref mSeconds, ms % 1000, onChangedMSeconds);
	}

	static void raise(ref int last, int value, Action<int> changed) {
		if (last != value) {
			last = value;
			if (changed != null) {
				changed(value);
			}
		}
	}
}
