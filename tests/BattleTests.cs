// The live battle run from a stage as a player runs it: begun from stage, music and unit select, won by Home's
// auto-perfect switch (the stage cleared, the next one opened) or lost with no input; an area's boss stage won past its
// warning phase; the battle tutorial read to its end; the last boss from its stage, each of its two battles won after its
// warning phase, through the LastBoss scene to game clear and its dialog.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>From Home, the first stage's battle begun from the stage map, music select and unit select.</summary>
	private static readonly string[] StageOneBattle =
	{
		"HomeController.OnClickStageSelect", "StageIcons0/StageSelectIconController.OnClick", "StageSelectDetailController.OnDecision",
		"MusicSelectController.OnUnitSelect", "UnitSelectControllerNew.OnPlay",
	};

	/// <summary>A new player at Home who has read the home tutorial.</summary>
	private static string NewPlayerAtHome()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick");
		return save;
	}

	private static void RunUntilScene(GameSceneName scene, int frames)
	{
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == scene && !GameSceneManager.Instance.IsChangingScene, frames), scene.ToString());
	}

	/// <summary>Plays the live begun by the taps to its result; what the live handed the result.</summary>
	private static LiveResultDelivery Battle(params string[] taps)
	{
		TestGame.Taps(taps);
		RunUntilScene(GameSceneName.LiveResult, Program.TapIntervalFrames * 3);
		return (LiveResultDelivery)GameSceneManager.Instance.DeliveryData;
	}

	private static UserStage SavedStage(string save, int stageId)
	{
		EngineHost.Configure(null, save);
		return UserSaveData.GetUserStageList(UserSaveData.SaveNumber.UserStageList).Single(stage => stage.stage_id == stageId);
	}

	[Fact]
	public void BattleWonClearsTheStageAndOpensTheNext()
	{
		string save = NewPlayerAtHome();
		int exp = UserDataManager.Instance.GetUserYoukai(1).exp;

		// the audience youkai beaten by the performers' shots: the live cleared, with EXP and gera points
		LiveResultDelivery result = Battle(new[] { "HomeController.OnClickAutoPerfect 0" }.Concat(StageOneBattle).ToArray());
		Assert.True(result.isLiveBattle);
		Assert.True(result.isClear);
		TestGame.Taps("LiveResultController.OnSkipCountUp", "60 LiveResultController.OnNextButton", "300 LiveResultController.OnNextButton");
		RunUntilScene(GameSceneName.StageSelect, Program.SettleFrames);

		Assert.Equal((int)UserStage.StageState.Clear, SavedStage(save, 101).state);
		Assert.NotEqual((int)UserStage.StageState.NonRelease, SavedStage(save, 102).state);
		Assert.True(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList).Single(y => y.id == 1).exp > exp);
	}

	[Fact]
	public void BattleWithNoInputRunsOutOfHpAndIsLost()
	{
		string save = NewPlayerAtHome();
		Battle(StageOneBattle);
		Assert.False(((LiveResultDelivery)GameSceneManager.Instance.DeliveryData).isClear);
		TestGame.Taps("LiveResultController.OnSkipCountUp", "60 LiveResultController.OnNextButton", "300 LiveResultController.OnNextButton");
		RunUntilScene(GameSceneName.StageSelect, Program.SettleFrames);

		Assert.Equal((int)UserStage.StageState.Release, SavedStage(save, 101).state);
		Assert.Equal((int)UserStage.StageState.NonRelease, SavedStage(save, 102).state);
	}

	[Fact]
	public void AreaBossStageBegunFromStageSelectIsWonAndOpensTheNextArea()
	{
		string save = NewPlayerAtHome();
		TestGame.Taps(TestGame.AtPlayersPace("HomeController.OnClickAutoPerfect 0", "HomeController.OnClickStageSelect", "StageIcons0/StageSelectIconController.OnClick",
			"StageSelectDetailController.OnSkipStage", "StageIcons1/StageSelectIconController.OnClick", "StageSelectDetailController.OnSkipStage"));

		// stage 103 against its boss on the boss song, the only one music select offers (its explanation declined): its
		// warning phase (red panels on the alert area) comes before it is beaten
		TestGame.Taps(TestGame.AtPlayersPace("StageIcons2/StageSelectIconController.OnClick", "StageSelectDetailController.OnDecision", "MusicSelectController.OnUnitSelect",
			"UnitSelectControllerNew.OnPlay", "YesNoDialog.OnTapDownNo 0", "YesNoDialog.OnTapDownYes 0"));
		Assert.True(TestGame.BattleToResult().warned);
		Assert.True(((LiveResultDelivery)GameSceneManager.Instance.DeliveryData).isClear);
		TestGame.Taps(TestGame.AtPlayersPace("LiveResultController.OnSkipCountUp", "LiveResultController.OnNextButton", "LiveResultController.OnNextButton"));
		RunUntilScene(GameSceneName.StageSelect, Program.SettleFrames);

		Assert.Equal((int)UserStage.StageState.Clear, SavedStage(save, 103).state);
		Assert.NotEqual((int)UserStage.StageState.NonRelease, SavedStage(save, 201).state);
		Assert.NotEqual((int)UserArea.AreaState.NonRelease, UserSaveData.GetUserAreaList(UserSaveData.SaveNumber.UserAreaList).Single(area => area.area_id == 2).state);
	}

	[Fact]
	public void BattleTutorialIsReadToItsEndAndSavesItsFlag()
	{
		string save = NewPlayerAtHome();
		// its messages, each read after the step before (a tap, flick, swap and appeal chart) has been played
		TestGame.Taps(new[] { "HomeController.OnClickTutorialLiveBattle" }.Concat(Enumerable.Repeat("ScenarioScriptController.OnClick", 6)).ToArray());
		RunUntilScene(GameSceneName.Home, Program.SettleFrames);

		EngineHost.Configure(null, save);
		Assert.True(UserSaveData.GetUserTutorial(UserSaveData.SaveNumber.UserTutorial).GetIsExecuted(TutorialID.LiveBattle));
	}

	[Fact]
	public void LastStageWonOpensTheLastBossAndItsBattleSavesGameClear()
	{
		string save = NewPlayerAtHome();
		// the S rank of はじまりのうた (Normal) gives the last song's score; the stages up to 801 skipped open 813
		TestGame.Taps(TestGame.AtPlayersPace("HomeController.OnClickAutoPerfect 0", "HomeController.OnClickRhythm", "MusicSelectListController.OnRihgtScroll",
			"MusicSelectController.OnUnitSelect", "UnitSelectControllerNew.OnPlay"));
		RunUntilScene(GameSceneName.LiveResult, Program.TapIntervalFrames * 3);
		var taps = new List<string> { "LiveResultController.OnSkipCountUp", "LiveResultController.OnNextButton", "LiveResultController.OnNextButton", "MusicSelectController.OnBackScene",
			"HomeController.OnClickStageSelect" };
		for (int area = 1; area <= 8; area++)
		{
			if (area > 1)
			{
				taps.AddRange(new[] { "StageSelectPrefabBase.OnAreaSelectScene", "AreaSelectListItemUIController.OnClick", "AreaSelectController.OnDecisionScene" });
			}
			for (int icon = 0; icon < (area == 1 ? 3 : area == 8 ? 1 : 2); icon++)
			{
				taps.AddRange(new[] { "StageIcons" + icon + "/StageSelectIconController.OnClick", "StageSelectDetailController.OnSkipStage" });
			}
		}
		TestGame.Taps(TestGame.AtPlayersPace(taps.ToArray()));

		// stage 813 against its boss (its explanation declined), won after its warning phase (red panels, the pyramids of its
		// BigBang window): LiveResult leads to the LastBoss scene
		TestGame.Taps(TestGame.AtPlayersPace("StageIcons1/StageSelectIconController.OnClick", "StageSelectDetailController.OnDecision", "MusicSelectController.OnUnitSelect",
			"UnitSelectControllerNew.OnPlay", "YesNoDialog.OnTapDownNo 0", "YesNoDialog.OnTapDownYes 0"));
		Assert.Equal((true, true), TestGame.BattleToResult(typeof(WallObjectController)));
		Assert.True(((LiveResultDelivery)GameSceneManager.Instance.DeliveryData).isClear);
		TestGame.Taps(TestGame.AtPlayersPace("LiveResultController.OnSkipCountUp", "LiveResultController.OnNextButton", "LiveResultController.OnNextButton"));
		RunUntilScene(GameSceneName.LastBoss, Program.SettleFrames);
		Assert.Equal(1, UserDataManager.Instance.GetCurrentLastBossState());
		TestGame.Taps(TestGame.AtPlayersPace("LastBossSceneController.OnClickInfo 0"));
		Assert.NotNull(Object.FindObjectOfType<StageSelectEnemyInfoController>());

		// its script goes back to the stage map, where 813 begins the last battle, against the last boss
		TestGame.Taps(TestGame.AtPlayersPace("StageSelectEnemyInfoController.OnClickGlassButton", "ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick"));
		RunUntilScene(GameSceneName.StageSelect, Program.SettleFrames);
		TestGame.Taps(TestGame.AtPlayersPace("StageIcons1/StageSelectIconController.OnClick", "StageSelectDetailController.OnDecision", "MusicSelectController.OnUnitSelect", "UnitSelectControllerNew.OnPlay"));
		RunUntilScene(GameSceneName.LiveBattle, Program.SettleFrames);
		Assert.Equal(LastBossDefine.LastBossYoukaiId, ((LiveDelivery)GameSceneManager.Instance.DeliveryData).AudienceYoukaiIds[0]);

		// won after its warning phase, its result (the five performers' new instruments shown) saves game clear
		Assert.Equal((true, true), TestGame.BattleToResult(typeof(WallObjectController)));
		Assert.True(((LiveResultDelivery)GameSceneManager.Instance.DeliveryData).isClear);
		TestGame.Taps(TestGame.AtPlayersPace(new[] { "LiveResultController.OnSkipCountUp", "LiveResultController.OnNextButton", "LiveResultController.OnNextButton" }
			.Concat(Enumerable.Repeat("DialogController.GetNewInstrumentView.OnPushYesButton", 5)).Concat(new[] { "LiveResultController.OnNextButton" }).ToArray()));
		RunUntilScene(GameSceneName.StageSelect, Program.SettleFrames);
		EngineHost.Configure(null, save);
		Assert.Equal((int)LastBossDefine.GameClear.Clear, UserSaveData.GetInt(UserSaveData.SaveNumber.GameClear));

		// the map plays the last boss's win script, which goes Home, where the game-clear dialog takes its OK
		TestGame.Taps("ScenarioScriptController.OnClick");
		RunUntilScene(GameSceneName.Home, Program.SettleFrames);
		Assert.True(GameManager.Instance.IsShowGameClaerDialog);
		TestGame.Taps("DialogController.NoTitleAndYesButtonView.OnYesPressed");
		Assert.False(GameManager.Instance.IsShowGameClaerDialog);
	}
}
