// Stand-in for the Unity engine's rendering components and settings: Camera, Canvas, CanvasGroup, Renderer and
// its kinds, ParticleSystem, RenderSettings, lightmaps. They hold values; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum FogMode
	{
		Linear = 1,
		Exponential,
		ExponentialSquared
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float depth;
		public RenderTexture targetTexture;

		/// <summary>The enabled camera tagged MainCamera, else the first enabled one; a scene always has one,
		/// so one is made in the current scene when there is none.</summary>
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				// When no enabled camera is tagged MainCamera, this stub takes the first untagged
				// one or makes a new one. Unity returns null in that case.
				Camera found = all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
				if (found == null)
				{
					GameObject go = new GameObject("Main Camera");
					go.tag = "MainCamera";
					found = go.AddComponent<Camera>();
				}
				return found;
			}
		}

		/// <summary>The camera rendering now: none, as nothing renders.</summary>
		public static Camera current
		{
			get { return null; }
		}

		public static Camera[] allCameras
		{
			get { return EngineCore.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); }
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>A ray from the camera through the screen point (perspective, from its field of view).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (position.x / Screen.width * 2f - 1f) * h * aspect;
			float y = (position.y / Screen.height * 2f - 1f) * h;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1f)));
		}
	}

	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
		public float planeDistance = 100f;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	public class Renderer : Component
	{
		private Material[] m_Materials;
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int lightmapIndex = -1;
		public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

		private Material[] Materials
		{
			get
			{
				if (m_Materials == null || m_Materials.Length == 0)
				{
					m_Materials = new[] { new Material(Shader.Find("Standard")) { name = name } };
				}
				return m_Materials;
			}
		}

		public Material material
		{
			// The stored material is returned as it is, with no copy. Unity clones a shared
			// material on this first access, so edits there change only this renderer; here they
			// reach every renderer given the same material.
			get { return Materials[0]; }
			set { Materials[0] = value; }
		}

		public Material[] materials
		{
			get { return Materials.ToArray(); }
			set { m_Materials = value; }
		}

		public Bounds bounds
		{
			// This stub returns a zero-size box at the transform's position. Unity gives the
			// world-space box that encloses the rendered mesh.
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Bounds localBounds;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}

	/// <summary>A particle emitter: only whether it plays and its time.</summary>
	public sealed class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			internal ParticleSystem m_System;

			public bool enabled
			{
				get { return m_System == null || m_System.m_EmissionEnabled; }
				set
				{
					if (m_System != null)
					{
						m_System.m_EmissionEnabled = value;
					}
				}
			}
		}

		internal bool m_EmissionEnabled = true;
		private bool m_Playing;
		private float m_Time;

		public ParticleSystem()
		{
		}

		public EmissionModule emission
		{
			get { return new EmissionModule { m_System = this }; }
		}

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public float time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			m_Playing = true;
			if (withChildren)
			{
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				{
					p.m_Playing = true;
				}
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			m_Playing = false;
			if (withChildren)
			{
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
				{
					p.m_Playing = false;
				}
			}
		}

		public void Pause()
		{
			m_Playing = false;
		}

		public void Clear()
		{
			m_Time = 0f;
		}

		public void Simulate(float t)
		{
			Simulate(t, true, true);
		}

		public void Simulate(float t, bool withChildren)
		{
			Simulate(t, withChildren, true);
		}

		/// <summary>Sets the time (paused there, as Unity does).</summary>
		public void Simulate(float t, bool withChildren, bool restart)
		{
			m_Time = restart ? t : m_Time + t;
			m_Playing = false;
		}
	}

	public sealed class RenderSettings
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = Color.gray;
		public static float ambientIntensity { get; set; } = 1f;
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
		public Texture2D lightmapDir { get; set; }
	}

	public sealed class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}
}

namespace UnityEngine
{
	/// <summary>A vertex of a UI mesh.</summary>
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color32 color;
	}
}
