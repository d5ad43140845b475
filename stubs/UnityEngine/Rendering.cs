// Part of the engine stand-in (stubs/UnityEngine): rendering data (renderers, materials, textures, sprites, cameras, canvases); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>Every shader the game names exists here: a blank shader with that name.</summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();

		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }

		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public void SetVector(string name, Vector4 value) { m_vectors[name] = value; }
	}

	public class Mesh : Object
	{
		public Vector2[] uv { get; set; } = new Vector2[0];
	}

	public class Texture : Object
	{
		protected int m_width;
		protected int m_height;

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7
	}

	/// <summary>Texture whose pixels are kept as data, one Color array per mip level.</summary>
	public class Texture2D : Texture
	{
		private TextureFormat m_format = TextureFormat.RGBA32;
		private Color[][] m_mips = new Color[][] { new Color[0] };

		public Texture2D()
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
			m_format = format;
			int count = 1;
			if (mipmap)
			{
				for (int size = Math.Max(width, height); size > 1; size >>= 1)
				{
					count++;
				}
			}
			m_mips = new Color[count][];
			for (int i = 0; i < count; i++)
			{
				m_mips[i] = new Color[mipWidth(i) * mipHeight(i)];
			}
		}

		public TextureFormat format { get { return m_format; } }

		public int mipmapCount { get { return m_mips.Length; } }

		public Color[] GetPixels(int miplevel = 0)
		{
			return (Color[])m_mips[miplevel].Clone();
		}

		public void SetPixels(Color[] colors, int miplevel = 0)
		{
			SetPixels(0, 0, mipWidth(miplevel), mipHeight(miplevel), colors, miplevel);
		}

		/// <summary>Writes a block of pixels (rows bottom to top) at x, y of the mip level.</summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel = 0)
		{
			int w = mipWidth(miplevel);
			int h = mipHeight(miplevel);
			if (x < 0 || y < 0 || x + blockWidth > w || y + blockHeight > h || colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("SetPixels: block is outside the texture or colors is too short");
			}
			Color[] pixels = m_mips[miplevel];
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(colors, row * blockWidth, pixels, (y + row) * w + x, blockWidth);
			}
		}

		/// <summary>No screen is drawn here, so the read area becomes opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			int w = Math.Min((int)source.width, m_width - destX);
			int h = Math.Min((int)source.height, m_height - destY);
			for (int row = 0; row < h; row++)
			{
				for (int col = 0; col < w; col++)
				{
					m_mips[0][(destY + row) * m_width + destX + col] = Color.black;
				}
			}
		}

		/// <summary>With updateMipmaps, every smaller level is rebuilt from level 0 (2x2 averages).</summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
		{
			if (!updateMipmaps)
			{
				return;
			}
			for (int i = 1; i < m_mips.Length; i++)
			{
				int w = mipWidth(i);
				int h = mipHeight(i);
				int src_w = mipWidth(i - 1);
				int src_h = mipHeight(i - 1);
				Color[] src = m_mips[i - 1];
				for (int y = 0; y < h; y++)
				{
					for (int x = 0; x < w; x++)
					{
						int x1 = Math.Min(x * 2 + 1, src_w - 1);
						int y1 = Math.Min(y * 2 + 1, src_h - 1);
						Color sum = src[y * 2 * src_w + x * 2] + src[y * 2 * src_w + x1] + src[y1 * src_w + x * 2] + src[y1 * src_w + x1];
						m_mips[i][y * w + x] = sum * 0.25f;
					}
				}
			}
		}

		private int mipWidth(int level)
		{
			return Math.Max(1, m_width >> level);
		}

		private int mipHeight(int level)
		{
			return Math.Max(1, m_height >> level);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		/// <summary>A sprite showing the rect (pixels) of the texture; pivot is given 0 to 1 and kept in pixels.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			return sprite;
		}
	}

	/// <summary>Draws an object; nothing is drawn here, so a renderer is never visible.</summary>
	public class Renderer : Component
	{
		private Material[] m_materials;

		public bool enabled { get; set; } = true;

		public bool isVisible
		{
			get { return false; }
		}

		/// <summary>The first material; a renderer without one gets a blank material of its own.</summary>
		public Material material
		{
			get { return materials[0]; }
			set { materials = new Material[] { value }; }
		}

		public Material[] materials
		{
			get
			{
				if (m_materials == null || m_materials.Length == 0)
				{
					m_materials = new Material[] { new Material() };
				}
				return (Material[])m_materials.Clone();
			}
			set { m_materials = value == null ? null : (Material[])value.Clone(); }
		}

		/// <summary>No mesh extents are known: a box of size zero at the object's position.</summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class TrailRenderer : Renderer
	{
		/// <summary>Seconds a trail point lasts.</summary>
		public float time { get; set; } = 5f;
	}

	/// <summary>Particle system as data: it emits nothing, so particleCount stays 0 unless SetParticles gives some.</summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			/// <summary>Seconds the particle has left.</summary>
			public float lifetime { get; set; }
		}

		private bool m_playing;
		private bool m_paused;
		private Particle[] m_particles = new Particle[0];

		public bool loop { get; set; } = true;
		public float emissionRate { get; set; } = 10f;

		public bool isPlaying { get { return m_playing; } }
		public bool isPaused { get { return m_paused; } }
		public bool isStopped { get { return !m_playing && !m_paused; } }
		public int particleCount { get { return m_particles.Length; } }

		public void Play()
		{
			m_playing = true;
			m_paused = false;
		}

		public void Pause()
		{
			m_playing = false;
			m_paused = true;
		}

		public int GetParticles(Particle[] particles)
		{
			int count = Math.Min(particles.Length, m_particles.Length);
			Array.Copy(m_particles, particles, count);
			return count;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			m_particles = new Particle[size];
			Array.Copy(particles, m_particles, size);
		}
	}

	/// <summary>A perspective camera: projection values as data and the viewport/world mappings.</summary>
	public class Camera : Behaviour
	{
		private const float NearClipPlane = 0.3f;
		private const float FarClipPlane = 1000f;

		private bool m_customProjection;
		private Matrix4x4 m_projection;

		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }

		/// <summary>The first enabled camera in an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.gameObject.activeInHierarchy)
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>Set by the game, or else made from fieldOfView, the screen's aspect and the clip planes.</summary>
		public Matrix4x4 projectionMatrix
		{
			get { return m_customProjection ? m_projection : perspective(); }
			set
			{
				m_projection = value;
				m_customProjection = true;
			}
		}

		public void ResetProjectionMatrix()
		{
			m_customProjection = false;
		}

		/// <summary>Viewport point (0 to 1, z = distance along the view) to world space.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float half_h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			Vector3 local = new Vector3((position.x * 2f - 1f) * half_h * aspect(), (position.y * 2f - 1f) * half_h, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>World point to viewport (0 to 1 on screen; z = distance along the view).</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float half_h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			if (half_h == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(local.x / (half_h * aspect()) * 0.5f + 0.5f, local.y / half_h * 0.5f + 0.5f, local.z);
		}

		private static float aspect()
		{
			return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
		}

		private Matrix4x4 perspective()
		{
			float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = f / aspect();
			m.m11 = f;
			m.m22 = -(FarClipPlane + NearClipPlane) / (FarClipPlane - NearClipPlane);
			m.m23 = -2f * FarClipPlane * NearClipPlane / (FarClipPlane - NearClipPlane);
			m.m32 = -1f;
			return m;
		}
	}

	public class Canvas : Behaviour
	{
		/// <summary>Camera of a screen-space-camera or world-space canvas (null: overlay).</summary>
		public Camera worldCamera { get; set; }
	}

	/// <summary>Alpha and interaction switches for an object and its children.</summary>
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}
