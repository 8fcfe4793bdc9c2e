// Engine stand-in: the part of the Unity stand-in that the host (the example, and tests) drives.
// It steps the frame loop with simulated time, calls the scripts' messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy) and runs their coroutines, clones objects for
// Instantiate, and fills a component's serialized fields as a saved scene would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static double time;
		internal static int frame;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The objects at the top of the scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Roots {
			get { return objects.Where(o => o && o.transform.parent == null && !o.isAsset).ToList(); }
		}

		/// <summary>One frame: Start where due, Update, coroutines, LateUpdate, end-of-frame coroutines.</summary>
		public static void Step(float deltaTime) {
			frame++;
			time += deltaTime;
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours) {
				if (!b.started && Live(b)) {
					b.started = true;
					var routine = Call(b, "Start") as IEnumerator;
					if (routine != null) {
						b.StartCoroutine(routine);
					}
				}
			}
			Message(behaviours, "Update");
			RunCoroutines(false);
			Message(behaviours, "LateUpdate");
			RunCoroutines(true);
			coroutines.RemoveAll(c => c.done);
		}

		public static void Run(float seconds, float deltaTime = 0.1f) {
			for (int i = Math.Max(1, (int) Math.Round(seconds / deltaTime)); i > 0; i--) {
				Step(deltaTime);
			}
		}

		/// <summary>Destroys the whole scene, so that a test starts on an empty one at time 0.</summary>
		public static void Reset() {
			foreach (GameObject root in Roots) {
				Destroy(root);
			}
			objects.Clear();
			coroutines.Clear();
			Resources.Clear();
			time = 0;
			frame = 0;
		}

		/// <summary>The first object in the scene, active or not, that has this name.</summary>
		public static GameObject Named(string name) {
			return objects.FirstOrDefault(o => o && !o.isAsset && o.name == name && !IsAssetChild(o));
		}

		/// <summary>Sets a field, private or not, as the editor would.</summary>
		public static void Set(object target, string field, object value) {
			Field(target, field).SetValue(target, value);
		}

		/// <summary>Reads a field, private or not, as the editor shows it.</summary>
		public static T Get<T>(object target, string field) {
			return (T) Field(target, field).GetValue(target);
		}

		static FieldInfo Field(object target, string field) {
			FieldInfo f = Fields(target.GetType()).FirstOrDefault(i => i.Name == field);
			if (f == null) {
				throw new ArgumentException(field);
			}
			return f;
		}

		static bool IsAssetChild(GameObject o) {
			Transform t = o.transform;
			while (t.parent != null) {
				t = t.parent;
			}
			return t.gameObject.isAsset;
		}

		static bool Live(MonoBehaviour b) {
			return b && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Message(List<MonoBehaviour> behaviours, string message) {
			foreach (MonoBehaviour b in behaviours) {
				if (b.started && Live(b)) {
					Call(b, message);
				}
			}
		}

		static void RunCoroutines(bool endOfFrame) {
			foreach (Coroutine c in coroutines.ToList()) {
				if (!c.done && !c.owner) {
					c.done = true;
				}
				if (!c.done && (endOfFrame ? c.endOfFrame : c.Due)) {
					c.Advance();
				}
			}
		}

		static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject root in Roots) {
				foreach (GameObject o in Tree(root, true)) {
					list.AddRange(o.components.OfType<MonoBehaviour>().Where(b => b.awoken));
				}
			}
			return list;
		}

		/// <summary>The object and those below it, parents first; activeOnly leaves out inactive ones.</summary>
		static IEnumerable<GameObject> Tree(GameObject o, bool activeOnly) {
			if (activeOnly && !o.active) {
				yield break;
			}
			yield return o;
			foreach (Transform child in o.transform.children.ToList()) {
				foreach (GameObject g in Tree(child.gameObject, activeOnly)) {
					yield return g;
				}
			}
		}

		internal static object Call(MonoBehaviour b, string message) {
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethod(message, Members, null, Type.EmptyTypes, null);
				if (m != null) {
					try {
						return m.Invoke(b, null);
					} catch (TargetInvocationException e) {
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
			}
			return null;
		}

		internal static void Wake(Component c) {
			var b = c as MonoBehaviour;
			if (b == null || b.awoken) {
				return;
			}
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy) {
				Call(b, "OnEnable");
			}
		}

		/// <summary>Sends Awake and OnEnable, or OnDisable, down a tree whose state has just changed.</summary>
		internal static void Activate(GameObject go, bool on) {
			// The object itself, which may have just been made inactive, and the active ones below it.
			foreach (GameObject o in new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject, true))).ToList()) {
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) {
					if (on && o.activeInHierarchy) {
						if (!b.awoken) {
							Wake(b);
						} else if (b.enabled) {
							Call(b, "OnEnable");
						}
					} else if (!on && b.awoken) {
						if (b.enabled) {
							Call(b, "OnDisable");
						}
						b.StopAllCoroutines();
					}
				}
			}
		}

		internal static void Destroy(Object obj) {
			if (!obj) {
				return;
			}
			var go = obj as GameObject;
			var component = obj as Component;
			if (go != null) {
				if (go.activeInHierarchy) {
					Activate(go, false);
				}
				foreach (GameObject o in Tree(go, false).ToList()) {
					o.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList().ForEach(b => Call(b, "OnDestroy"));
					o.components.ForEach(c => c.destroyed = true);
					o.destroyed = true;
				}
				go.transform.parent = null;
			} else if (component != null && !(component is Transform)) {
				var b = component as MonoBehaviour;
				if (b != null && b.awoken) {
					if (b.enabled && b.gameObject.activeInHierarchy) {
						Call(b, "OnDisable");
					}
					b.StopAllCoroutines();
					Call(b, "OnDestroy");
				}
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			} else if (component == null) {
				obj.destroyed = true;
			}
		}

		internal static Object Find(Type type) {
			foreach (GameObject root in Roots) {
				foreach (GameObject o in Tree(root, true)) {
					Component c = o.GetComponent(type);
					if (c != null) {
						return c;
					}
				}
			}
			return null;
		}

		/// <summary>Copies the object with its children and components; references inside the copied
		/// tree point to the copies, as Unity's Instantiate does.</summary>
		internal static T Clone<T>(T original, Transform parent) where T : Object {
			var component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<MonoBehaviour>()) {
				Remap(c, map);
			}
			copy.transform.SetParent(parent, false);
			copy.SetActive(source.active);
			return (T) map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name) { active = false };
			map[source] = copy;
			var from = (RectTransform) source.transform;
			var to = (RectTransform) copy.transform;
			map[from] = to;
			to.localScale = from.localScale;
			to.anchoredPosition = from.anchoredPosition;
			to.sizeDelta = from.sizeDelta;
			MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (Component c in source.components.Where(c => !(c is Transform))) {
				var twin = (Component) clone.Invoke(c, null);
				twin.gameObject = copy;
				var b = twin as MonoBehaviour;
				if (b != null) {
					b.awoken = b.started = false;
				}
				copy.components.Add(twin);
				map[c] = twin;
			}
			foreach (Transform child in from.children) {
				GameObject childCopy = Copy(child.gameObject, map);
				childCopy.transform.SetParent(to, false);
				childCopy.active = child.gameObject.active;
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Fields(c.GetType())) {
				object value = f.GetValue(c);
				Object mapped;
				var array = value as Object[];
				if (value is Object && map.TryGetValue((Object) value, out mapped)) {
					f.SetValue(c, mapped);
				} else if (array != null) {
					var copy = (Object[]) array.Clone();
					for (int i = 0; i < copy.Length; i++) {
						if (copy[i] != null && map.TryGetValue(copy[i], out mapped)) {
							copy[i] = mapped;
						}
					}
					f.SetValue(c, copy);
				}
			}
		}

		/// <summary>The fields a script declares, up to the engine's own classes.</summary>
		static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Members)) {
					yield return f;
				}
			}
		}

		/// <summary>Fills every empty serialized reference of the component as a saved scene would: one
		/// fresh object for each reference, each inside a parent of its own below the component, and
		/// arrays of that many elements.</summary>
		public static void Fill(Component c, int arrayLength = 3) {
			Fill(c, c.transform, arrayLength, 0, string.Empty);
		}

		static void Fill(object target, Transform owner, int arrayLength, int depth, string prefix) {
			foreach (FieldInfo f in Fields(target.GetType())) {
				bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), false);
				object value = f.GetValue(target);
				var array = value as Array;
				if (!serialized || f.IsInitOnly || (value != null && (array == null || array.Length > 0))) {
					continue;
				}
				object made = Make(f.FieldType, prefix + f.Name, owner, arrayLength, depth);
				if (made != null) {
					f.SetValue(target, made);
				}
			}
		}

		static object Make(Type type, string name, Transform owner, int arrayLength, int depth) {
			if (type.IsArray) {
				Type element = type.GetElementType();
				if (element.IsArray || Make(element, null, null, 0, depth) == null && !IsObject(element)) {
					return null;
				}
				Array array = Array.CreateInstance(element, arrayLength);
				for (int i = 0; i < arrayLength; i++) {
					array.SetValue(Make(element, name + "[" + i + "]", owner, arrayLength, depth), i);
				}
				return array;
			}
			if (IsObject(type)) {
				if (owner == null || type.IsAbstract) {
					return null;
				}
				var holder = new GameObject(name + " parent");
				holder.transform.SetParent(owner, false);
				var go = new GameObject(name);
				go.transform.SetParent(holder.transform, false);
				if (type == typeof(GameObject)) {
					return go;
				}
				Component c = go.GetComponent(type) ?? go.AddComponent(type);
				if (depth < 2) {
					Fill(c, c.transform, arrayLength, depth + 1, string.Empty);
				}
				return c;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsEnum && type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Host).Assembly) {
				object made = Activator.CreateInstance(type);
				if (owner != null) {
					Fill(made, owner, arrayLength, depth + 1, name + ".");
				}
				return made;
			}
			return null;
		}

		static bool IsObject(Type type) {
			return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
		}
	}
}
