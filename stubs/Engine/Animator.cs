// Engine stand-in: a plain replacement of Unity's Animator, not the engine itself: it plays
// nothing and keeps the last trigger set.
namespace UnityEngine {
	public class Animator : Behaviour {
		public string LastTrigger { get; private set; }

		public void SetTrigger(string name) {
			LastTrigger = name;
		}
	}
}
