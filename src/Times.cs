/// <summary>
/// A race time in minutes, seconds and milliseconds.
/// </summary>
public class Times {
	public float minutes;
	public float seconds;
	public float mSeconds;

	public Times() {
	}

	public Times(float mSeconds, float seconds, float minutes) {
		this.mSeconds = mSeconds;
		this.seconds = seconds;
		this.minutes = minutes;
	}
}
