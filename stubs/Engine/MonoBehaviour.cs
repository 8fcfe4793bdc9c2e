// Engine stand-in: a plain replacement of Unity's MonoBehaviour, not the engine itself.
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		/// <summary>Like Unity, refuses to start on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
				return null;
			}
			var coroutine = new Coroutine(this, routine);
			Host.coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null) {
				routine.done = true;
			}
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in Host.coroutines) {
				if (c.owner == this) {
					c.done = true;
				}
			}
		}
	}
}
