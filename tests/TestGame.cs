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
		"DialogSelectSexView.OnClickMan",
		"DialogSelectSexView.OnClickOK",
	}.Concat(PartnerTaps).Concat(new[]
	{
		"240 ScenarioSystemWindowController.ScenarioSystemWindowView.OnYesPressed",
		"ScenarioScriptController.OnClick",
		"ScenarioScriptController.OnClick",
	}).ToArray();

	/// <summary>A new player's taps from Title to Home: the title, the terms, the sign-in explanation, "start now",
	/// the title again, then the prologue.</summary>
	public static readonly string[] NewPlayerTaps = new[]
	{
		"TitleController.OnScreen",
		"Level5IDLinkController.OnAgreementYesClick",
		"Level5IDLinkController.OnExplanationYesClick",
		"Level5IDLinkController.OnFirstStartClick",
		"TitleController.OnScreen",
	}.Concat(PrologueTaps).ToArray();

	/// <summary>Boots the start program on the save folder with the taps and runs until Home is open.</summary>
	public static void BootToHome(string save, params string[] taps)
	{
		LoadMasterData();
		Program.Boot(null, save);
		Taps(taps);
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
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

	/// <summary>Each tap at a player's pace, as the start program takes piped taps, or after the frames its
	/// "frames Class.Method" prefix gives; each must be taken.</summary>
	public static void Taps(params string[] taps)
	{
		foreach (string line in taps)
		{
			string tap = line;
			int space = line.IndexOf(' ');
			int wait;
			if (space > 0 && int.TryParse(line.Substring(0, space), out wait))
			{
				tap = line.Substring(space + 1);
			}
			else
			{
				wait = Program.TapIntervalFrames;
			}
			EngineHost.RunFrames(wait);
			Assert.True(Program.Tap(tap), tap);
		}
	}
}
