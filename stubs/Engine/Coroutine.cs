// Engine stand-in: a plain replacement of Unity's Coroutine, not the engine itself.
using System.Collections;

namespace UnityEngine {
	public class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		internal int waitFrame = -1;
		internal double wakeTime = -1;
		internal bool endOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>Runs to the next yield and records what that yield waits for.</summary>
		internal void Advance() {
			waitFrame = -1;
			wakeTime = -1;
			endOfFrame = false;
			if (done || !routine.MoveNext()) {
				done = true;
				return;
			}
			var seconds = routine.Current as WaitForSeconds;
			if (seconds != null) {
				wakeTime = Host.time + seconds.seconds;
			} else if (routine.Current is WaitForEndOfFrame) {
				endOfFrame = true;
			} else {
				waitFrame = Host.frame;
			}
		}

		internal bool Due {
			get { return wakeTime >= 0 ? Host.time + 1e-4 >= wakeTime : waitFrame >= 0 && Host.frame > waitFrame; }
		}
	}
}
