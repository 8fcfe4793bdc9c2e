// Engine stand-in: a plain replacement of Unity's Resources, not the engine itself. Text assets are
// the data files shipped in the Resources folder beside the program, sprites are blank
// placeholders named after their path, and a prefab is built from its component type with its
// serialized fields filled, then handed to the builder the host registered for its path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		/// <summary>What the host does to a prefab after the plain fill, by the prefab's path.</summary>
		public static readonly Dictionary<string, Action<Component>> PrefabBuilders = new Dictionary<string, Action<Component>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object {
			string key = typeof(T).Name + ":" + path;
			Object asset;
			if (!loaded.TryGetValue(key, out asset) || !asset) {
				asset = Create(typeof(T), path);
				loaded[key] = asset;
			}
			return asset as T;
		}

		static Object Create(Type type, string path) {
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset)) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = name } : null;
			}
			if (type == typeof(Sprite)) {
				return new Sprite { name = name };
			}
			if (!typeof(Component).IsAssignableFrom(type)) {
				return null;
			}
			var prefab = new GameObject(name) { isAsset = true };
			Component component = prefab.AddComponent(type);
			Host.Fill(component);
			Action<Component> builder;
			if (PrefabBuilders.TryGetValue(path, out builder)) {
				builder(component);
			}
			return component;
		}

		internal static void Clear() {
			loaded.Clear();
		}
	}
}
