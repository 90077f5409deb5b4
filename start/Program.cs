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
		{ "LiveRhythm", new[] { typeof(HeaderManager) } },
		{ "LiveBattle", new[] { typeof(HeaderManager) } },
	};

	/// <summary>Class.field → what the scene file gives that serialized field beyond the plainest filling: "hidden"
	/// (the object starts inactive), a number (that many entries in a list or array, each a child named after the
	/// field and its index, or a blank asset of that name), class names (the components on a GameObject; for a list
	/// or array, one entry each, a child carrying that class, "GameObject" a plain child, "-" an empty slot) or
	/// "in Name" (the field's object sits under a child of that name).</summary>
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
		{ "MusicGameBase.SpriteRedRings", "3" },
		{ "MusicGameBase.SpriteBlueRings", "3" },
		{ "MusicGameBase.SpriteAppearRings", "3" },
		{ "MusicGameBase.SpriteLongRings", "4" },
		{ "MusicGameBase.SpriteFlickRings", "3" },
		{ "MusicGameBase.SpriteManyRings", "4" },
		{ "MusicGameBase.InstantiatedPrefabs", "TapEffectController TapRingController LongTapController ManyTapController FlickController TapScoreController MessageClearController MessageFullComboController BossNameController MessageYouiController MessageStartController ScorePointOnceController ButtonBarController GameObject GameObject" },
		{ "MusicGameBase.InstantiatedEffects", "5" },
		{ "MusicGameBase.DebugTextBgm", "in DebugMenuBgmTime" },
		{ "MusicGameBase.ImageTapBases", "95" },
		{ "MusicGameBase.DrawButtonOmenControllers", "95" },
		{ "MusicGameBase.ImageTapNumbers", "95" },
		{ "MusicGameBase.ImageTapNumberTens", "95" },
		{ "MusicGameBase.ImageTapNumberOnes", "95" },
		{ "MusicGameBase.SpriteButtonNumbers", "10" },
		{ "MusicGameBase.ImageTapButtonWazas", "10" },
		{ "MusicGameBase.ImageManyTapEtcs", "10" },
		{ "MusicGameBase.ImageManyTapCounts", "10" },
		{ "MusicGameBase.SpriteManyNums", "10" },
		{ "MusicGameBase.ImageFlickCircles", "10" },
		{ "MusicGameBase.FlickNumberBases", "10" },
		{ "MusicGameBase.SpriteFlickOns", "2" },
		{ "MusicGameBase.SpriteFlickOffs", "2" },
		{ "MusicGameBase.SpriteScores", "4" },
		{ "MusicGameBase.SpriteMedalRanks", "5" },
		{ "MusicGameBase.SkillInfoController", "5" },
		{ "MusicGameBase.CharaAttributeSprites", "6" },
		{ "MusicGameBase.CharaAttributeWakuSprites", "6" },
		{ "MusicGameBase.CharaAttributeEyeSprites", "6" },
		{ "MusicGameBase.ImageScoreSmalls", "7" },
		{ "MusicGameBase.SpriteScoreNums", "10" },
		{ "MusicGameBase.VerifyTexts", "3" },
		{ "Live.TutorialHandPrefabs", "3" },
		{ "TapEffectsManager.Controllers", "20" },
		{ "TapScoreEffectsManager.Controllers", "20" },
		{ "ScorePointOnceController.ImageScores", "7" },
		{ "ScorePointOnceController.SpriteNums", "10" },
		{ "ComboScorePlusEffect.ImageScores", "7" },
		{ "ComboScorePlusEffect.SpriteNums", "10" },
		{ "LongTapController.TapOff", "3" },
		{ "LongTapController.TapOn", "3" },
		{ "LongTapController.RingZone", "3" },
		{ "ComboController.ImageCombos", "3" },
		{ "ComboController.SpriteComboNums", "10" },
		{ "ClearGaugeController.RankAnim", "5" },
		{ "YoukiGaugeController.Gauges", "4" },
		{ "YoukiGaugeController.ImageOns", "4" },
		{ "YoukiGaugeController.ImageOnGreens", "4" },
		{ "YoukiGaugeController.ImageFulls", "4" },
		{ "LiveResultController.YoukaiControllers", "5" },
		{ "LiveResultController.ExpControllers", "2" },
		{ "LiveResultController.GpControllers", "2" },
		{ "LiveResultController.PaperEffectList", "4" },
		{ "LiveResultController.RewardItemPanel", "2" },
		{ "LiveResultController.ItemControllerList", "10" },
		{ "LiveResultController.ItemPanelPageIconBase", "2" },
		{ "LiveResultController.ItemPanelPageIcon", "2" },
		{ "LiveResultController.LiveRhythmResultPage1s", "2" },
		{ "LiveResultController.LiveRhythmResultPage2s", "2" },
		{ "LiveResultController.ScoreControllers", "2" },
		{ "LiveResultController.ComboControllers", "2" },
		{ "LiveResultController.CumulativeClearControllers", "2" },
		{ "LiveResultController.LiveRhytymWinBgInkObjs", "3" },
		{ "LiveResultController.LiveRhytymLoseBgInkObjs", "3" },
		{ "LiveResultController.LiveRhythmClaerStampPanels", "2" },
		{ "LiveResultController.ScoreAchieveStars", "5" },
		{ "LiveResultController.ComboAchieveStars", "5" },
		{ "LiveResultController.ClearAchieveStars", "5" },
		{ "LiveResultController.TapResultControllers", "2" },
		{ "LiveResultController.LiveBattleResultPage1s", "2" },
		{ "LiveResultController.LiveBattleResultPage2s", "2" },
		{ "LiveResultController.Achieve1PanelSlides", "2" },
		{ "LiveResultController.Achieve2PanelSlides", "2" },
		{ "LiveResultController.Achieve3PanelSlides", "2" },
		{ "LiveResultController.ResultAchieveCountTextList", "6" },
		{ "LiveResultController.AchieveStarMaskList", "6" },
		{ "LiveResultController.LiveBattleStampPanels", "2" },
		{ "LiveResultController.StageAchieveTextList", "6" },
		{ "LiveResultController.MusitDiffcultyObjList", "3" },
		{ "LiveResultYoukaiController.YoukaiPanelList", "4" },
		{ "LiveResultTapResultController.LiveResultScoreList", "5" },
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
		{ "ArtistYoukaiCardController.MusicAttributeEffectObjectList", "3" },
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
		if (!SceneFields.TryGetValue(field.DeclaringType.Name + "." + field.Name, out given) || given == "hidden")
		{
			return null;
		}
		if (given.StartsWith("in "))
		{
			return NewEntry(NewChild(component, given.Substring(3)).transform, field.Name, field.FieldType, null);
		}
		bool isCount = int.TryParse(given, out count);
		if (!isCount && !field.FieldType.IsArray && !field.FieldType.IsGenericType)
		{
			GameObject made = NewChild(component, field.Name);
			foreach (string name in given.Split(' '))
			{
				EngineHost.FillSerializedFields(made.AddComponent(FindType(name)));
			}
			return made;
		}
		string[] classes = isCount ? new string[count] : given.Split(' ');
		Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
		IList list = field.FieldType.IsArray ? Array.CreateInstance(element, classes.Length) : (IList)Activator.CreateInstance(field.FieldType);
		for (int i = 0; i < classes.Length; i++)
		{
			object entry = classes[i] == "-" ? null : NewEntry(component, field.Name + i, element, classes[i]);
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

	/// <summary>What a scene file puts in a field or entry of that type: a new child of that name (its transform, or
	/// carrying a component of the type or of the named class, filled), or a blank asset of that name.</summary>
	private static object NewEntry(Component parent, string name, Type type, string className)
	{
		if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
		{
			// art (sprites...): a blank placeholder
			return Resources.Load(name, type);
		}
		GameObject child = NewChild(parent, name);
		if (type == typeof(Transform))
		{
			return child.transform;
		}
		if (type == typeof(GameObject) && (className == null || className == "GameObject"))
		{
			return child;
		}
		Component added = child.AddComponent(className == null ? type : FindType(className));
		EngineHost.FillSerializedFields(added);
		return type == typeof(GameObject) ? (object)child : added;
	}

	private static GameObject NewChild(Component parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>Does what the button wired to "Class.Method [argument]" does; false while no active component of
	/// that class is there to take it.</summary>
	public static bool Tap(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		int dot = words[0].LastIndexOf('.');
		if (dot <= 0)
		{
			throw new ArgumentException("a tap is Class.Method [argument]: " + line);
		}
		Type type = FindType(words[0].Substring(0, dot));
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
