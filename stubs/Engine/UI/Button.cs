// Engine stand-in: a plain replacement of Unity's UI Button, not the engine itself: the host
// presses it by invoking onClick.
using System;

namespace UnityEngine.UI {
	public class Button : Selectable {
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			Action listeners;

			public void AddListener(Action call) {
				listeners += call;
			}

			public void Invoke() {
				if (listeners != null) {
					listeners();
				}
			}
		}
	}
}
