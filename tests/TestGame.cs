// Shared set-up of the tests: a clean engine with its own save folder, and the master data loaded once per run
// (the project's database tables are static, one app session a process: a second load would add rows twice).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	/// <summary>Destroys every object, clears the engine's state and gives it an empty save folder (or the given
	/// one, for a second start).</summary>
	public static string Fresh(string save = null)
	{
		EngineHost.Reset();
		save = save ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		EngineHost.Configure(null, save);
		// the atlas and image sprite tables are static too, while a new AtlasDataManager or ImageDataManager starts with
		// nothing loaded
		((IDictionary)typeof(AtlasDataManager).GetField("AtlasSpriteTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		((IDictionary)typeof(ImageDataManager).GetField("ImageSpriteTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		// so is the last receipt check's result, which a new process starts with as a success
		PurchaserUtility.SetAnalysisReceiptResultSuccess();
		return save;
	}

	/// <summary>Loads the master data through the project's own load path, once per run; once the tables are loaded
	/// (here or by a boot), the DatabaseManager is only told so, and the game's own load then returns at once.</summary>
	public static void LoadMasterData()
	{
		if (Database<MasterData.GameConstant>.GetAllList().Count > 0)
		{
			Singleton<DatabaseManager>.Instance.DataLoad = true;
		}
		else
		{
			Singleton<DatabaseManager>.Instance.LoadMasterDataFromLocal();
		}
	}

	/// <summary>The prologue's taps that choose the first partner, the third (USAピョン, youkai 3, which keeps a new
	/// player's youkai 1-6 and units of 1-5), and read its got-youkai scene and the tutorial's three youkai's, each once
	/// its line is shown.</summary>
	public static readonly string[] PartnerTaps =
	{
		"ScenarioSelectYoukaiWindowController.OnSelectYoukai 2",
		"ScenarioSelectYoukaiWindowController.OnConfirmationSelectYoukai",
		"DialogController.TitleAndYesNoButtonView.OnYesPressed",
		"240 SerifWindowController.PressSerifWindowNextCursor",
		"MissionGetYoukaiController.OnCloseWindow",
		"240 ScenarioGetArtistWindowController.ScenarioSystemWindowView.OnYesPressed",
		"240 SerifWindowController.PressSerifWindowNextCursor",
		"MissionGetYoukaiController.OnCloseWindow",
		"240 SerifWindowController.PressSerifWindowNextCursor",
		"MissionGetYoukaiController.OnCloseWindow",
		"240 SerifWindowController.PressSerifWindowNextCursor",
		"MissionGetYoukaiController.OnCloseWindow",
	};

	/// <summary>The taps that read the prologue a new game plays on Title: its first message, the name, the sex, the
	/// first partner, "yes" (once the last youkai's scene has faded), its last two messages.</summary>
	public static readonly string[] PrologueTaps = new[]
	{
		"ScenarioScriptController.OnClick",
		"CustomInputField.set_text たろう",
		"DialogInputNickName.OnEdit",
		"DialogInputNickName.OnInputEnd",
		"DialogInputNickName.OnClick",
		"60 DialogSelectSexView.OnClickMan",
		"60 DialogSelectSexView.OnClickOK",
	}.Concat(PartnerTaps).Concat(new[]
	{
		"240 ScenarioSystemWindowController.ScenarioSystemWindowView.OnYesPressed",
		"ScenarioScriptController.OnClick",
		"ScenarioScriptController.OnClick",
	}).ToArray();

	/// <summary>A new player's taps from Title to Home: the title, the terms, the sign-in explanation and "start now"
	/// (each once the dialog before has closed), the title again (once the last one has), then the prologue.</summary>
	public static readonly string[] NewPlayerTaps = new[]
	{
		"TitleController.OnScreen",
		"Level5IDLinkController.OnAgreementYesClick",
		"60 Level5IDLinkController.OnExplanationYesClick",
		"60 Level5IDLinkController.OnFirstStartClick",
		"60 TitleController.OnScreen",
	}.Concat(PrologueTaps).ToArray();

	/// <summary>Boots the start program on the save folder and runs until the title's intro has ended and its screen
	/// takes a tap (it ignores one before).</summary>
	public static void BootToTitle(string save)
	{
		LoadMasterData();
		Program.Boot(null, save);
		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<TitleController>()?.IsTapBan() == false, Program.TapIntervalFrames));
	}

	/// <summary>Boots the start program on the save folder with the taps and runs until Home is open.</summary>
	public static void BootToHome(string save, params string[] taps)
	{
		BootToTitle(save);
		Taps(taps);
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
	}

	/// <summary>The taps at a player's pace, each after the frames the start program leaves between piped taps: for the
	/// steps whose game time no shorter wait has been found for.</summary>
	public static string[] AtPlayersPace(params string[] taps)
	{
		return taps.Select(tap => Program.TapIntervalFrames + " " + Program.Unpaced(tap, 0, out _)).ToArray();
	}

	/// <summary>Whether the screen takes the tap now: no scene is changing, a script's message is shown whole, the save
	/// slots' dialog is open.</summary>
	private static bool TakesTaps(string tap)
	{
		GameSceneManager scenes = UnityEngine.Object.FindObjectOfType<GameSceneManager>();
		if (scenes != null && scenes.IsChangingScene || UnityEngine.Object.FindObjectsOfType<SceneBase>().Any(scene => Program.SceneControllers.ContainsValue(scene.GetType()) && !scene.IsReadyScene))
		{
			return false;
		}
		string name = tap.Split(' ')[0];
		name = name.Substring(name.IndexOf('/') + 1);
		Type type = name.Contains('.') ? EngineHost.FindComponentType(name.Substring(0, name.LastIndexOf('.')).Split('.', '[')[0]) : null;
		if (type != null && typeof(BaseScriptController).IsAssignableFrom(type))
		{
			// a script's message is read once its whole text is shown
			return UnityEngine.Object.FindObjectsOfType(type).Any(found => ((Behaviour)found).isActiveAndEnabled
				&& (bool)ScriptField("CanClick").GetValue(found) && (int)ScriptField("CurrentTextIndex").GetValue(found) < 0);
		}
		// the save slots' controller is on the title from the start; its buttons are there once its dialog is open
		if (type == typeof(TitleSaveDataController) && !UnityEngine.Object.FindObjectOfType<TitleSaveDataController>().IsAliveDialog())
		{
			return false;
		}
		// a controller that sets itself up over frames takes taps once its IsInit says so
		MemberInfo init = type?.GetMember("IsInit", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault();
		return init == null || UnityEngine.Object.FindObjectsOfType(type).Any(found => ((Behaviour)found).isActiveAndEnabled
			&& (bool)(init is PropertyInfo property ? property.GetValue(found) : ((FieldInfo)init).GetValue(found)));
	}

	private static FieldInfo ScriptField(string name)
	{
		return typeof(BaseScriptController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
	}

	/// <summary>Runs the steps while a plain file server on this machine serves AssetBundleServer/ as the asset host,
	/// the host setting pointing at it, as the README's file server line does.</summary>
	public static void WithAssetHost(Action run)
	{
		string root = Path.Combine(Path.GetDirectoryName(Application.dataPath), "AssetBundleServer");
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		Task.Run(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = server.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				string file = Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/'));
				context.Response.StatusCode = File.Exists(file) ? 200 : 404;
				if (File.Exists(file))
				{
					context.Response.OutputStream.Write(File.ReadAllBytes(file));
				}
				context.Response.Close();
			}
		});
		string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1:" + port);
		try
		{
			run();
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", host);
			server.Stop();
		}
	}

	/// <summary>The test menu keeps its settings (the list's place, attack mode, boss stage and boss) in static fields
	/// from one visit to the next: they are set back to what a new process has.</summary>
	public static void ResetTestMenu()
	{
		foreach (FieldInfo field in typeof(TestMenu).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(field => !field.IsInitOnly && !field.IsLiteral))
		{
			field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}
	}

	/// <summary>A field of an object, public or not, as a scene or a prefab would have set it.</summary>
	public static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	/// <summary>Runs a battle to its result, telling whether the alert area showed a red panel on the way (a boss's warning
	/// phase) and whether an object of the given class was on the stage.</summary>
	public static (bool warned, bool made) BattleToResult(Type laid = null)
	{
		bool warned = false, made = false;
		Assert.True(EngineHost.RunUntil(() =>
		{
			warned |= UnityEngine.Object.FindObjectsOfType<AlertAreaOne>().Any(area => area.Status == AttackModeDefine.PanelStatus.Red);
			made |= laid != null && UnityEngine.Object.FindObjectsOfType(laid).Length > 0;
			return GameSceneManager.Instance.CurrentSceneName == GameSceneName.LiveResult && !GameSceneManager.Instance.IsChangingScene;
		}, Program.TapIntervalFrames * 3), "LiveResult");
		return (warned, made);
	}

	/// <summary>Each tap as soon as its class is on screen and takes taps (see TakesTaps), as the start program takes
	/// typed taps: one frame after the tap before, or after the frames its "frames Class.Method" prefix gives, where the
	/// job needs game time to pass first (an animation, a live); each must be taken within a player's pace of piped
	/// taps.</summary>
	public static void Taps(params string[] taps)
	{
		foreach (string line in taps)
		{
			int wait;
			string tap = Program.Unpaced(line, 1, out wait);
			EngineHost.RunFrames(wait);
			Assert.True(EngineHost.RunUntil(() => TakesTaps(tap) && Program.Tap(tap), Program.TapIntervalFrames), tap);
		}
	}
}
