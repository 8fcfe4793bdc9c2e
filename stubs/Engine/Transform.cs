// Engine stand-in: a plain replacement of Unity's Transform, not the engine itself.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// worldPositionStays is ignored here, while Unity keeps the world position, rotation and
		/// scale when it is true.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays) {
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			if (was != gameObject.activeInHierarchy) {
				Host.Activate(gameObject, !was);
			}
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public int GetSiblingIndex() {
			return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
		}

		public void SetAsFirstSibling() {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
				parentTransform.children.Insert(0, this);
			}
		}

		public void SetAsLastSibling() {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
				parentTransform.children.Add(this);
			}
		}
	}
}
