// Engine stand-in: a plain replacement of Unity's Object, not the engine itself.
using System;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Like Unity, a destroyed object compares equal to null and tests false.
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (!a || !b) {
				return !a && !b;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			return Host.Clone(original, parent);
		}

		public static void Destroy(Object obj) {
			Host.Destroy(obj);
		}

		public static Object FindObjectOfType(Type type) {
			return Host.Find(type);
		}
	}
}
