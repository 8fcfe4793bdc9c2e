using UnityEngine;
using UnityEngine.UI;

namespace UI {
	/// <summary>
	/// The car's stats and stars, with a preview of what the chosen upgrade adds, and a status
	/// line for each style: plain, rent, owned or level, locked.
	/// </summary>
	public class StatsBar : MonoBehaviour {
		public enum TypeCarParams {
			ACCELERATION,
			MAXSPEED,
			CLUTCH
		}

		public Text[] Status;
		public Text StarsText;
		public Text TempStarsText;
		public Text AccelerationValue;
		public Text MaxSpeedValue;
		public Text ClutchValue;
		public Text TempTextAcseleration;
		public Text TempTextMaxSpeed;
		public Text TempTextClutch;
		public GameObject TempStats;
		public Slider AcselerateSlider;
		public Slider MaxSpeedSlider;
		public Slider ClutchSlider;
		public Slider TempAcselerateSlider;
		public Slider TempMaxSpeedSlider;
		public Slider TempClutchSlider;

		public void SetStatus(string text, int style) {
			Status[style].text = text;
		}

		/// <summary>
		/// A stat as the bar shows it: rounded to a whole number.
		/// </summary>
		public int ShowCarParams(TypeCarParams type, float value) {
			return Mathf.RoundToInt(value);
		}
	}
}
