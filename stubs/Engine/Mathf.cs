// Engine stand-in: a plain replacement of Unity's Mathf, not the engine itself.
using System;

namespace UnityEngine {
	public static class Mathf {
		public static int Clamp(int value, int min, int max) {
			return value < min ? min : value > max ? max : value;
		}

		public static int FloorToInt(float f) {
			return (int) Math.Floor(f);
		}

		public static int RoundToInt(float f) {
			return (int) Math.Round(f, MidpointRounding.ToEven);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Lerp(float a, float b, float t) {
			t = t < 0 ? 0 : t > 1 ? 1 : t;
			return a + (b - a) * t;
		}
	}
}
