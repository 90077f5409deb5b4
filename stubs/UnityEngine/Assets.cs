// Stand-in for the Unity engine's asset types: Sprite, Texture/Texture2D/RenderTexture, Material, Shader,
// AudioClip, Font, Mesh, TextAsset. They hold names and plain values; nothing is drawn or played.
using System;
using System.Text;

namespace UnityEngine
{
	internal static class Assets
	{
		/// <summary>A blank asset of the type with the name (what a missing art file gives).</summary>
		internal static Object Placeholder(Type type, string name)
		{
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
	}

	public sealed class Texture2D : Texture
	{
		internal byte[] m_Data;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		internal Texture2D() : this(2, 2)
		{
		}

		/// <summary>Keeps the encoded bytes as they are (no decoding).</summary>
		public bool LoadImage(byte[] data)
		{
			// Keeps the bytes undecoded: width and height stay unchanged and any non-null array
			// counts as success, whereas Unity decodes the image, resizes the texture to it and
			// fails on data it cannot read.
			m_Data = data;
			return data != null;
		}

		/// <summary>The bytes it was loaded with, or an empty PNG-like block.</summary>
		public byte[] EncodeToPNG()
		{
			// Returns the loaded bytes, or an empty array if nothing was loaded, not an encoding
			// of the current pixels as in Unity.
			return m_Data ?? new byte[0];
		}

		public void Apply()
		{
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32,
		Depth,
		ARGBHalf,
		Default = 7
	}

	public class RenderTexture : Texture
	{
		public int depth;
		public RenderTextureFormat format;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		internal RenderTexture() : this(2, 2, 0)
		{
		}

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}
	}

	public sealed class Sprite : Object
	{
		internal Texture2D m_Texture;
		internal Rect m_Rect = new Rect(0f, 0f, 2f, 2f);

		internal Sprite()
		{
		}

		public Texture2D texture
		{
			get { return m_Texture ?? (m_Texture = new Texture2D(2, 2) { name = name }); }
		}

		public Rect rect
		{
			get { return m_Rect; }
		}

		public Rect textureRect
		{
			get { return m_Rect; }
		}

		public Vector2 pivot
		{
			// Always the centre of the rect (a 2x2 rect gives (1,1)), because the pivot passed to
			// Create is ignored here, unlike Unity, which uses it.
			get { return new Vector2(m_Rect.width / 2f, m_Rect.height / 2f); }
		}

		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(m_Rect.width / 100f, m_Rect.height / 100f, 0f)); }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { m_Texture = texture, m_Rect = rect, name = texture != null ? texture.name : "" };
		}
	}

	public class Shader : Object
	{
		internal Shader()
		{
		}

		/// <summary>A shader object with the name (no rendering).</summary>
		public static Shader Find(string name)
		{
			// Never null here, unlike Unity, which returns null for a shader it cannot find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		private readonly System.Collections.Generic.Dictionary<string, object> m_Values = new System.Collections.Generic.Dictionary<string, object>();

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			foreach (var kv in source.m_Values)
			{
				m_Values[kv.Key] = kv.Value;
			}
			name = source.name;
		}

		/// <summary>A blank material (a placeholder) with a blank standard shader.</summary>
		internal Material() : this(Shader.Find("Standard"))
		{
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetFloat(string name, float value)
		{
			m_Values[name] = value;
		}

		public float GetFloat(string name)
		{
			return m_Values.TryGetValue(name, out object v) && v is float f ? f : 0f;
		}

		public void SetColor(string name, Color value)
		{
			m_Values[name] = value;
		}

		public Color GetColor(string name)
		{
			return m_Values.TryGetValue(name, out object v) && v is Color c ? c : Color.white;
		}

		public string GetTag(string tag, bool searchFallbacks)
		{
			return GetTag(tag, searchFallbacks, "");
		}

		public string GetTag(string tag, bool searchFallbacks, string defaultValue)
		{
			// Always the default value here, where Unity reads the tag from the shader.
			return defaultValue;
		}
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip()
		{
		}

		public float length { get; internal set; }
	}

	public class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}

	public sealed class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}

	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes;
		}

		/// <summary>The bytes read as UTF-8 (a leading byte order mark dropped).</summary>
		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
