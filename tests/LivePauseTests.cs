// The rhythm live's own windows through the start program's scene table and taps: the pause window (its visibility
// switch, resume and quit), the chart preview from the music collection, the music detail's rank dialogs and the test
// menu's debug window in a live; none of them logs an error.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LivePauseTests : IDisposable
{
	/// <summary>The errors logged during the test.</summary>
	private readonly List<string> Errors = new List<string>();

	private readonly Action<string, string, LogType> Record;

	public LivePauseTests()
	{
		Record = (text, stack, type) =>
		{
			if (type == LogType.Error || type == LogType.Exception)
			{
				Errors.Add(text);
			}
		};
		EngineHost.LogReceived += Record;
	}

	public void Dispose()
	{
		EngineHost.LogReceived -= Record;
		Assert.Empty(Errors);
	}

	private static void RunUntilScene(GameSceneName scene)
	{
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == scene && !GameSceneManager.Instance.IsChangingScene, Program.TapIntervalFrames * 2));
	}

	private static string NewPlayer()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		return save;
	}

	[Fact]
	public void PausedLiveSwitchesVisibilityResumesToItsSavedResultOrQuitsUnsaved()
	{
		string save = NewPlayer();
		bool visibility = UserDataManager.Instance.GetIsVisibilityMode();
		TestGame.Taps("HomeController.OnClickAutoPerfect 0", "HomeController.OnClickRhythm", "MusicSelectController.OnUnitSelect", "UnitSelectControllerNew.OnPlay", "300 Live.OnPauseWindowButton");
		Assert.NotNull(Object.FindObjectOfType<PauseWindow>());

		// the switch flips the mode; the live waits paused until resumed, then goes on to its result
		TestGame.Taps("PauseWindow.OnVisibilityChange 0");
		Assert.Equal(!visibility, UserDataManager.Instance.GetIsVisibilityMode());
		Assert.Equal(GameSceneName.LiveRhythm, GameSceneManager.Instance.CurrentSceneName);
		TestGame.Taps("PauseWindow.OnResume");
		RunUntilScene(GameSceneName.LiveResult);
		Assert.True(((LiveResultDelivery)GameSceneManager.Instance.DeliveryData).isClear);
		TestGame.Taps("LiveResultController.OnSkipCountUp", "LiveResultController.OnNextButton", "60 LiveResultController.OnNextButton");
		RunUntilScene(GameSceneName.MusicSelect);

		// a second live quit from the pause window goes home and saves nothing of it
		TestGame.Taps("MusicSelectController.OnUnitSelect", "UnitSelectControllerNew.OnPlay", "300 Live.OnPauseWindowButton", "PauseWindow.OnPlayEnd");
		RunUntilScene(GameSceneName.Home);
		EngineHost.Configure(null, save);
		Assert.Equal(1, UserSaveData.GetUserMusicResultList(UserSaveData.SaveNumber.UserMusicResultList).Single().play_times);
		Assert.Equal(visibility ? 2 : 1, UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentVisibilityMode));
	}

	[Fact]
	public void ChartPreviewTakesItsTapsAndEndsBackInTheMusicCollection()
	{
		NewPlayer();
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick MusicCollection", "MusicCollectionController.OnDetail", "MusicDetailController.OnPreviewButton", "300 Live.OnPreviewTap");
		Assert.Equal(GameSceneName.LiveRhythm, GameSceneManager.Instance.CurrentSceneName);

		// the note display switch moves the notes out of sight and back, its on/off pair following
		TestGame.Taps("60 Live.OnPreviewIsDispNote False");
		Assert.Equal(-10000f, GameObject.Find("NoteUIRootObj").transform.localPosition.y);
		Assert.NotNull(GameObject.Find("PreviewNoteDispOffUIs0"));
		TestGame.Taps("60 Live.OnPreviewIsDispNote True");
		Assert.Equal(0f, GameObject.Find("NoteUIRootObj").transform.localPosition.y);
		Assert.Null(GameObject.Find("PreviewNoteDispOffUIs0"));

		TestGame.Taps("60 Live.OnEndPreview");
		RunUntilScene(GameSceneName.MusicCollection);
	}

	[Fact]
	public void RankDialogsOfTheMusicDetailOpenWithTheirRewardAndClose()
	{
		NewPlayer();
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick MusicCollection", "MusicCollectionController.OnDetail");
		string[] opens = { "MusicDetailController.OnClickScore 0", "60 MusicDetailController.OnClickCombe 0", "60 MusicDetailController.OnClickClearCount 0" };
		foreach (string open in opens)
		{
			TestGame.Taps(open);
			// each one's reward item named on the item dialog, which then closes
			DialogMusicDetailRankInfoS dialog = Object.FindObjectOfType<DialogMusicDetailRankInfoS>();
			Assert.NotNull(dialog);
			Assert.Contains(dialog.GetComponentsInChildren<Text>(), text => text.text.EndsWith("を手に入れました！"));
			TestGame.Taps("60 DialogMusicDetailRankInfoS.OnNoPressed");
			EngineHost.RunFrames(60);
			Assert.Null(Object.FindObjectOfType<DialogMusicDetailRankInfoS>());
		}
		TestGame.Taps("MusicDetailController.OnCloseDialog");
	}

	[Fact]
	public void DebugWindowIsShownThroughATestMenuLive()
	{
		NewPlayer();
		// the menu's settings as a new process has them, whatever an earlier test's visit left
		TestGame.ResetTestMenu();
		try
		{
			TestGame.Taps("HomeController.OnClickTestMenu", "TestMenu.pressButtonDebugWindow", "TestMenu.PressExitConfig", "TestMenu.PressMusicIndexChange 1", "TestMenu.PressMusicButton 1");
			Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.LiveRhythm && Object.FindObjectsOfType<Text>().Any(text => text.text.StartsWith("UserID=")), Program.SettleFrames));
			Assert.Contains(Object.FindObjectsOfType<Text>(), text => text.text == "UserID=" + UserDataManager.Instance.GetUserID());
			RunUntilScene(GameSceneName.LiveResult);
		}
		finally
		{
			TestGame.ResetTestMenu();
		}
	}
}
