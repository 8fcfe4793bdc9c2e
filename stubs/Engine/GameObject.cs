// Engine stand-in: a plain replacement of Unity's GameObject, not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		/// <summary>A prefab loaded from Resources: never in the scene, so never woken.</summary>
		internal bool isAsset;

		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject") {
			this.name = name;
			// Every new object gets a RectTransform in this stub, while in Unity a new GameObject
			// gets a plain Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				if (destroyed || !active) {
					return false;
				}
				return transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (active == value) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) {
				Host.Activate(this, !was);
			}
		}

		public T GetComponent<T>() {
			return (T) (object) GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T[] GetComponents<T>() {
			return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		/// <summary>
		/// This stub also returns components of inactive objects, while Unity's default
		/// GetComponentInParent skips them.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) {
					return (T) (object) c;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component {
			return (T) AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(required.type) == null) {
					AddComponent(required.type);
				}
			}
			var component = (Component) Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy) {
				Host.Wake(component);
			}
			return component;
		}
	}
}
