using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>
/// Options and the timing adjustment, reached from Home by the scene change the menu's option entry makes: the
/// volumes and the visibility mode kept for the next start, the help pages, the purchase log, the tutorial replay,
/// and the timing point measured from the player's taps.
/// </summary>
public class OptionTests
{
	private static void WaitForScene(GameSceneName scene)
	{
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == scene && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
	}

	/// <summary>The title, then the offered save slot: the save is loaded and Home opens.</summary>
	private static void SecondStart(string save)
	{
		TestGame.Fresh(save);
		TestGame.BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
	}

	[Fact]
	public void VolumesAndVisibilityAreSavedAndInForceAfterASecondStart()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Option",
			"OptionView.BgmSlider.set_value 80", "OptionController.UpdateBgmSlider",
			"OptionView.SeSlider.set_value 30", "OptionController.UpdateSeSlider",
			"OptionView.TapSeSlider.set_value 90", "OptionController.UpdateTapSeSlider",
			"OptionController.OnClickVisibilityMode 0", "OptionController.OnTitle");
		WaitForScene(GameSceneName.Title);

		// kept one above the slider's value, and the visibility mode as 1 for on
		Assert.Equal(81, UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentBgmVolume, 0, GameDataManager.SaveType.Number1));
		Assert.Equal(31, UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentSeVolume, 0, GameDataManager.SaveType.Number1));
		Assert.Equal(91, UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentTapSeVolume, 0, GameDataManager.SaveType.Number1));
		Assert.Equal(1, UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentVisibilityMode, 0, GameDataManager.SaveType.Number1));

		SecondStart(save);
		Assert.Equal(0.8f, CriAtom.GetCategoryVolume((int)Adx2Const.CATEGORY.BGM), 3);
		Assert.Equal(0.3f, CriAtom.GetCategoryVolume((int)Adx2Const.CATEGORY.SE), 3);
		Assert.Equal(0.9f, CriAtom.GetCategoryVolume((int)Adx2Const.CATEGORY.TAPSE), 3);
		Assert.True(Singleton<UserDataManager>.Instance.GetIsVisibilityMode());
	}

	[Fact]
	public void SlidersShowAVolumeOutsideTheirPreviousRange()
	{
		TestGame.Fresh();
		// sliders with a new slider's range, 0..1, given the ranges the option screen's start gives
		OptionView view = new GameObject("OptionView").AddComponent<OptionView>();
		view.BgmSlider = new GameObject("BgmSlider").AddComponent<Slider>();
		view.SeSlider = new GameObject("SeSlider").AddComponent<Slider>();
		view.TapSeSlider = new GameObject("TapSeSlider").AddComponent<Slider>();
		view.SetBgmSlider(80, 100, 0);
		view.SetSeSlider(30, 100, 0);
		view.SetTapSeSlider(90, 100, 26);
		Assert.Equal(new[] { 80f, 30f, 90f }, new[] { view.BgmSlider.value, view.SeSlider.value, view.TapSeSlider.value });
	}

	[Fact]
	public void HelpPagesAreTheLocalHtmlAndThePurchaseLogOpens()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Option");
		// the web view reads the page the game wrote into the save folder from Resources/html
		foreach (string[] open in new[] { new[] { "OptionController.OnHelp", "help/help.html" }, new[] { "60 OptionController.OnHowToPlay", "howto/howto.html" } })
		{
			TestGame.Taps(open[0]);
			Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<WebViewObject>() != null, Program.SettleFrames));
			WebViewObject view = Object.FindObjectOfType<WebViewObject>();
			Assert.Equal("file://" + Path.Combine(save, "Android/Html", open[1]), view.url);
			Assert.Equal(File.ReadAllText(Path.Combine(Application.dataPath, "Resources/html", open[1])), view.page);
			TestGame.Taps("WebViewController.OnCloseWebView");
		}

		// the billing stand-in reports no paid purchase, so the log opens empty
		TestGame.Taps("OptionController.OnShopLog");
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.NotNull(Object.FindObjectOfType<OptionDialogController>());
		Assert.Empty(Object.FindObjectsOfType<ShopLogListItemController>());
	}

	[Theory]
	[InlineData("OptionDialogController.OnClickTutorialLiveRhythm", GameSceneName.LiveRhythm)]
	[InlineData("OptionDialogController.OnClickTutorialLiveBattle", GameSceneName.LiveBattle)]
	public void TutorialReplayLoadsItsLive(string tap, GameSceneName scene)
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Option", "OptionController.OnClickTutorial", tap);

		// the scene load is reached (the live itself is the live's own work)
		Assert.True(EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene.ToString(), Program.SettleFrames));
		Assert.True(((LiveDelivery)GameSceneManager.Instance.DeliveryData).IsTutorial);
	}

	[Fact]
	public void TimingPointFromTheTapsIsSavedAndInForceAfterASecondStart()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		// on a second start the home tutorial has been read, so the scenario taps reach the timing's own
		SecondStart(save);
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Option", "OptionController.OnTiming", "OptionDialogController.OnTimingSetting",
			"ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick");

		// five taps in the rings' rhythm (one each two seconds), about a tenth of a second late
		EngineHost.RunFrames(402);
		for (int i = 0; i < 5; i++)
		{
			Assert.True(Program.Tap("TimingController.OnTapIcon"));
			EngineHost.RunFrames(120);
		}
		TestGame.Taps("TimingDialogController.OnSave", "OptionController.OnTitle");
		WaitForScene(GameSceneName.Title);

		// late taps give a point below zero: each step is AdjustTimeLimit / TimingMax = 20 ms
		int point = UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentTimingPoint, 0, GameDataManager.SaveType.Number1);
		Assert.InRange(point, -8, -4);

		SecondStart(save);
		Assert.Equal(point, Singleton<UserDataManager>.Instance.GetTimingPoint());
		Assert.Equal(point * 20, Singleton<SoundManager>.Instance.GetAdjustTimeConfig());
	}

	[Fact]
	public void SoundSliderHeldLocksTheOtherTwoUntilLetGo()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Option", "OptionController.OnDownSoundSlider SeSlider");
		OptionView view = Object.FindObjectOfType<OptionView>();
		Assert.True(view.SeSlider.interactable);
		Assert.False(view.BgmSlider.interactable);
		Assert.False(view.TapSeSlider.interactable);
		// a locked slider let go unlocks nothing; the held one unlocks the others
		TestGame.Taps("OptionController.OnUpSoundSlider BgmSlider");
		Assert.False(view.TapSeSlider.interactable);
		TestGame.Taps("OptionController.OnUpSoundSlider SeSlider");
		Assert.True(view.BgmSlider.interactable && view.SeSlider.interactable && view.TapSeSlider.interactable);
	}

	[Fact]
	public void TapsTheProgramCantTakeAreReportedAndTheRunGoesOn()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		List<string> refused = new List<string>();
		Action<string, string, LogType> record = (text, stack, type) =>
		{
			if (text.StartsWith("Start: the program can't take the tap "))
			{
				refused.Add(text);
			}
		};
		EngineHost.LogReceived += record;
		try
		{
			// a view named through two fields is reached; no method, an unknown one, an argument of another kind are not
			TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Option", "OptionController.OnTiming",
				"OptionDialogController.View.TimingSlider.set_value 3");
			Assert.Equal(3f, Object.FindObjectOfType<OptionDialogView>().TimingSlider.value);
			// taken as the start program takes a player's taps: each dropped, and the next one taken
			foreach (string tap in new[] { "OptionDialogController", "OptionDialogController.OnNothing", "OptionController.OnClickVisibilityMode X" })
			{
				Assert.True(Program.TapOrReport(tap));
			}
			TestGame.Taps("OptionDialogController.OnCloseDialog");
		}
		finally
		{
			EngineHost.LogReceived -= record;
		}
		Assert.Equal(3, refused.Count);
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.Null(Object.FindObjectOfType<OptionDialogController>());
	}
}
