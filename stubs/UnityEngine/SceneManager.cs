// Stand-in for the Unity engine's scene management. There are no scene files: loading a scene destroys every
// root object not kept by DontDestroyOnLoad, makes the name the active scene and raises sceneLoaded, which the
// host answers by creating the scene's root controller. LoadScene does it at once; LoadSceneAsync at the start
// of the next frame (its AsyncOperation is done then).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal string m_Name;
		internal int m_Handle;

		public string name
		{
			get { return m_Name ?? ""; }
		}

		public bool IsValid()
		{
			return m_Name != null;
		}
	}

	public static class SceneManager
	{
		private static Scene s_Active;
		private static int s_NextHandle = 1;
		private static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return s_Active;
		}

		public static void LoadScene(string sceneName)
		{
			Load(sceneName);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Load(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Progress = 0.9f;
			s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
			return op;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return LoadSceneAsync(sceneName);
		}

		/// <summary>Runs the asynchronous loads asked for before this frame (called at the frame's start).</summary>
		internal static void ProcessPendingLoad()
		{
			while (s_Pending.Count > 0)
			{
				var p = s_Pending[0];
				if (!p.Value.allowSceneActivation)
				{
					return;
				}
				s_Pending.RemoveAt(0);
				Load(p.Key);
				p.Value.SetDone();
			}
		}

		private static void Load(string sceneName)
		{
			EngineCore.DestroySceneObjects();
			s_Active = new Scene { m_Name = sceneName, m_Handle = s_NextHandle++ };
			Time.s_LevelLoadTime = Time.time;
			Debug.Log("[Scene] " + sceneName);
			sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
		}

		internal static void Reset()
		{
			s_Active = default(Scene);
			s_Pending.Clear();
			sceneLoaded = null;
		}
	}
}
