// The title's jobs through the start program's scene table and taps: the save slots, the support menu with the cloud
// save, and the sign-in service's link, account select and rewards.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the title's jobs on one save folder. Each test makes a new player's save at Home, then
/// restarts the engine on that folder with TestGame.Fresh(save) and drives taps on Title. Most of
/// them check the result by reading slot save numbers back from the save file; the constructor's
/// recorder collects the engine's log lines, which some tests match whole. xUnit builds a new
/// instance for each test, so the log is per test, and Dispose fails the test if any error or
/// exception was logged.
/// </summary>
public class TitleTests : IDisposable
{
	/// <summary>The log of the test's starts.</summary>
	private readonly List<string> Log = new List<string>();

	/// <summary>
	/// Kept in a field so that Dispose removes the same delegate; a new lambda would not match, and
	/// the handler would stay on the static event into later tests.
	/// </summary>
	private readonly Action<string, string, LogType> Record;

	/// <summary>
	/// The cloud upload from the support menu. A number before a tap is the frames waited before it
	/// (see TestGame.Taps).
	/// </summary>
	private static readonly string[] Upload =
	{
		"TitleController.OnSupport",
		"DialogSupportView.OnMELMEZOSaveCloudUpload",
		"60 DialogNoTitleAndYesNoButtonView.OnYesPressed",
		"300 DialogNoTitleAndYesButtonView.OnYesPressed",
	};

	public TitleTests()
	{
		// Errors and exceptions get a prefix for Dispose to find; other lines stay as the game
		// logged them, so Assert.Contains can match them whole.
		Record = (text, stack, type) => Log.Add((type == LogType.Error || type == LogType.Exception ? "[Error] " : string.Empty) + text);
		EngineHost.LogReceived += Record;
	}

	public void Dispose()
	{
		EngineHost.LogReceived -= Record;
		// Any error logged along the way fails the test, even when its own asserts passed.
		Assert.DoesNotContain(Log, line => line.StartsWith("[Error]"));
	}

	/// <summary>A new player's save, booted to Home.</summary>
	private static string NewPlayer()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		return save;
	}

	/// <summary>Starts the save again and takes the taps on Title.</summary>
	private static void Restart(string save, params string[] taps)
	{
		TestGame.Fresh(save);
		TestGame.BootToTitle(save);
		TestGame.Taps(taps);
	}

	/// <summary>The slot's save number as the save file holds it (-1: the slot is empty).</summary>
	private static int SavedSlot(string save, GameDataManager.SaveType slot)
	{
		// Points the engine at the folder again, so the read comes from the file the game wrote.
		EngineHost.Configure(null, save);
		return UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, slot);
	}

	[Fact]
	public void SlotsAreMadeContinuedAndDeletedByTheTypedWordOnly()
	{
		string save = NewPlayer();
		// Each start picks an empty slot and plays the prologue, making a new save there:
		// ListItems1 fills Number2 with save number 1, and ListItems2 fills Number3 with 2.
		foreach (string slot in new[] { "ListItems1", "ListItems2" })
		{
			TestGame.Fresh(save);
			TestGame.BootToHome(save, TestGame.AtPlayersPace(new[] { "TitleController.OnScreen", slot + "/TitleSaveDataListItemUIController.OnClick" }.Concat(TestGame.PrologueTaps).ToArray()));
		}
		Assert.Equal(2, SavedSlot(save, GameDataManager.SaveType.Number3));
		TestGame.Fresh(save);
		// Continuing slot 1 with the decision button loads save number 1.
		TestGame.BootToHome(save, TestGame.AtPlayersPace("TitleController.OnScreen", "ListItems1/TitleSaveDataListItemUIController.OnClick", "TitleSaveDataController.OnDecision"));
		Assert.Equal(1, Singleton<UserDataManager>.Instance.GetSaveNo());

		// A wrong typed word, さくら, must leave slot 3 as it is.
		Restart(save, TestGame.AtPlayersPace("TitleController.OnScreen", "ListItems2/TitleSaveDataListItemUIController.OnClick", "TitleSaveDataController.OnDelete",
			"SaveDeleteDialogController.OnTapYes", "SaveDeleteDialogController.OnEdit さくら", "SaveDeleteDialogController.OnTapInputButton"));
		Assert.Equal(2, SavedSlot(save, GameDataManager.SaveType.Number3));
		// Closed and tried again with the required word さくじょ.
		TestGame.Taps(TestGame.AtPlayersPace("SaveDeleteDialogController.OnCloseDialog", "TitleSaveDataController.OnDelete", "SaveDeleteDialogController.OnTapYes",
			"SaveDeleteDialogController.OnEdit さくじょ", "SaveDeleteDialogController.OnTapInputButton"));
		// Gives the delete's message time to log and the list time to update.
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.Contains("MessageAccountDeleteSaveData:ローカル実行", Log);
		Assert.False(UnityEngine.Object.FindObjectOfType<TitleSaveDataListController>().ListItems[2].IsUse);
		// Only slot 3 is emptied; slot 2 keeps its save number 1.
		Assert.Equal(-1, SavedSlot(save, GameDataManager.SaveType.Number3));
		Assert.Equal(1, SavedSlot(save, GameDataManager.SaveType.Number2));
	}

	[Fact]
	public void SupportMenuOpensTheOfficialPageAndDeletesCacheAndDownloads()
	{
		string save = NewPlayer();
		// A cache folder in the save folder gives the delete-cache job something to remove.
		string cached = Path.Combine(save, "Cache", "webview");
		Directory.CreateDirectory(cached);
		Restart(save, "TitleController.OnSupport", "DialogSupportView.OnOfficialPagePressed");
		// The engine logs the page it would open.
		Assert.Contains("Application.OpenURL: http://127.0.0.1/title/", Log);

		TestGame.Taps("TitleController.OnSupport", "DialogSupportView.OnDeleteCachePressed", "DialogController.DeleteCacheView.OnYesPressed");
		Assert.False(Directory.Exists(cached));
		// Deleting the cache keeps the Android folder, while downloading again removes every
		// subfolder of the save.
		Assert.True(Directory.Exists(Path.Combine(save, "Android")));
		TestGame.Taps("TitleSaveDataController.OnClose", "TitleController.OnSupport", "DialogSupportView.OnDownloadAgainPressed", "DialogController.DownloadAgainView.OnYesPressed");
		Assert.Empty(Directory.GetDirectories(save));
		// Slot 1 still reads save number 0 after that.
		Assert.Equal(0, SavedSlot(save, GameDataManager.SaveType.Number1));
	}

	[Fact]
	public void CloudDownloadGivesBackTheUploadedSave()
	{
		string save = NewPlayer();
		// Uploads slot 1's save, number 0.
		Restart(save, TestGame.AtPlayersPace(Upload));
		TestGame.Fresh(save);
		// Slot 2 is filled after the upload, so the uploaded save does not hold it.
		TestGame.BootToHome(save, TestGame.AtPlayersPace(new[] { "TitleController.OnScreen", "ListItems1/TitleSaveDataListItemUIController.OnClick" }.Concat(TestGame.PrologueTaps).ToArray()));
		Assert.Equal(1, SavedSlot(save, GameDataManager.SaveType.Number2));

		Restart(save, TestGame.AtPlayersPace("TitleController.OnSupport", "DialogSupportView.OnMELMEZOSaveCloudDownload",
			"DialogNoTitleAndYesNoButtonView.OnYesPressed", "DialogNoTitleAndYesButtonView.OnYesPressed"));
		// After the download, slot 2 is empty again and slot 1 holds 0, as uploaded.
		Assert.Equal(-1, SavedSlot(save, GameDataManager.SaveType.Number2));
		Assert.Equal(0, SavedSlot(save, GameDataManager.SaveType.Number1));
	}

	[Fact]
	public void LinkWithACloudSaveSelectsTheAccountData()
	{
		string save = NewPlayer();
		// A cloud save exists before the link, so linking offers account data to choose.
		Restart(save, Upload);
		Restart(save, "60 TitleController.OnLevel5ID", "60 Level5IDLinkController.OnExplanationYesClick", "60 Level5IDLinkController.OnMenuLinkClick",
			"60 Level5IDLinkListController.OnClick 1", "300 Level5IDLinkController.OnConfirmYesClick");
		EngineHost.RunFrames(Program.SettleFrames);
		// The select message is logged, and both the manager and the service report the account as
		// linked; the link flag is saved to slot 1 as 1.
		Assert.Contains("MessageAccountSelectAccountData:ローカル実行", Log);
		Assert.True(Singleton<AccountDataManager>.Instance.IsLevel5IDAccountSelect());
		Assert.True(MelmeZo.IsLinkedAccount());
		Assert.Equal(1, UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1));
	}

	[Fact]
	public void HomeGivesTheRewardOfTheServiceRankAfterTheTutorial()
	{
		string save = NewPlayer();
		// the service reporting rank 1 for the account, then a second start
		string account = Path.Combine(save, "MelmeZo.json");
		// Rewrites the account file so that the service reports status 1 for this account.
		File.WriteAllText(account, File.ReadAllText(account).Replace("\"status\":0", "\"status\":1"));
		TestGame.Fresh(save);
		TestGame.BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		// the tutorial's song (4, Easy) won, then Home's script after the win, which starts the battle tutorial
		TestGame.Taps(TestGame.AtPlayersPace("HomeController.OnClickAutoPerfect 0", "HomeController.OnClickRhythm", "MusicSelectListController.OnLeftScroll",
			"MusicSelectListController.OnLeftScroll", "MusicSelectController.OnSetDifficulty 0", "MusicSelectController.OnUnitSelect",
			"UnitSelectControllerNew.OnPlay", "LiveResultController.OnSkipCountUp", "LiveResultController.OnNextButton", "LiveResultController.OnNextButton"));
		TestGame.Taps(TestGame.AtPlayersPace(Enumerable.Repeat("ScenarioScriptController.OnClick", 8).ToArray()));
		// The reward is not given while the tutorial still runs.
		Assert.Null(UnityEngine.Object.FindObjectOfType<Level5IDRewardGetController>());

		// back on Home, the script of the tutorial's end, then the reward dialog; closed, the got-youkai scene plays and
		// its end destroys the dialog
		TestGame.Taps(TestGame.AtPlayersPace("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick"));
		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<Level5IDRewardGetController>() != null, Program.SettleFrames));
		// The dialog names the reward of the rank, and the battle tutorial is marked as run.
		Assert.Equal("ランクエコノミーの報酬", UnityEngine.Object.FindObjectOfType<Level5IDRewardGetController>().StatusText.text);
		Assert.True(Singleton<UserDataManager>.Instance.GetUserTutorial().GetIsExecuted(TutorialID.SelectLiveBattle));
		TestGame.Taps(TestGame.AtPlayersPace("Level5IDRewardGetController.OnCloseDialog", "SerifWindowController.PressSerifWindowNextCursor", "MissionGetYoukaiController.OnCloseWindow"));
		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<Level5IDRewardGetController>() == null, Program.SettleFrames));
		EngineHost.Configure(null, save);
		// The reward status saved for slot 1 is 1 once the dialog has closed.
		Assert.Equal(1, UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentL5RewardStatus, 0, GameDataManager.SaveType.Number1));
	}
}
