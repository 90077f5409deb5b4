// Scenario scripts as the player reads them: the prologue a new game plays on Title with its name and sex input and
// choice, Home's first-visit script read by taps and kept as read, and the script viewer listing Resources/Test/ScriptData
// and playing a story with a reward.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptTests
{
	/// <summary>The taps that read Home's first-visit script (two messages) to its end.</summary>
	private static readonly string[] HomeScriptTaps = { "ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick" };

	/// <summary>Opens the script viewer from Home and gives the tap on the button that lists the file.</summary>
	private static string OpenViewerAt(string file)
	{
		TestGame.Taps("HomeController.OnClickScenarioScriptViewer");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<ScriptViewer>() != null, Program.SettleFrames));
		Text[] buttons = (Text[])typeof(ScriptViewer).GetField("TextButtonScenario", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<ScriptViewer>());
		int index = System.Array.FindIndex(buttons, button => button.text == file);
		Assert.True(index >= 0, file);
		return "ScriptViewer.PressScenarioButton " + index;
	}

	[Fact]
	public void HomeFirstVisitScriptIsReadToItsEndAndNotPlayedAgain()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		Assert.False(Singleton<ScriptManager>.Instance.IsFinished());
		TestGame.Taps(HomeScriptTaps);
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<ScenarioScriptController>() == null, Program.SettleFrames));

		EngineHost.Configure(null, save);
		Assert.Equal(new[] { 6, 3 }, UserSaveData.GetIntList(UserSaveData.SaveNumber.UserScenarioScriptIdList, GameDataManager.SaveType.Number1).ToArray());
		Assert.True(UserSaveData.GetUserTutorial(UserSaveData.SaveNumber.UserTutorial, GameDataManager.SaveType.Number1).GetIsExecuted(TutorialID.RythmHome));

		TestGame.Fresh(save);
		TestGame.BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.Null(Object.FindObjectOfType<ScenarioScriptController>());
		Assert.True(Singleton<ScriptManager>.Instance.IsFinished());
	}

	[Fact]
	public void ViewerListsTheScriptsAndPlaysAStoryWithItsReward()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps(HomeScriptTaps);
		int before = Singleton<UserDataManager>.Instance.GetUserItem(3002).item_count;
		TestGame.Taps(OpenViewerAt("Area01Clear"), "ScenarioScriptController.OnClick", "ScenarioGetItemWindowController.ScenarioSystemWindowView.OnYesPressed", "ScenarioScriptController.OnClick");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<ScenarioScriptController>() == null, Program.SettleFrames));
		EngineHost.Configure(null, save);
		Assert.Equal(before + 5, UserSaveData.GetUserItemList(UserSaveData.SaveNumber.UserItemList, GameDataManager.SaveType.Number1).Find(item => item.item_id == 3002).item_count);
	}

	[Fact]
	public void NewGamePlaysThePrologueOnTitleWithItsNameSexAndChoice()
	{
		string save = TestGame.Fresh();
		TestGame.BootToTitle(save);
		TestGame.Taps(TestGame.NewPlayerTaps[..^TestGame.PrologueTaps.Length]);
		TestGame.Taps("ScenarioScriptController.OnClick");
		// an NG word: the warning's OK asks for the name again
		TestGame.Taps("CustomInputField.set_text ばかくん", "DialogInputNickName.OnEdit", "DialogInputNickName.OnInputEnd", "DialogInputNickName.OnClick", "DialogNoTitleAndYesButtonView.OnYesPressed");
		TestGame.Taps("CustomInputField.set_text じろう", "DialogInputNickName.OnEdit", "DialogInputNickName.OnInputEnd", "DialogInputNickName.OnClick");
		// the sex dialog: OK does nothing before a choice; "woman" saves honorific 3
		TestGame.Taps("DialogSelectSexView.OnClickOK", "DialogSelectSexView.OnClickWomen", "DialogSelectSexView.OnClickOK");
		TestGame.Taps(TestGame.PartnerTaps);
		// "no" takes the ELSE branch
		TestGame.Taps("240 ScenarioSystemWindowController.ScenarioSystemWindowView.OnNoPressed");
		EngineHost.RunFrames(Program.TapIntervalFrames);
		Text message = (Text)typeof(BaseScriptController).GetField("MessageText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<ScenarioScriptController>());
		Assert.Equal("だいじょうぶ、すぐ好きになるよ。", message.text);
		Assert.Equal(GameSceneName.Title, GameSceneManager.Instance.CurrentSceneName);

		// its end hands on to the title's own change to Home, where Home's first-visit script begins
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
		Assert.False(Singleton<ScriptManager>.Instance.IsFinished());
		EngineHost.Configure(null, save);
		UserData saved = UserSaveData.GetUserData(UserSaveData.SaveNumber.UserData, GameDataManager.SaveType.Number1);
		Assert.Equal("じろう", saved.nickname);
		Assert.Equal(3, saved.honorific_id);
	}
}
