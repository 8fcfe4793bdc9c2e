using UnityEngine;
using UnityEngine.UI;

namespace UI {
	/// <summary>
	/// The car's stats and stars, with a preview of what the chosen upgrade adds, and a status
	/// line.
	/// </summary>
	public class StatsBar : MonoBehaviour {
		public enum TypeCarParams {
			ACCELERATION,
			MAXSPEED,
			CLUTCH
		}

		/// <summary>
		/// Status colours by style: plain, rent, owned, locked.
		/// </summary>
		static readonly Color[] statusColors = { Color.white, new Color(1f, 0.8f, 0f), new Color(0.2f, 0.8f, 0.3f), new Color(1f, 0f, 0.2f) };

		public Text Status;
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
			Status.text = text;
			Status.color = statusColors[style];
		}

		/// <summary>
		/// A stat as the bar shows it: rounded to a whole number.
		/// </summary>
		public int ShowCarParams(TypeCarParams type, float value) {
			return Mathf.RoundToInt(value);
		}
	}
}
