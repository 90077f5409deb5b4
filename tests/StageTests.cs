using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Stage select and area select from Home: a stage's detail and its begin, the stage skip that clears a stage and
/// opens the next, an area chosen in the area select, the stage select's dialog.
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

	/// <summary>The stage select's dialog, once it shows the mode's window (its fields read by name below).</summary>
	private static StageSelectDialogController Dialog(string mode)
	{
		StageSelectDialogController dialog = null;
		Assert.True(EngineHost.RunUntil(() => (dialog = Object.FindObjectOfType<StageSelectDialogController>()) != null && Shown(dialog, mode), Program.SettleFrames), mode);
		return dialog;
	}

	private static bool Shown(StageSelectDialogController dialog, string name)
	{
		object shown = TestGame.Field<object>(dialog, name);
		return (shown as GameObject ?? ((Component)shown).gameObject).activeInHierarchy;
	}

	private static string[] Texts(StageSelectDialogController dialog, params string[] names)
	{
		return names.SelectMany(name => TestGame.Field<object>(dialog, name) as List<UnityEngine.UI.Text> ?? new List<UnityEngine.UI.Text> { (UnityEngine.UI.Text)TestGame.Field<object>(dialog, name) }).Select(text => text.text).ToArray();
	}

	[Fact]
	public void StageSelectDialogShowsAHiddenStagesConditionsItsOpeningAndASongToUnlock()
	{
		OpenMap();
		foreach (string icon in new[] { "StageIcons0", "StageIcons1", "StageIcons2" })
		{
			TestGame.Taps("120 " + icon + "/StageSelectIconController.OnClick", "StageSelectDetailController.OnSkipStage");
		}
		// hidden stage 104: its song owned and the area's boss cleared are stamped, カラクリ大将's medal (which no stage drops) not yet
		TestGame.Taps("120 StageIcons3/StageSelectIconController.OnClick");
		StageSelectDialogController dialog = Dialog("SecretUnlockDialog");
		Assert.Equal(new[] { "「はじまりの森 ひみつ」は\n以下の条件をすべてクリアすると解放されます。", "楽曲「よるのパレード」を解放する", "はじまりの森 3をクリアする", "カラクリ大将メダルを手に入れる" },
			Texts(dialog, "SecretStageText", "UnlockConditionTextList"));
		Assert.Equal(new[] { true, true, false }, ((List<GameObject>)TestGame.Field<object>(dialog, "ClearStampList")).Select(stamp => stamp.activeSelf));
		TestGame.Taps("StageSelectDialogController.OnCloseDialog");
		Assert.True(EngineHost.RunUntil(() => dialog == null, Program.TapIntervalFrames));

		// with the medal, the next stage's save opens it: the map reveals it with its conditions and the stamp
		TestGame.Taps("StageSelectPrefabBase.OnBackScene", "HomeController.OnClickDebugGetYokaiMedal", "HomeController.OnClickSelectYokaiMedal 6",
			"HomeController.OnClickSelectYokaiMedal 1", "HomeController.OnClickDebugGetYokaiMedalEnter", "HomeController.OnClickStageSelect",
			"120 StageIcons2/StageSelectIconController.OnClick", "StageSelectDetailController.OnSkipStage");
		dialog = Dialog("OpenScecretDialog");
		Assert.True(EngineHost.RunUntil(() => Shown(dialog, "OmigotoStamp") && dialog.OmigotoStamp.GetComponent<UnityEngine.UI.Image>().color.a >= 1, Program.TapIntervalFrames));
		Assert.Equal("カラクリ大将メダルを手に入れる", Texts(dialog, "OpenConditionTextList")[2]);
		TestGame.Taps("StageSelectDialogController.OnCloseDialog");
		Assert.True(EngineHost.RunUntil(() => dialog == null && UserDataManager.Instance.GetUserStageData(104).state == 0, Program.TapIntervalFrames));

		// stage 823 without its song (the game cleared): the song it needs, and the song and rank that give it
		TestGame.Taps("StageSelectPrefabBase.OnBackScene", "HomeController.OnClickDebugGameClear");
		Assert.True(EngineHost.RunUntil(() => !Loading.Instance.IsLoading, Program.TapIntervalFrames));
		TestGame.Taps("HomeController.OnClickStageSelect", "120 StageIcons2/StageSelectIconController.OnClick");
		dialog = Dialog("MusicUnlockDialog");
		Assert.Equal(new[] { "さいごのうたで遊べるようになった", "さいごのうたをスコアランクでS以上にする" }, Texts(dialog, "MusicText", "GetMusicText"));
		Assert.Equal(new[] { false, false, true, false }, dialog.DifficultyImages.Select(image => image.gameObject.activeSelf));
		TestGame.Taps("StageSelectDialogController.OnCloseDialog");
		Assert.True(EngineHost.RunUntil(() => dialog == null, Program.TapIntervalFrames));
	}
}
