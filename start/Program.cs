// The start program: it plays the part of the Unity player around the game's scripts and no more. It points the
// engine stand-in's folders at the repo's Assets/ and at the save folder, answers each scene load by creating the
// scene's root controller (scene files are not written), loads Title and runs frames until the game quits.
// A player's tap is a line on standard input, "Class.Method [argument]": it calls that public method on the active
// component of that class, as the button wired to it would.
using System;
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

	/// <summary>Frames a player takes between two taps (the stand-in's clock runs 60 frames a second).</summary>
	public const int TapIntervalFrames = 180;

	/// <summary>Frames the game runs on after the input has ended and the last tap was taken.</summary>
	public const int SettleFrames = 1200;

	/// <summary>Points the engine at the folders, hooks the scene table and loads Title.</summary>
	public static void Boot(string assetsPath, string savePath)
	{
		EngineHost.Configure(assetsPath, savePath);
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.LoadScene(GameSceneName.Title.ToString());
	}

	private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		Type controller;
		if (SceneControllers.TryGetValue(scene.name, out controller))
		{
			EngineHost.CreateSceneObject(controller);
		}
		else
		{
			Debug.LogWarning("Start: no controller for scene " + scene.name);
		}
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
		MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
		if (method == null)
		{
			throw new ArgumentException("no public method " + line);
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
		method.Invoke(target, arguments);
		return true;
	}

	private static Type FindType(string name)
	{
		Type type = typeof(TitleController).Assembly.GetType(name) ?? Type.GetType(name);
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
		while (!EngineHost.IsQuitRequested)
		{
			if (pending == null)
			{
				taps.TryDequeue(out pending);
			}
			if (pending != null && quietFrames >= TapIntervalFrames && Tap(pending))
			{
				pending = null;
				quietFrames = 0;
			}
			EngineHost.RunFrame();
			quietFrames++;
			if (inputEnded && taps.IsEmpty && quietFrames >= SettleFrames)
			{
				if (pending != null)
				{
					Debug.LogWarning("Start: nothing took the tap " + pending);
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
