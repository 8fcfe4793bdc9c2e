// Engine stand-in: a plain replacement of Unity's Random, not the engine itself.
namespace UnityEngine {
	public static class Random {
		static readonly System.Random generator = new System.Random();

		/// <summary>The maximum is exclusive, as in Unity's int overload.</summary>
		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}
	}
}
