// The start program: it plays the part of the Unity player around the game's scripts and no more. It points the
// engine stand-in's folders at the repo's Assets/ and at the save folder, answers each scene load by creating the
// scene's root controller (scene files are not written) and, for Title, the managers that scene holds, with what the
// scene files would give their serialized fields beyond the engine's plainest filling, loads Title (or the scene its
// argument names, as the Unity editor plays one) and runs frames until the game quits.
// A player's tap is a line on standard input, "Class.Method [argument]": it calls that method on the active component
// of that class, as the button wired to it would. "KeyCode.Name [frames]" holds that key.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>Scene name → the root controller its scene file would hold.</summary>
	public static readonly Dictionary<string, Type> SceneControllers = new Dictionary<string, Type>
	{
		{ "Title", typeof(TitleController) },
		{ "Home", typeof(HomeController) },
		{ "StageSelect", typeof(StageSelectController) },
		{ "AreaSelect", typeof(AreaSelectController) },
		{ "MusicSelect", typeof(MusicSelectController) },
		{ "MusicCollection", typeof(MusicCollectionController) },
		{ "UnitSelect", typeof(UnitSelectControllerNew) },
		{ "UnitFormation", typeof(UnitFormationController) },
		{ "ArtistYoukaiSelect", typeof(ArtistYoukaiSelectController) },
		{ "ArtistYoukaiCatalog", typeof(ArtistYoukaiCatalogController) },
		{ "MedalYoukaiCatalog", typeof(MedalYoukaiCatalogController) },
		{ "LiveRhythm", typeof(Live) },
		{ "LiveBattle", typeof(Live) },
		{ "LiveResult", typeof(LiveResultController) },
		{ "Mission", typeof(MissionController) },
		{ "Option", typeof(OptionController) },
		{ "Timing", typeof(TimingController) },
		{ "Shop", typeof(ShopController) },
		{ "MusicShop", typeof(ShopController) },
		{ "LastBoss", typeof(LastBossSceneController) },
		{ "TestMenu", typeof(TestMenu) },
		{ "ModelViewerApk", typeof(ModelViewerApk) },
		{ "ScriptViewer", typeof(ScriptViewer) },
		{ "MusicImpactViewer", typeof(SceneMusicImpactViewer) },
		{ "MusicDataEditor", typeof(SceneMusicDataEditor) },
		{ "ScriptViewer_base", typeof(ScriptViewer_base) },
		{ "TestResult", typeof(TestResult) },
		{ "ModelViewer", typeof(ModelViewer) },
		{ "Adx2ManagerTest", typeof(Adx2ManagerTest) },
		{ "AssetBundleTest", typeof(AssetBundleTest) },
		{ "testStageAudYoukai", typeof(testStageAudYoukai) },
		{ "ArtistCardEditor", typeof(ArtistCardEditorController) },
	};

	/// <summary>Scene name → the managers with serialized references that its scene file would hold and no code
	/// loads (Singleton keeps them across scenes); made before the root controller, each only once.</summary>
	public static readonly Dictionary<string, Type[]> SceneManagers = new Dictionary<string, Type[]>
	{
		{ "Title", new[] { typeof(GameSceneManager), typeof(Loading), typeof(HeaderManager) } },
		{ "TestResult", new[] { typeof(GameSceneManager), typeof(Loading), typeof(HeaderManager) } },
		{ "ScriptViewer_base", new[] { typeof(GameSceneManager), typeof(Loading), typeof(HeaderManager) } },
	};

	/// <summary>Scene name → the objects its scene file holds that the code finds by name and no field names, each
	/// "Name [Class ...]": a root object of that name with those components; made before the root controller.</summary>
	public static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]>
	{
		{ "MusicDataEditor", new[] { "Canvas TapButtonInfo", "00_Easy", "10_Normal", "20_Hard" } },
	};

	/// <summary>Class.field → what the scene file gives that serialized field beyond the plainest filling: "hidden"
	/// (the object starts inactive), a number (that many entries in a list or array, each a child named after the
	/// field and its index, or a blank asset of that name), class names (the components on a GameObject, or on a
	/// component field's object; for a list or array, one entry each, a child carrying that class) or
	/// "=value" (a plain value: a text, a number, an enum by name). A root controller's class alone → the components
	/// beside it on its object.</summary>
	public static readonly Dictionary<string, string> SceneFields = new Dictionary<string, string>
	{
		{ "TitleController.Level5IDStatusList", "3" },
		{ "TitleController.Level5IDButton", "Button UIButtonClickMotion" },
		{ "TitleSaveDataController.SaveDataDialogBase", "hidden" },
		{ "Level5IDLinkController.DialogBases", "6" },
		{ "Level5IDLinkController.TitleTexts", "6" },
		{ "HomeYoukaiController.YoukaiSmallSizeTransFormList", "5" },
		{ "HomeYoukaiController.YoukaiMediumSizeTransFormList", "5" },
		{ "HomeYoukaiController.YoukaiLargeSizeTransFormList", "5" },
		{ "ScriptViewer.TextButtonScenario", "8" },
		{ "DialogInputNickName.OkButton", "Button UIButtonClickMotion UIButtonClickSound" },
		{ "SceneMusicDataEditor.m_bgmNumber", "=UTA_002" },
		{ "TapButtonInfo.tapImage", "32" },
		{ "TapButtonInfo.tapOn", "32" },
		{ "TapButtonInfo.tapOff", "32" },
		{ "testStageAudYoukai", "Rigidbody" },
		{ "testStageAudYoukai.Bullet", "testStageAttack StageCollisionAttackInfo" },
		{ "AppealWazaAttack.Hits", string.Join(" ", Enumerable.Repeat("StageCollisionAttackInfo", (int)AppealWazaAttack.AppealWazaAttackType.Max)) },
		{ "ScriptViewer_base.FilePath", "=Test/ScriptData" },
		{ "ScriptViewer_base.NodeObject", "Text" },
	};

	/// <summary>Frames a player takes between two taps read from a file or pipe (the stand-in's clock runs 60 frames
	/// a second); the title's intro takes up to 30 seconds.</summary>
	public const int TapIntervalFrames = 2400;

	/// <summary>Frames the game runs on after the input has ended and the last tap was taken.</summary>
	public const int SettleFrames = 1200;

	/// <summary>Points the engine at the folders, hooks the scene table and loads Title (or the named scene, as the
	/// Unity editor plays a scene the game never loads).</summary>
	public static void Boot(string assetsPath, string savePath, string sceneName = null)
	{
		EngineHost.Configure(assetsPath, savePath);
		EngineHost.SerializedFieldResolver = FillSceneField;
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.LoadScene(sceneName ?? GameSceneName.Title.ToString());
	}

	/// <summary>The current scene's root controller, until it reports itself ready.</summary>
	private static SceneBase sceneRoot;

	/// <summary>Logs once when the current scene's root controller reports itself ready.</summary>
	private static void LogSceneReady()
	{
		if (sceneRoot != null && sceneRoot.IsReadyScene)
		{
			Debug.Log("Start: scene " + SceneManager.GetActiveScene().name + " ready");
			sceneRoot = null;
		}
	}

	private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		Type[] managers;
		if (SceneManagers.TryGetValue(scene.name, out managers))
		{
			foreach (Type manager in managers)
			{
				if (UnityEngine.Object.FindObjectOfType(manager) == null)
				{
					EngineHost.CreateSceneObject(manager);
				}
			}
		}
		string[] objects;
		if (SceneObjects.TryGetValue(scene.name, out objects))
		{
			foreach (string given in objects)
			{
				string[] words = given.Split(new[] { ' ' }, 2);
				AddComponents(new GameObject(words[0]), words.Length > 1 ? words[1] : null);
			}
		}
		Type controller;
		if (SceneControllers.TryGetValue(scene.name, out controller))
		{
			Component root = EngineHost.CreateSceneObject(controller);
			string beside;
			if (SceneFields.TryGetValue(controller.Name, out beside))
			{
				AddComponents(root.gameObject, beside);
			}
			ApplySceneFields(root);
			sceneRoot = root as SceneBase;
		}
		else
		{
			Debug.LogWarning("Start: no controller for scene " + scene.name);
		}
	}

	private static void ApplySceneFields(Component root)
	{
		foreach (Component component in root.GetComponentsInChildren<Component>(true))
		{
			for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
				{
					string given;
					if (!SceneFields.TryGetValue(type.Name + "." + field.Name, out given))
					{
						continue;
					}
					if (given == "hidden")
					{
						object value = field.GetValue(component);
						(value as GameObject ?? ((Component)value).gameObject).SetActive(false);
					}
					else if (given.StartsWith("="))
					{
						field.SetValue(component, ParseValue(field.FieldType, given.Substring(1)));
					}
				}
			}
		}
	}

	/// <summary>A tap's argument or a scene field's value as the given type (an enum by name).</summary>
	private static object ParseValue(Type type, string text)
	{
		return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type);
	}

	private static object FillSceneField(Component component, FieldInfo field)
	{
		string given;
		int count;
		if (!SceneFields.TryGetValue(field.DeclaringType.Name + "." + field.Name, out given) || given == "hidden" || given.StartsWith("="))
		{
			return null;
		}
		bool isCount = int.TryParse(given, out count);
		if (!isCount && !field.FieldType.IsArray && !field.FieldType.IsGenericType)
		{
			GameObject made = AddComponents(NewChild(component, field.Name), given);
			return typeof(Component).IsAssignableFrom(field.FieldType) ? (object)made.GetComponent(field.FieldType) : made;
		}
		string[] classes = isCount ? new string[count] : given.Split(' ');
		Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
		IList list = field.FieldType.IsArray ? Array.CreateInstance(element, classes.Length) : (IList)Activator.CreateInstance(field.FieldType);
		for (int i = 0; i < classes.Length; i++)
		{
			object entry;
			if (element != typeof(GameObject) && !typeof(Component).IsAssignableFrom(element))
			{
				// art (sprites…): the blank placeholder the engine gives for art it does not find
				entry = Resources.Load(field.Name + i, element);
			}
			else
			{
				// a child carrying the entry's class (the given one, else the element's own)
				bool plain = element == typeof(GameObject) || element == typeof(Transform);
				GameObject child = AddComponents(NewChild(component, field.Name + i), classes[i] ?? (plain ? null : element.FullName));
				entry = element == typeof(GameObject) ? child : element == typeof(Transform) ? (object)child.transform : child.GetComponent(element);
			}
			if (field.FieldType.IsArray)
			{
				list[i] = entry;
			}
			else
			{
				list.Add(entry);
			}
		}
		return list;
	}

	/// <summary>Adds the named component classes (space-separated; none for null) to the object, each filled as a
	/// scene gives it.</summary>
	private static GameObject AddComponents(GameObject made, string classNames)
	{
		foreach (string name in (classNames ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			EngineHost.FillSerializedFields(made.AddComponent(FindType(name)));
		}
		return made;
	}

	private static GameObject NewChild(Component parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>Does what the button wired to "Class.Method [argument]" does; false while no active component of
	/// that class is there to take it. A view that several windows hold is named through its window's field,
	/// "Class.Field.Method".</summary>
	public static bool Tap(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		int dot = words[0].LastIndexOf('.');
		if (dot <= 0)
		{
			throw new ArgumentException("a tap is Class.Method [argument]: " + line);
		}
		string className = words[0].Substring(0, dot);
		string methodName = words[0].Substring(dot + 1);
		if (className == "KeyCode")
		{
			// a key the player holds for one frame, or for the given number of frames
			EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), methodName), words.Length > 1 ? int.Parse(words[1]) : 1);
			Debug.Log("Start: key " + line);
			return true;
		}
		int fieldDot = className.IndexOf('.');
		Type type = FindType(fieldDot > 0 ? className.Substring(0, fieldDot) : className);
		Behaviour target = null;
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(type))
		{
			Behaviour behaviour = found as Behaviour;
			if (behaviour != null && behaviour.isActiveAndEnabled)
			{
				target = behaviour;
				break;
			}
		}
		if (target == null)
		{
			return false;
		}
		if (fieldDot > 0)
		{
			target = (Behaviour)type.GetField(className.Substring(fieldDot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
			type = target.GetType();
		}
		// a scene's button may call a handler that is not public (e.g. MenuPadListController.OnClick(MenuCategory))
		MethodInfo method = null;
		for (Type declaring = type; declaring != null && method == null; declaring = declaring.BaseType)
		{
			foreach (MethodInfo candidate in declaring.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (candidate.Name == methodName && (words.Length > 1) == (candidate.GetParameters().Length > 0))
				{
					method = candidate;
					break;
				}
			}
		}
		if (method == null)
		{
			throw new ArgumentException("no method " + line);
		}
		ParameterInfo[] parameters = method.GetParameters();
		object[] arguments = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			if (i == 0 && words.Length > 1)
			{
				arguments[i] = ParseValue(parameters[i].ParameterType, words[1]);
			}
			else
			{
				arguments[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null;
			}
		}
		Debug.Log("Start: tap " + line);
		try
		{
			method.Invoke(target, arguments);
		}
		catch (TargetInvocationException e)
		{
			// as a button's handler, an exception is logged and the game goes on
			Debug.LogException(e.InnerException);
		}
		return true;
	}

	private static Type FindType(string name)
	{
		Type type = EngineHost.FindComponentType(name);
		if (type == null)
		{
			throw new ArgumentException("no class " + name);
		}
		return type;
	}

	public static int Main(string[] args)
	{
		Boot(null, null, args.Length > 0 ? args[0] : null);
		ConcurrentQueue<string> taps = new ConcurrentQueue<string>();
		bool inputEnded = false;
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length > 0)
				{
					taps.Enqueue(line);
				}
			}
			inputEnded = true;
		});
		reader.IsBackground = true;
		reader.Start();

		string pending = null;
		int quietFrames = 0;
		// typed taps are taken as soon as they can be; scripted ones at a player's pace (GAME_TAP_FRAMES, a scene
		// played against its music needs a quicker one)
		string pace = Environment.GetEnvironmentVariable("GAME_TAP_FRAMES");
		int interval = !Console.IsInputRedirected ? 0 : string.IsNullOrEmpty(pace) ? TapIntervalFrames : int.Parse(pace);
		while (!EngineHost.IsQuitRequested)
		{
			if (pending == null)
			{
				taps.TryDequeue(out pending);
			}
			if (pending != null && quietFrames >= interval && Tap(pending))
			{
				pending = null;
				quietFrames = 0;
			}
			EngineHost.RunFrame();
			LogSceneReady();
			quietFrames++;
			// a tap that nothing takes ends the run once the input has ended, with the taps still waiting behind it
			if (inputEnded && (pending != null || taps.IsEmpty) && quietFrames >= (pending == null ? SettleFrames : interval + SettleFrames))
			{
				if (pending != null)
				{
					Debug.LogWarning("Start: nothing took the tap " + pending + (taps.IsEmpty ? string.Empty : "; not taken after it: " + string.Join(", ", taps)));
				}
				break;
			}
			if (!Console.IsInputRedirected)
			{
				Thread.Sleep(1000 / 60);
			}
		}
		return 0;
	}
}
