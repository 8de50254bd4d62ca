// Stand-in for the Unity engine: drawing, camera, mesh, texture, text-asset and audio types. They hold
// their values and draw or play nothing (no renderer is rebuilt).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}
}

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
		MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
		LowerLeft = 6, LowerCenter = 7, LowerRight = 8
	}

	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float aspect { get; set; } = 800f / 480f;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }

		// The enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineLoop.FindLive(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		/// <summary>
		/// Renders nothing; Unity's Render draws the camera's view into its target at once.
		/// </summary>
		public void Render()
		{
		}

		// Plain orthographic mapping: the view is 2*orthographicSize high, centred on the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			// This ignores the orthographic flag, the camera's rotation, its viewport and
			// targetTexture; Unity applies the camera's full projection.
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 cam = transform.position;
			return new Vector3((position.x - cam.x) / unitsPerPixel + Screen.width / 2f, (position.y - cam.y) / unitsPerPixel + Screen.height / 2f, position.z - cam.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 cam = transform.position;
			return new Vector3((position.x - Screen.width / 2f) * unitsPerPixel + cam.x, (position.y - Screen.height / 2f) * unitsPerPixel + cam.y, position.z + cam.z);
		}
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public RenderMode renderMode { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
	}

	public class Renderer : Component
	{
		Material m_Material;
		// A renderer made without a material gets a default one, as the engine's does.
		public Material material { get { return m_Material ?? (m_Material = new Material((Shader)null)); } set { m_Material = value; } }
		/// <summary>
		/// Both names give the same object: Unity's material makes a per-renderer copy of the
		/// shared material on first read, while this stub never copies.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
					m_Mesh = new Mesh();
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}

		/// <summary>
		/// sharedMesh stays null until a mesh is set or mesh is read, and after that both give the
		/// same object; Unity's mesh getter hands back a per-filter copy of the shared mesh.
		/// </summary>
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public Color[] colors { get; set; } = new Color[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			colors32 = new Color32[0];
			colors = new Color[0];
		}

		public void RecalculateBounds()
		{
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		// Every shader name is known: there is nothing to compile.
		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader, cached per name; Unity returns null for a shader it can't
			// find.
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Values = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			m_Values = new Dictionary<string, object>(source.m_Values);
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		/// <summary>
		/// color is kept apart from the values set by name, so SetColor("_Color", ...) leaves it
		/// unchanged; in Unity both reach the same property.
		/// </summary>
		public Color color { get; set; } = Color.white;

		public void SetColor(string name, Color value) { m_Values[name] = value; }
		public void SetFloat(string name, float value) { m_Values[name] = value; }
		public void SetTexture(string name, Texture value) { m_Values[name] = value; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (m_Pixels == null)
				m_Pixels = new Color[width * height];
			if (x >= 0 && y >= 0 && x < width && y < height)
				m_Pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			// Out-of-range coordinates give Color.clear, and so does a texture never written or
			// only sized by LoadImage; Unity clamps or repeats coordinates by wrapMode.
			if (m_Pixels == null || x < 0 || y < 0 || x >= width || y >= height)
				return Color.clear;
			return m_Pixels[y * width + x];
		}

		public void SetPixels(Color[] colors)
		{
			m_Pixels = (Color[])colors.Clone();
		}

		public Color[] GetPixels()
		{
			return m_Pixels == null ? new Color[width * height] : (Color[])m_Pixels.Clone();
		}

		public void Apply()
		{
		}

		// Reads the size of a PNG or JPEG; the pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
				return false;
			if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				m_Pixels = null;
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						m_Pixels = null;
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public sealed class RenderTexture : Texture
	{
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

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }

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
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = pivot;
			s.name = texture == null ? null : texture.name;
			return s;
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return Create(texture, rect, pivot);
		}
	}

	public sealed class Font : Object
	{
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float offsetZ { get; set; }
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public float tabSize { get; set; } = 4f;
		public bool richText { get; set; } = true;
		public Color color { get; set; } = Color.white;
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Vector4 tangent;
		public Color32 color;
		public Vector2 uv0;
		public Vector2 uv1;

		public static UIVertex simpleVert
		{
			get
			{
				UIVertex v = new UIVertex();
				v.color = new Color32(255, 255, 255, 255);
				v.normal = Vector3.back;
				return v;
			}
		}
	}

	// A TextAsset holds the file's bytes; text is those bytes read as UTF-8.
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this(new byte[0]) { }

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_Bytes); }
		}

		public override string ToString()
		{
			return text;
		}
	}

	public sealed class AudioClip : Object
	{
		internal byte[] m_Bytes;

		internal AudioClip(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public float length { get; internal set; }
	}

	// Holds its state; nothing is heard.
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
