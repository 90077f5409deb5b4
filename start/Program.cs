// The start program: it plays the part of the Unity player around the game's scripts and no more. It points the
// engine stand-in's folders at the repo's Assets/ and at the save folder, answers each scene load by creating the
// scene's root controller (scene files are not written) and, for Title, the managers that scene holds, with what the
// scene files would give their serialized fields beyond the engine's plainest filling, loads Title and runs frames
// until the game quits.
// A player's tap is a line on standard input, "Class.Method [argument]": it calls that method on the active component
// of that class, as the button wired to it would.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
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
	};

	/// <summary>Scene name → the managers with serialized references that its scene file would hold and no code
	/// loads (Singleton keeps them across scenes); made before the root controller, each only once.</summary>
	public static readonly Dictionary<string, Type[]> SceneManagers = new Dictionary<string, Type[]>
	{
		{ "Title", new[] { typeof(GameSceneManager), typeof(Loading), typeof(HeaderManager) } },
	};

	/// <summary>Class.field → what the scene file gives that serialized field beyond the plainest filling: "hidden"
	/// (the object starts inactive), a number (that many entries in a list or array, each a child named after the
	/// field and its index), followed by class names that each entry carries too, class names (the components on a
	/// GameObject, or on the object of a component field; their references to the owner are the owner) or "=path"
	/// (what the owner's members on that path already hold, e.g. the same object another field was given; for a
	/// component field or an array, the component or components of that type that object carries; left unassigned
	/// where there is none) or "none" (left unassigned). "Prefab/Class.field" gives it only in that prefab (or scene
	/// root), before the plain key.</summary>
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
		{ "HeaderManager.MenuControlelr", "=HeaderControlelr.MenuButton" },
		{ "MenuButtonController.MenuPlaneTransform", "=transform.parent" },
		{ "MenuPadController.MenuPlaneObj", "MenuPadListController Animator MenuPadAnimatorController" },
		{ "MenuPadController.MenuListController", "=MenuPlaneObj" },
		{ "MenuPadController.MenuAnimators", "=MenuPlaneObj" },
		{ "MenuPadListController.MenuPadItemUIControllerList", "9 MenuPadItemUIView Image Button UIButtonClickMotion Animator" },
		{ "MenuPadListController.CloseButton", "Button UIButtonClickMotion" },
		{ "MenuPadListController.HintMarks", "5 Image" },
		{ "MenuPadListController.HintMarkIcons", "5" },
		{ "MissionController.AllGetbutton", "Button UIButtonClickMotion UIButtonClickSound" },
		{ "MissionListController.MissionItemUIList", "4" },
		{ "MissionListController.HintMarkList", "5" },
		{ "YoukaiGetAnimationController.GetYoukaiController", "hidden" },
		{ "YoukaiGetAnimationController.GetMedalController", "hidden" },
		{ "MissionGetYoukaiController.AttributeIconObjects", "3" },
		{ "MissionGetYoukaiController.InstrumentIconRarityBgObjects", "4" },
		{ "MissionGetYoukaiController.InstrumentIconObjects", "7" },
		{ "MissionGetYoukaiController.AttributeBgObjects", "3" },
		{ "MissionGetYoukaiController.AttributeFrameObjects", "3" },
		{ "MissionGetYoukaiController.RarityFrameObjects", "4" },
		{ "DialogMissionDescriptionProView.Panel", "4" },
		{ "DialogMissionDescriptionProView.MusicDifficultyImageRefList", "3" },
		{ "DialogMissionDescriptionProView.MusicDifficultyImageList", "2" },
		{ "Canvas_GetItem/SerifWindowController.YesButton", "none" },
		{ "Canvas_GetItem/SerifWindowController.NoButton", "none" },
		{ "ShopController.ShopScrollContent", "ScrollRect" },
		{ "ShopListItemUIController.MusicView", "=gameObject" },
		{ "ShopListItemUIController.ListenView", "=gameObject" },
		{ "ShopListItemUIController.YoukaiView", "=gameObject" },
		{ "ShopListItemUIController.ItemView", "=gameObject" },
		{ "MusicCollectionListController.UIControllerList", "7 MusicCollectionListItemUIView" },
		{ "MusicCollectionListController.DetailButton", "Button Image UIButtonClickMotion UIButtonClickSound" },
		{ "MusicCollectionListController.SortStatusObjects", "3" },
		{ "MusicCollectionListController.JacketButtonTexts", "7" },
		{ "MusicCollectionListItemUIView.SelcetPanels", "2" },
		{ "MusicCollectionListItemUIView.DiffcultyNotes", "3" },
		{ "ArtistYoukaiCardController.AttributeIconObjects", "3" },
		{ "ArtistYoukaiCardController.InstrumentIconRarityBgObjects", "4" },
		{ "ArtistYoukaiCardController.InstrumentIconObjects", "7" },
		{ "ArtistYoukaiCardController.LovelyBaseObjcts", "4" },
		{ "ArtistYoukaiCardController.CoolBaseObjects", "4" },
		{ "ArtistYoukaiCardController.WildBaseObjects", "4" },
		{ "ArtistYoukaiCardController.SplashObjects", "3" },
		{ "ArtistYoukaiCardController.AttributeBgObjects", "3" },
		{ "ArtistYoukaiCardController.AttributeFrameObjects", "3" },
		{ "ArtistYoukaiCardController.RarityFrameObjects", "4" },
	};

	/// <summary>Class → the animator state whose clip ends by deactivating the object that carries the animator and
	/// that class (clips are not written; the engine's animator reports each state played through at once).</summary>
	public static readonly Dictionary<string, string> DeactivatingStates = new Dictionary<string, string>
	{
		{ "MenuPadAnimatorController", "IsClose" },
	};

	/// <summary>Frames a player takes between two taps read from a file or pipe (the stand-in's clock runs 60 frames
	/// a second); the title's intro takes up to 30 seconds.</summary>
	public const int TapIntervalFrames = 2400;

	/// <summary>Frames the game runs on after the input has ended and the last tap was taken.</summary>
	public const int SettleFrames = 1200;

	/// <summary>Points the engine at the folders, hooks the scene table and loads Title.</summary>
	public static void Boot(string assetsPath, string savePath)
	{
		EngineHost.Configure(assetsPath, savePath);
		EngineHost.SerializedFieldResolver = FillSceneField;
		EngineHost.AnimatorStateEntered = EndAnimatorState;
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.LoadScene(GameSceneName.Title.ToString());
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
		Type controller;
		if (SceneControllers.TryGetValue(scene.name, out controller))
		{
			sceneRoot = EngineHost.CreateSceneObject(controller) as SceneBase;
		}
		else
		{
			Debug.LogWarning("Start: no controller for scene " + scene.name);
		}
	}

	private static void EndAnimatorState(Animator animator, string state)
	{
		foreach (KeyValuePair<string, string> deactivating in DeactivatingStates)
		{
			if (deactivating.Value == state && animator.GetComponent(FindType(deactivating.Key)) != null)
			{
				animator.gameObject.SetActive(false);
			}
		}
	}

	private static object FillSceneField(Component component, FieldInfo field)
	{
		string given;
		int count;
		string key = field.DeclaringType.Name + "." + field.Name;
		if (!SceneFields.TryGetValue(component.transform.root.name + "/" + key, out given) && !SceneFields.TryGetValue(key, out given))
		{
			return null;
		}
		if (given == "hidden")
		{
			// made as the plainest filling makes it, inactive in the scene or prefab: no life cycle until shown
			GameObject hidden = NewChild(component, field.Name);
			hidden.SetActive(false);
			if (field.FieldType == typeof(GameObject))
			{
				return hidden;
			}
			AddSceneComponents(hidden, component, new[] { field.FieldType.Name });
			return hidden.GetComponent(field.FieldType);
		}
		if (given == "none")
		{
			return EngineHost.Unassigned;
		}
		if (given.StartsWith("="))
		{
			object found = component;
			foreach (string name in given.Substring(1).Split('.'))
			{
				found = Member(found, name);
			}
			GameObject carrier = found as GameObject;
			if (carrier != null && field.FieldType.IsArray)
			{
				Component[] carried = carrier.GetComponents(field.FieldType.GetElementType());
				Array array = Array.CreateInstance(field.FieldType.GetElementType(), carried.Length);
				Array.Copy(carried, array, carried.Length);
				return array;
			}
			if (carrier != null && field.FieldType != typeof(GameObject))
			{
				found = carrier.GetComponent(field.FieldType);
			}
			return found ?? EngineHost.Unassigned;
		}
		string[] names = given.Split(' ');
		if (!int.TryParse(names[0], out count))
		{
			GameObject made = NewChild(component, field.Name);
			AddSceneComponents(made, component, names);
			return typeof(Component).IsAssignableFrom(field.FieldType) ? made.GetComponent(field.FieldType) : (object)made;
		}
		Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
		IList list = field.FieldType.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(field.FieldType);
		for (int i = 0; i < count; i++)
		{
			GameObject child = NewChild(component, field.Name + i);
			object entry = child;
			if (element == typeof(Transform))
			{
				entry = child.transform;
			}
			else if (element != typeof(GameObject))
			{
				names[0] = element.Name;
				AddSceneComponents(child, component, names);
				entry = child.GetComponent(element);
			}
			else
			{
				AddSceneComponents(child, component, names[1..]);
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

	/// <summary>Adds the named components to the object, then fills each, its references to the owner being the owner.</summary>
	private static void AddSceneComponents(GameObject made, Component owner, string[] names)
	{
		List<Component> added = new List<Component>();
		foreach (string name in names)
		{
			added.Add(made.AddComponent(FindType(name)));
		}
		foreach (Component component in added)
		{
			for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
				{
					if (field.FieldType == owner.GetType() && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
					{
						field.SetValue(component, owner);
					}
				}
			}
			EngineHost.FillSerializedFields(component);
		}
	}

	/// <summary>The value of the field or property of that name on the object.</summary>
	private static object Member(object owner, string name)
	{
		for (Type type = owner.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (field != null)
			{
				return field.GetValue(owner);
			}
			PropertyInfo property = type.GetProperty(name, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (property != null)
			{
				return property.GetValue(owner);
			}
		}
		throw new ArgumentException("no member " + name + " on " + owner.GetType().Name);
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
		int fieldDot = className.IndexOf('.');
		Type type = FindType(fieldDot > 0 ? className.Substring(0, fieldDot) : className);
		string methodName = words[0].Substring(dot + 1);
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
			Type parameterType = parameters[i].ParameterType;
			if (i == 0 && words.Length > 1)
			{
				arguments[i] = parameterType.IsEnum ? Enum.Parse(parameterType, words[1]) : Convert.ChangeType(words[1], parameterType);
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
		Boot(null, null);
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
		// typed taps are taken as soon as they can be; scripted ones at a player's pace
		int interval = Console.IsInputRedirected ? TapIntervalFrames : 0;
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
