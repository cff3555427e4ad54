// Stand-in for the Unity engine's assets: text, textures (size read from a PNG header), materials, shaders, clips and
// asset bundles (a placeholder description whose root object is the main asset). No rendering, no sound.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string m_Text = string.Empty;
		internal byte[] m_Bytes;

		public TextAsset() { }

		internal TextAsset(string p_name, string p_text)
		{
			name = p_name;
			m_Text = p_text;
		}

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return m_Bytes ?? Encoding.UTF8.GetBytes(m_Text); } }
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;

		public int width { get { return m_Width; } set { m_Width = value; } }
		public int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		internal byte[] m_Bytes;

		public Texture2D() { }

		public Texture2D(int p_width, int p_height)
		{
			m_Width = p_width;
			m_Height = p_height;
		}

		public Texture2D(int p_width, int p_height, TextureFormat p_format, bool p_mipmap) : this(p_width, p_height) { }

		/// <summary>Takes the size from a PNG's header; other data makes an 8x8 texture, as Unity's "missing" image.</summary>
		public bool LoadImage(byte[] p_data)
		{
			m_Bytes = p_data;
			// Only a PNG signature is recognised. JPEG data, which Unity decodes, gives the 8x8
			// size and false here, and no pixels are ever decoded.
			bool png = p_data != null && p_data.Length >= 24 && p_data[1] == 'P' && p_data[2] == 'N' && p_data[3] == 'G';
			m_Width = png ? (p_data[16] << 24) | (p_data[17] << 16) | (p_data[18] << 8) | p_data[19] : 8;
			m_Height = png ? (p_data[20] << 24) | (p_data[21] << 16) | (p_data[22] << 8) | p_data[23] : 8;
			return png;
		}

		/// <summary>
		/// Returns the bytes last given to LoadImage, or null, rather than encoding pixels as Unity
		/// does.
		/// </summary>
		public byte[] EncodeToPNG() { return m_Bytes; }

		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture() { }

		public RenderTexture(int p_width, int p_height, int p_depth)
		{
			m_Width = p_width;
			m_Height = p_height;
		}

		public RenderTexture(int p_width, int p_height, int p_depth, RenderTextureFormat p_format) : this(p_width, p_height, p_depth) { }

		public bool Create() { return true; }

		public void Release() { }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		public static Shader Find(string p_name)
		{
			// Any name yields a shader, made once and then shared, whereas Unity returns null for
			// a shader it cannot find.
			if (!s_Shaders.TryGetValue(p_name, out Shader s))
			{
				s_Shaders[p_name] = s = new Shader { name = p_name };
			}
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

		public Shader shader;
		public int renderQueue;

		public Material() { }

		public Material(Shader p_shader) { shader = p_shader; }

		public Material(Material p_source)
		{
			shader = p_source.shader;
			name = p_source.name;
			foreach (KeyValuePair<string, object> kv in p_source.m_Values)
			{
				m_Values[kv.Key] = kv.Value;
			}
		}

		internal override Object CloneAsset() { return new Material(this); }

		T Get<T>(string p_key, T p_default) { return m_Values.TryGetValue(p_key, out object v) ? (T)v : p_default; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { m_Values["_MainTex_Scale"] = value; } }

		/// <summary>
		/// This is always true, whatever the shader, while Unity answers by the shader's
		/// properties.
		/// </summary>
		public bool HasProperty(string p_name) { return true; }
		public void SetColor(string p_name, Color p_value) { m_Values[p_name] = p_value; }
		public Color GetColor(string p_name) { return Get(p_name, Color.white); }
		public void SetFloat(string p_name, float p_value) { m_Values[p_name] = p_value; }
		public float GetFloat(string p_name) { return Get(p_name, 0f); }
		public void SetTexture(string p_name, Texture p_value) { m_Values[p_name] = p_value; }
		public Texture GetTexture(string p_name) { return Get<Texture>(p_name, null); }
		public void SetTextureOffset(string p_name, Vector2 p_value) { m_Values[p_name + "_Offset"] = p_value; }
		public Vector2 GetTextureOffset(string p_name) { return Get(p_name + "_Offset", Vector2.zero); }
		public void SetVector(string p_name, Vector4 p_value) { m_Values[p_name] = p_value; }
	}

	public class Mesh : Object
	{
	}

	public class AudioClip : Object
	{
		internal float m_Length;

		public AudioClip() { }

		internal AudioClip(string p_name, float p_length)
		{
			name = p_name;
			m_Length = p_length;
		}

		public float length { get { return m_Length; } }
		public int frequency { get { return 44100; } }
		public int samples { get { return (int)(m_Length * 44100); } }
	}

	public class AnimationClip : Object
	{
		internal float m_Length;

		public AnimationClip() { }

		internal AnimationClip(string p_name, float p_length)
		{
			name = p_name;
			m_Length = p_length;
		}

		public float length { get { return m_Length; } }
		public WrapMode wrapMode;
		public float frameRate = 30f;
	}

	/// <summary>A downloaded bundle: its main asset is the root object of its placeholder description.</summary>
	public class AssetBundle : Object
	{
		internal Object m_MainAsset;

		public Object mainAsset { get { return m_Destroyed ? null : m_MainAsset; } }

		public static AssetBundle CreateFromMemoryImmediate(byte[] p_binary)
		{
			return new AssetBundle { m_MainAsset = Description.Parse(Encoding.UTF8.GetString(p_binary), "bundle") };
		}

		/// <summary>
		/// Only the main asset can be found by name, while Unity loads any asset the bundle holds.
		/// </summary>
		public Object Load(string p_name) { return m_MainAsset != null && m_MainAsset.name == p_name ? m_MainAsset : null; }

		public Object Load(string p_name, Type p_type) { return Load(p_name); }

		public void Unload(bool p_unloadAllLoadedObjects)
		{
			m_Destroyed = true;
			if (p_unloadAllLoadedObjects)
			{
				m_MainAsset = null;
			}
		}
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		RGB565 = 4
	}
}
