using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Stage select and area select from Home: a stage's detail and its begin, the stage skip that clears a stage and
/// opens the next, an area chosen in the area select.
/// </summary>
public class StageTests
{
	/// <summary>A new player at Home reads the home tutorial and opens the stage map.</summary>
	private static string OpenMap()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick", "HomeController.OnClickStageSelect");
		return save;
	}

	[Fact]
	public void StageSkipClearsTheStageAndSavesTheNextOpen()
	{
		string save = OpenMap();
		TestGame.Taps("StageIcons0/StageSelectIconController.OnClick", "StageSelectDetailController.OnSkipStage", "300 StageSelectPrefabBase.OnBackScene");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home, Program.SettleFrames));

		// read back from the PlayerPrefs file: cleared, and the next stage released through MessageQuestSetStageStates
		EngineHost.Configure(null, save);
		List<UserStage> stages = UserSaveData.GetUserStageList(UserSaveData.SaveNumber.UserStageList, GameDataManager.SaveType.Number1);
		Assert.Equal(1, stages.Find(stage => stage.stage_id == 101).state);
		Assert.Equal(0, stages.Find(stage => stage.stage_id == 102).state);
	}

	[Fact]
	public void AreaChosenOpensItsStageMap()
	{
		OpenMap();
		// the area's boss cleared releases the next area
		foreach (string icon in new[] { "StageIcons0", "StageIcons1", "StageIcons2" })
		{
			TestGame.Taps("300 " + icon + "/StageSelectIconController.OnClick", "StageSelectDetailController.OnSkipStage");
		}
		TestGame.Taps("300 StageSelectPrefabBase.OnAreaSelectScene", "AreaSelectListItemUIController.OnClick", "AreaSelectController.OnDecisionScene");
		Assert.True(EngineHost.RunUntil(() => UserDataManager.Instance.GetUserStageData(201).state == 0, Program.TapIntervalFrames));
		Assert.Equal(GameSceneName.StageSelect, GameSceneManager.Instance.CurrentSceneName);
		Assert.Equal(2, UserDataManager.Instance.GetCurrentAreaID());
	}

	[Fact]
	public void NextAndPreviousAreaOpenEachAreaOnItsCurrentStage()
	{
		OpenMap();
		foreach (string icon in new[] { "StageIcons0", "StageIcons1", "StageIcons2" })
		{
			TestGame.Taps("120 " + icon + "/StageSelectIconController.OnClick", "StageSelectDetailController.OnSkipStage");
		}
		// (the map reloaded after a skip, and area 2 opened the first time, take taps once their opening has played)
		// area 2 on its first stage; with that one cleared, on its second, the highest open; area 1 on its boss stage
		(string tap, int stage)[] steps = { ("90 StageSelectPrefabBase.OnNextArea 2", 201), ("60 StageIcons0/StageSelectIconController.OnClick", 201),
			("StageSelectDetailController.OnSkipStage", 201), ("60 StageSelectPrefabBase.OnPrevArea 1", 103), ("StageSelectPrefabBase.OnNextArea 2", 202),
			("StageSelectPrefabBase.OnPrevArea 1", 103) };
		// the map logs the stage of the icon it selects, the area's current one
		string selected = null;
		System.Action<string, string, LogType> record = (text, stack, type) => selected = text.StartsWith("currentStageId: ") ? text.Substring(16, 3) : selected;
		EngineHost.LogReceived += record;
		try
		{
			foreach ((string tap, int stage) in steps)
			{
				selected = null;
				TestGame.Taps(tap);
				Assert.True(EngineHost.RunUntil(() => selected == stage.ToString() && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames), tap);
			}
		}
		finally
		{
			EngineHost.LogReceived -= record;
		}
	}
}
