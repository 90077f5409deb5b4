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
	};

	/// <summary>Scene name → the managers with serialized references that its scene file would hold and no code
	/// loads (Singleton keeps them across scenes); made before the root controller, each only once.</summary>
	public static readonly Dictionary<string, Type[]> SceneManagers = new Dictionary<string, Type[]>
	{
		{ "Title", new[] { typeof(GameSceneManager), typeof(Loading), typeof(HeaderManager) } },
	};

	/// <summary>Class.field → what the scene file gives that serialized field beyond the plainest filling: "hidden"
	/// (the object starts inactive), "self" (the component of that type on the same object), "apart" (a component on
	/// an object of its own at the scene's root, which stays shown when this one is hidden), "=path" (what the owner's
	/// members on that path hold, e.g. the content of its scroll view's snap controller), a number (that many
	/// entries in a list or array, each a child named after the field and its index, then the class names added to
	/// each) or class names (the components on a GameObject, or on a component field's object).</summary>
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
		{ "HeaderStatus.TitleObjects", "3" },
		{ "SceneCommonUIController.CommonBackButton", "Image Button UIButtonClickMotion UIButtonClickSound" },
		{ "cScrollRectSnapController.m_PrevButtonObject", "Button UIButtonClickMotion" },
		{ "cScrollRectSnapController.m_NextButtonObject", "Button UIButtonClickMotion" },
		{ "ArtistYoukaiCatalogController.ScrollContent", "=PageControlBase.ScrollRectSnapController.m_ScrollContent" },
		{ "ArtistYoukaiCatalogController.CommonUIController", "apart" },
		{ "ArtistYoukaiCatalogController.InformationController", "apart" },
		{ "ArtistYoukaiCatalogController.SortKeyIconList", "7" },
		{ "ArtistYoukaiCatalogController.SortByIconList", "14" },
		{ "ArtistYoukaiCatalogView.LevelCounters", "3" },
		{ "ArtistYoukaiCatalogView.PerformanceCounters", "4" },
		{ "ArtistYoukaiCatalogView.TechniqueCounters", "4" },
		{ "ArtistYoukaiCatalogView.HpCounters", "4" },
		{ "ArtistYoukaiCatalogView.YoukaiTotalCounters", "3" },
		{ "ArtistYoukaiCatalogView.CounterSprites", "10" },
		{ "ArtistYoukaiCatalogView.DetailButton", "Button UIButtonClickSound" },
		{ "ArtistYoukaiCatalogUIListController.IconList", "15" },
		{ "ArtistYoukaiSortController.SortKeyButtonMasks", "7" },
		{ "ArtistYoukaiSortController.SortByButtonMasks", "2" },
		{ "ArtistYoukaiFilterController.FilterAttributeIconMasks", "3" },
		{ "ArtistYoukaiFilterController.FilterInstrumentIconMasks", "7" },
		{ "ItemCatalogController.DecisionButton", "Button UIButtonClickMotion" },
		{ "ItemCatalogController.ItemListPosList", "8" },
		{ "ItemCatalogExpView.MaxLevelNumberList", "2" },
		{ "ItemCatalogExpView.ParamterCountList", "6" },
		{ "ItemCatalogExpView.PredictionParamterCountBaseList", "6" },
		{ "ItemCatalogExpView.PredictionParamterCountList", "6" },
		{ "ItemCatalogExpView.StockExpBallCountTextList", "4" },
		{ "ItemCatalogExpView.SelectedExpBallCountTextList", "4" },
		{ "ItemCatalogExpController.PlusButtonList", "4" },
		{ "ItemCatalogExpController.MinusButtonList", "4" },
		{ "ItemCatalogExpController.SelectAllButtonList", "4 Image UIButtonClickSound" },
		{ "ItemCatalogExpController.SelectAllButtonTextImageList", "4" },
		{ "ItemCatalogExpController.ResetButtonList", "4 Image UIButtonClickSound" },
		{ "ItemCatalogExpController.ResetButtonTextImageList", "4" },
		{ "ItemCatalogSkillUpUIController.CurrentSkillMaxLevelNumberList", "2" },
		{ "ItemCatalogSkillUpUIController.CurrentSkillLevelNumberList", "2" },
		{ "ItemCatalogSkillUpUIController.AfterSkillMaxLevelNumberList", "2" },
		{ "ItemCatalogSkillUpUIController.AfterSkillLevelNumberList", "2" },
		{ "ItemCatalogSkillUpUIController.ItemCountList", "2" },
		{ "ItemCatalogSkillUpUIController.ItemNameTextList", "2" },
		{ "ItemCatalogSkillUpUIController.AppealSkillDescriptionText", "2" },
		{ "ItemCatalogSkillUpUIController.BeforeCostObjcts", "5" },
		{ "ItemCatalogSkillUpUIController.BeforeCostAnimators", "5" },
		{ "ItemCatalogSkillUpUIController.AfterCostObjects", "5" },
		{ "ItemCatalogSkillUpUIController.LevelUpObjcts", "2" },
		{ "ItemCatalogSkillUpUIController.SkillUpUIPanel", "2" },
		{ "ItemCatalogSkillUpUIController.SkillUpUiPanelAnimators", "2" },
		{ "ItemCatalogSkillUpUIController.UseButtonList", "2 UIButtonClickMotion UIButtonClickSound" },
		{ "DialogItemCatalogWindowController.MessagePanelList", "3" },
		{ "DialogItemCatalogWindowView.DialogMessageTextList", "3" },
		{ "MedalYoukaiCatalogController.ScrollContent", "=ScrollRectSnapController.m_ScrollContent" },
		{ "MedalYoukaiCatalogView.TribeImages", "9" },
		{ "MedalYoukaiCatalogView.RankImages", "6" },
		{ "MedalYoukaiCatalogUIListController.IconList", "12" },
		{ "MedalYoukaiCardTapEvent.MedalYoukaiView", "self" },
		{ "MedalYoukaiCatalogMedalUIView.MedalObj", "hidden" },
		{ "MedalYoukaiCatalogMedalUIView.SelectMask", "hidden" },
		{ "MedalYoukaiCatalogMedalUIView.NewObj", "hidden" },
		{ "MedalYoukaiCatalogMedalUIView.MedalNoSprites", "12" },
		{ "MedalYoukaiCatalogPageJumpController.TapOffButtonObjects", "9" },
		{ "MedalYoukaiCatalogPageJumpController.TapOnButtonObjects", "9" },
		{ "ArtistYoukaiInformationView.LevelCounters", "3" },
		{ "ArtistYoukaiInformationView.MaxLevelCounters", "3" },
		{ "ArtistYoukaiInformationView.PerformanceCounters", "4" },
		{ "ArtistYoukaiInformationView.TechniqueCounters", "4" },
		{ "ArtistYoukaiInformationView.HpCounters", "4" },
		{ "ArtistYoukaiInformationView.AgilityCounters", "4" },
		{ "ArtistYoukaiInformationView.DefenceCounters", "4" },
		{ "ArtistYoukaiInformationView.CounterSprites", "10" },
		{ "ArtistYoukaiInformationView.AttributeIconObjects", "3" },
		{ "ArtistYoukaiInformationView.InstrumentIconRarityBgObjects", "4" },
		{ "ArtistYoukaiInformationView.InstrumentIconObjects", "7" },
		{ "ArtistYoukaiInformationView.WazaSouls", "5" },
		{ "ArtistYoukaiInformationView.InstrumentSelectButtonControllers", "4" },
		{ "ArtistYoukaiCardTapEvent.ArtistCard", "self" },
		{ "ArtistYoukaiCardController.AttributeIconObjects", "3" },
		{ "ArtistYoukaiCardController.InstrumentIconRarityBgObjects", "4" },
		{ "ArtistYoukaiCardController.InstrumentIconObjects", "7" },
		{ "ArtistYoukaiCardController.LevelTextControllerList", "3" },
		{ "ArtistYoukaiCardController.LovelyBaseObjcts", "4" },
		{ "ArtistYoukaiCardController.CoolBaseObjects", "4" },
		{ "ArtistYoukaiCardController.WildBaseObjects", "4" },
		{ "ArtistYoukaiCardController.SplashObjects", "3" },
		{ "ArtistYoukaiCardController.AttributeBgObjects", "3" },
		{ "ArtistYoukaiCardController.AttributeFrameObjects", "3" },
		{ "ArtistYoukaiCardController.RarityFrameObjects", "4" },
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
			Component root = EngineHost.CreateSceneObject(controller);
			HideSceneObjects(root);
			sceneRoot = root as SceneBase;
		}
		else
		{
			Debug.LogWarning("Start: no controller for scene " + scene.name);
		}
	}

	private static void HideSceneObjects(Component root)
	{
		foreach (Component component in root.GetComponentsInChildren<Component>(true))
		{
			for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
				{
					string given;
					if (SceneFields.TryGetValue(type.Name + "." + field.Name, out given) && given == "hidden")
					{
						object value = field.GetValue(component);
						(value as GameObject ?? ((Component)value).gameObject).SetActive(false);
					}
				}
			}
		}
	}

	private static object FillSceneField(Component component, FieldInfo field)
	{
		string given;
		int count;
		if (!SceneFields.TryGetValue(field.DeclaringType.Name + "." + field.Name, out given) || given == "hidden" && field.FieldType != typeof(GameObject))
		{
			return null;
		}
		if (given == "hidden")
		{
			// made hidden (a prefab's; a scene's hidden objects are hidden once the scene is made)
			GameObject hidden = NewChild(component, field.Name);
			hidden.SetActive(false);
			return hidden;
		}
		if (given == "self")
		{
			return component.GetComponent(field.FieldType);
		}
		if (given == "apart")
		{
			return EngineHost.CreateSceneObject(field.FieldType);
		}
		if (given.StartsWith("="))
		{
			// what the owner's members on that path hold; one not filled yet is made first, as the plainest filling would
			object found = component;
			foreach (string name in given.Substring(1).Split('.'))
			{
				FieldInfo member = found.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (member.GetValue(found) == null)
				{
					GameObject made = NewChild((Component)found, name);
					AddComponents(made, new[] { member.FieldType.Name });
					member.SetValue(found, made.GetComponent(member.FieldType));
				}
				found = member.GetValue(found);
			}
			return found;
		}
		string[] words = given.Split(' ');
		if (!int.TryParse(words[0], out count))
		{
			GameObject made = NewChild(component, field.Name);
			AddComponents(made, words);
			return typeof(Component).IsAssignableFrom(field.FieldType) ? (object)made.GetComponent(field.FieldType) : made;
		}
		Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
		IList list = field.FieldType.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(field.FieldType);
		for (int i = 0; i < count; i++)
		{
			GameObject child = element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element) ? NewChild(component, field.Name + i) : null;
			object entry = child;
			if (child == null)
			{
				// art (a sprite...): the engine's blank placeholder under that name
				entry = Resources.Load(field.Name + i, element);
			}
			else if (element == typeof(Transform))
			{
				entry = child.transform;
			}
			else if (element != typeof(GameObject))
			{
				entry = child.AddComponent(element);
				EngineHost.FillSerializedFields((Component)entry);
			}
			if (child != null)
			{
				AddComponents(child, words.Skip(1));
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

	private static void AddComponents(GameObject made, IEnumerable<string> names)
	{
		foreach (string name in names)
		{
			EngineHost.FillSerializedFields(made.AddComponent(FindType(name)));
		}
	}

	private static GameObject NewChild(Component parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>Does what the button wired to "Class.Method [argument]" does; false while no active component of
	/// that class is there to take it. A view that several windows hold is named through its window's field,
	/// "Class.Field.Method"; the n-th active one of a list's entries (from 0, in the order they were made) is
	/// "Class[n].Method".</summary>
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
		string[] classIndex = (fieldDot > 0 ? className.Substring(0, fieldDot) : className).Split('[', ']');
		int skip = classIndex.Length > 1 ? int.Parse(classIndex[1]) : 0;
		Type type = FindType(classIndex[0]);
		string methodName = words[0].Substring(dot + 1);
		Behaviour target = null;
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(type))
		{
			Behaviour behaviour = found as Behaviour;
			if (behaviour != null && behaviour.isActiveAndEnabled && skip-- == 0)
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
