// The screens the script player's commands open, run from the scripts that play them: the picture-book pages of the
// unit formation's one-time tutorial, the script viewer's test scripts (the commands that open no screen with their
// branch and jumps, the message windows, the button mask), and the prologue's first partner's choice.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptScreenTests
{
	/// <summary>A new player at Home who has read the home tutorial.</summary>
	private static string NewPlayerAtHome()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick");
		return save;
	}

	/// <summary>Opens the script viewer and plays the file, its list stepped back from its start as the README's
	/// blocks do.</summary>
	private static void PlayInViewer(string file)
	{
		TestGame.Taps("HomeController.OnClickScenarioScriptViewer");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<ScriptViewer>() != null, Program.SettleFrames));
		List<string> files = (List<string>)typeof(ScriptViewer).GetField("TextFileNameList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<ScriptViewer>());
		int back = files.Count - files.IndexOf(file);
		TestGame.Taps(Enumerable.Repeat("ScriptViewer.PressScenarioIndexChange -1", back).Append("ScriptViewer.PressScenarioButton 0").ToArray());
	}

	private static string Message()
	{
		return ((Text)typeof(BaseScriptController).GetField("MessageText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<ScenarioScriptController>())).text;
	}

	private static void AssertScriptEnded()
	{
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<ScenarioScriptController>() == null, Program.SettleFrames));
	}

	[Fact]
	public void UnitFormationTutorialTurnsItsPagesAndGoesOnWhenSkipped()
	{
		NewPlayerAtHome();
		TestGame.Taps("HomeController.OnClickRhythm", "MusicSelectController.OnUnitSelect", "UnitSelectControllerNew.OnTapSettingButton");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<TutorialImageDescription>() != null, Program.SettleFrames));
		Text page = (Text)typeof(TutorialImageDescription).GetField("DescriptionText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<TutorialImageDescription>());
		Assert.Equal("五体の妖怪でユニットを作ろう。", page.text);
		TestGame.Taps("TutorialImageDescription.OnTapNextButton", "TutorialImageDescription.OnTapNextButton", "TutorialImageDescription.OnTapPrevButton");
		Assert.Equal("カードを下のわくへドラッグして入れかえよう。", page.text);

		// the skip button closes the pages; the script goes on to its message
		TestGame.Taps("TutorialImageDescriptionSkipButtonComponent.OnClickSkipButton");
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.Equal("さっそく編成してみよう。", Message());
		TestGame.Taps("ScenarioScriptController.OnClick");
		AssertScriptEnded();
	}

	[Fact]
	public void TestScriptsBranchCallsTheNoticeAndJumpsPastTheMessageAfterIt()
	{
		NewPlayerAtHome();
		PlayInViewer("ViewerCommands");
		// the notice's OK once the fades and waits before it have run
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick",
			"400 ScenarioSystemWindowController.ScenarioSystemWindowView.OnYesPressed");
		EngineHost.RunFrames(Program.SettleFrames);
		// 3 + 2 - 1 = 4: the IF's call to the notice's label, whose JUMP passes the message after the IF
		Assert.Equal(4, (int)typeof(BaseScriptController).GetField("GenvalA", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<ScenarioScriptController>()));
		Assert.Equal("おしまい。", Message());
		TestGame.Taps("ScenarioScriptController.OnClick");
		AssertScriptEnded();
	}

	[Fact]
	public void MessageWindowsTakeTheirButtonsAndCloseWhenTheirAnimationEnds()
	{
		NewPlayerAtHome();
		PlayInViewer("ViewerWindows");
		// the plain window's two lines once typed, each later window's button once the window before has closed
		TestGame.Taps("60 SerifWindowController.PressSerifWindowNextCursor", "60 SerifWindowController.PressSerifWindowNextCursor", "30 SerifWindowController.OnPressYes",
			"30 SerifWindowController.OnPressYes", "30 SerifWindowController.OnPressNo", "30 SerifWindowController.OnPressYes",
			"30 SerifWindowController.PressSerifWindowNextCursor", "30 SerifWindowController.OnPressNo", "30 SerifWindowController.OnPressYes",
			"30 SerifWindowController.OnPressNo");
		EngineHost.RunFrames(Program.SettleFrames);
		// the last window's "no" is RESULT_A 1
		Assert.Equal("さいごは「おわる」だね。", Message());
		TestGame.Taps("ScenarioScriptController.OnClick");
		AssertScriptEnded();
	}

	[Fact]
	public void ButtonMaskTakesTheTapOnItsHole()
	{
		NewPlayerAtHome();
		PlayInViewer("ViewerTutorial");
		TestGame.Taps("ScenarioScriptController.OnClick");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<TutorialMask>() != null, Program.SettleFrames));
		TestGame.Taps("ButtonEventHookAndNotify.OnPointerClick");
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.Null(Object.FindObjectOfType<TutorialMask>());
		Assert.Equal("リズム演奏のチュートリアルへ行こう。", Message());
	}

	[Fact]
	public void FirstPartnerChosenInThePrologueRebuildsTheYoukaiAndUnitsAndOpensItsMission()
	{
		string save = TestGame.Fresh();
		TestGame.BootToTitle(save);
		int partner = System.Array.IndexOf(TestGame.NewPlayerTaps, TestGame.PartnerTaps[0]);
		TestGame.Taps(TestGame.NewPlayerTaps[..partner]);
		// USAピョン declined at the confirmation, then コマさん taken: the tutorial's youkai 1, 2, 4, 5 hold one place
		// each with it, and the other starter (6) follows; USAピョン (3), a choice not taken, is let go
		TestGame.Taps("ScenarioSelectYoukaiWindowController.OnSelectYoukai 2", "ScenarioSelectYoukaiWindowController.OnConfirmationSelectYoukai",
			"DialogController.TitleAndYesNoButtonView.OnNoPressed", "ScenarioSelectYoukaiWindowController.OnSelectYoukai 0");
		TestGame.Taps(TestGame.PartnerTaps[1..]);
		TestGame.Taps(TestGame.NewPlayerTaps[(partner + TestGame.PartnerTaps.Length)..]);
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));

		EngineHost.Configure(null, save);
		Assert.Equal(UserData.UniqueYoukai.Komasan, UserSaveData.GetUserData(UserSaveData.SaveNumber.UserData, GameDataManager.SaveType.Number1).unique_youkai);
		Assert.Equal(new[] { 1, 2, 4, 5, 6 }, UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList, GameDataManager.SaveType.Number1).Select(youkai => youkai.youkai_id));
		Assert.All(UserSaveData.GetUserUnitList(UserSaveData.SaveNumber.UserUnitList, GameDataManager.SaveType.Number1), unit => Assert.Equal(new[] { 1, 2, 3, 4, 5 }, unit.user_youkai_ids));
		Assert.Contains(UserSaveData.GetUserMissionList(UserSaveData.SaveNumber.UserMissionList, GameDataManager.SaveType.Number1),
			mission => mission.mission_id == 8 && mission.state == (int)MissionState.Progress);
	}
}
