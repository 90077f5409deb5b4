// Stand-in for the Unity engine's player (the program around the scripts): what the start program and the tests
// call to set the folders, create a scene's root controller, run frames and reset the engine between tests.
using System;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Sets Application.dataPath (the Assets folder) and persistentDataPath (the save folder); null keeps one.</summary>
		public static void Configure(string assetsPath, string persistentPath)
		{
			if (assetsPath != null)
			{
				Application.dataPath = assetsPath;
				Resources.ClearCache();
			}
			if (persistentPath != null)
			{
				Application.persistentDataPath = persistentPath;
				PlayerPrefs.Unload();
			}
		}

		/// <summary>Seconds per frame (Time.deltaTime at timeScale 1); 1/60 by default.</summary>
		public static float TimeStep
		{
			get { return Time.s_Step; }
			set { Time.s_Step = value; }
		}

		/// <summary>What Debug.isDebugBuild answers (false: a release build).</summary>
		public static bool IsDebugBuild
		{
			get { return Debug.s_IsDebugBuild; }
			set { Debug.s_IsDebugBuild = value; }
		}

		/// <summary>Each log line: text, stack (or null), type.</summary>
		public static event Action<string, string, LogType> LogReceived
		{
			add { Debug.s_Logged += value; }
			remove { Debug.s_Logged -= value; }
		}

		/// <summary>Set by Application.Quit: the frame loop should end.</summary>
		public static bool IsQuitRequested
		{
			get { return Application.s_QuitRequested; }
		}

		/// <summary>One frame: pending scene loads, Start, Update, coroutines, LateUpdate, end of frame, Destroy.</summary>
		public static void RunFrame()
		{
			EngineCore.RunFrame();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !IsQuitRequested; i++)
			{
				EngineCore.RunFrame();
			}
		}

		/// <summary>Runs frames until the condition holds (true) or the frames run out (false).</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				if (IsQuitRequested)
				{
					return false;
				}
				EngineCore.RunFrame();
			}
			return condition();
		}

		/// <summary>Asked first for each serialized field left null (or an empty array or list) when a scene object or
		/// prefab is filled (the component, the field); a non-null value of the field's type is used instead of the
		/// default filling.</summary>
		public static Func<Component, System.Reflection.FieldInfo, object> SerializedFieldResolver { get; set; }

		/// <summary>What the resolver answers for a field the scene or prefab leaves unassigned: it stays null.</summary>
		public static readonly object Unassigned = new object();

		/// <summary>Told each state an animator is sent to (played, crossfaded or triggered), reported played through at
		/// once: what its clip does at its end (clips are not read) is the caller's.</summary>
		public static Action<Animator, string> AnimatorStateEntered
		{
			get { return Animator.s_StateEntered; }
			set { Animator.s_StateEntered = value; }
		}

		/// <summary>What the player types on the on-screen keyboard (TouchScreenKeyboard) that opens next; null when
		/// nothing is typed.</summary>
		public static string KeyboardInput { get; set; }

		/// <summary>Fills the component's serialized references left null as a scene or prefab file would (as
		/// CreateSceneObject does for its root), e.g. for a component the resolver adds.</summary>
		public static void FillSerializedFields(Component component)
		{
			SerializedFill.Fill(component);
		}

		/// <summary>A root object in the current scene carrying the component, its serialized references filled as
		/// a scene file would have them; Awake/OnEnable run now, Start before its first Update.</summary>
		public static Component CreateSceneObject(Type rootComponentType)
		{
			return EngineCore.CreateSceneObject(rootComponentType);
		}

		/// <summary>The component class of that name (or full name), as a prefab file names it; null if none.</summary>
		public static Type FindComponentType(string name)
		{
			return AssetFiles.FindComponentType(name);
		}

		public static T CreateSceneObject<T>() where T : Component
		{
			return (T)EngineCore.CreateSceneObject(typeof(T));
		}

		/// <summary>Holds the key from the next frame on for that many frames: down in the first, held in each.</summary>
		public static void PressKey(KeyCode key, int frames)
		{
			Input.s_Held[key] = (Time.frameCount + 1, Time.frameCount + frames);
		}

		/// <summary>Destroys every object and clears the engine's state (time, scene, caches, quit flag, loaded
		/// PlayerPrefs) for the next test.</summary>
		public static void Reset()
		{
			EngineCore.Reset();
			UnityEngine.EventSystems.EventSystem.current = null;
			UnityEngine.SceneManagement.SceneManager.Reset();
			Resources.ClearCache();
			PlayerPrefs.Unload();
			Input.s_Held.Clear();
			Time.Reset();
			Application.s_QuitRequested = false;
		}
	}
}
