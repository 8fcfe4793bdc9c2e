/*
 * Shows the time left until a UTC end moment, refreshed about once a second, by passing whole
 * total hours, minutes and seconds as arguments 0, 1 and 2 to a caller-supplied format; past the
 * end it shows zeros.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



[RequireComponent(typeof(Text))]
public class CountdownUI : MonoBehaviour {

	Text field;
	DateTime endTime;
	string formatString;
	public void initialize(long endTicks, string formatString) {
		field = GetComponent<Text>();
		this.formatString = formatString;
		this.endTime = new DateTime(endTicks,DateTimeKind.Utc);
		setText();
		gameObject.SetActive(true);
	}

	float timeOfLastUpdate;
	void Update() {
		if (Time.time-timeOfLastUpdate>=1) {
			setText();
			timeOfLastUpdate = Time.time;
		}
	}
	void setText() {
		var time = endTime-DateTime.UtcNow;
		if (time.Ticks>=0) {
			// Total hours can exceed 23: 26 h 5 min 9 s gives 26, 5, 9.
			field.text = string.Format(formatString, Mathf.FloorToInt((float)time.TotalHours),Mathf.FloorToInt((float)time.TotalMinutes%60),Mathf.FloorToInt((float)time.TotalSeconds%60));
		} else {
			field.text = string.Format(formatString, 0,0,0);
		}
	}
}
