// Stand-in for the Unity engine's Resources: loads src/Resources/<path>.<ext> (copied beside the build); missing art
// asked for by type is a blank placeholder, missing data is null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string p_path) { return Load(p_path, null); }

		public static T Load<T>(string p_path) where T : Object { return Load(p_path, typeof(T)) as T; }

		public static Object Load(string p_path, Type p_type)
		{
			string key = p_path + "|" + p_type;
			if (s_Loaded.TryGetValue(key, out Object cached) && cached)
			{
				return cached;
			}
			Object loaded = LoadFile(p_path);
			if (loaded != null && p_type != null && !p_type.IsInstanceOfType(loaded))
			{
				loaded = null;
			}
			// A missing asset asked for by a concrete type other than TextAsset gives a new blank
			// object here. Unity's Resources.Load returns null instead.
			if (loaded == null && p_type != null && p_type != typeof(TextAsset) && p_type != typeof(Object) && !p_type.IsAbstract)
			{
				loaded = p_type == typeof(GameObject) ? new GameObject(Path.GetFileName(p_path), true) { m_Placeholder = true } : (Object)Activator.CreateInstance(p_type, true);
				loaded.name = Path.GetFileName(p_path);
			}
			if (loaded == null)
			{
				Debug.LogWarning("Resources.Load: nothing at " + p_path);
			}
			s_Loaded[key] = loaded;
			return loaded;
		}

		static Object LoadFile(string p_path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", p_path);
			string dir = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) : null;
			if (file == null)
			{
				return null;
			}
			string text = File.ReadAllText(file);
			switch (Path.GetExtension(file))
			{
			case ".prefab":
				return Description.Parse(text, name);
			case ".png":
				Texture2D tex = new Texture2D { name = name };
				tex.LoadImage(File.ReadAllBytes(file));
				return tex;
			case ".mat":
				return new Material { name = name };
			case ".clip":
				return new AudioClip(name, text.Trim().Length > 0 ? float.Parse(text.Trim(), CultureInfo.InvariantCulture) : 0f);
			case ".anim":
				return new AnimationClip(name, text.Trim().Length > 0 ? float.Parse(text.Trim(), CultureInfo.InvariantCulture) : 0f);
			default:
				return new TextAsset(name, text) { m_Bytes = File.ReadAllBytes(file) };
			}
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Returned already done and frees nothing; Unity's operation completes later, after
			// unloading assets.
			return new AsyncOperation { m_Done = true };
		}
	}
}
