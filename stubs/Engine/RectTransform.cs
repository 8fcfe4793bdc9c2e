// Engine stand-in: a plain replacement of Unity's RectTransform, not the engine itself. No layout
// is computed: the rect is as large as sizeDelta.
namespace UnityEngine {
	public class RectTransform : Transform {
		public Vector2 anchoredPosition { get; set; }
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
	}
}
