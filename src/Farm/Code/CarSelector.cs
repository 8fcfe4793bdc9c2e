using System;

namespace Farm.Code {
	/// <summary>
	/// The farm's car selector, with the refresh each of its actions waits for.
	/// </summary>
	[Serializable]
	public class CarSelector {
		public bool IsSwitch;
		public bool IsSkip;
		public bool IsStart;

		public void SwitchUpdate() {
			IsSwitch = false;
		}

		public void SkipUpdate() {
			IsSkip = false;
		}

		public void StartUpdate() {
			IsStart = false;
		}
	}
}
