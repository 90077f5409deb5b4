// The rhythm live run from Home as a player runs it: a new player's first live, begun with its transaction as unit
// select begins it and played by Home's auto-perfect switch, saved and shown on its result; a live with no input,
// lost; the in-live tutorial read to its end.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LiveRunTests
{
	/// <summary>Runs the live until its result screen is open; what the live handed the result.</summary>
	private static LiveResultDelivery PlayToResult()
	{
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.LiveResult && !GameSceneManager.Instance.IsChangingScene, Program.TapIntervalFrames * 2));
		return (LiveResultDelivery)GameSceneManager.Instance.DeliveryData;
	}

	private static void RunUntilScene(GameSceneName scene)
	{
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == scene && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
	}

	[Fact]
	public void FirstLiveIsPlayedPerfectSavedAndShownOnItsResult()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("HomeController.OnClickAutoPerfect 0");
		int exp = UserDataManager.Instance.GetUserYoukai(1).exp;
		int gera = UserDataManager.Instance.GetGeraPoint();

		// the practice song (music score 4) at Easy for unit 1, begun as unit select begins a rhythm live
		bool begun = false;
		var begin = new MessageQuestBeginLive(new MessageQuestBeginLive.MessageSendData { stage_id = 101, music_score_id = 4, unit_no = 1 }, m => begun = true);
		GameManager.Instance.StartCoroutine(begin.Send());
		Assert.True(EngineHost.RunUntil(() => begun, 60) && begin.IsSuccess);
		var received = (MessageQuestBeginLive.MessageReceiveData)begin.ReceiveData;
		int[] unit = UserDataManager.Instance.GetUserUnit(1).user_youkai_ids;
		GameSceneManager.Instance.ChangeScene(GameSceneName.LiveRhythm, new LiveDelivery
		{
			BgmNumber = 4, difficulty = (int)Difficulty.Easy, StageID = 101, TransactionID = received.transaction_id, UserYoukaiIds = unit,
			UserYoukais = unit.Select(id => UserDataManager.Instance.GetUserYoukai(id)).ToArray(),
			AudienceYoukaiIds = received.audience_youkai_ids.ToArray(), AudienceYoukaiLevels = received.audience_youkai_levels.ToArray(),
			DropItemIDs = received.drop_item_ids.ToArray(),
		});

		// every note of the chart PERFECT, a full combo, the live cleared
		LiveResultDelivery result = PlayToResult();
		Assert.True(result.isClear);
		Assert.Equal(new[] { 16, 0, 0, 0 }, result.AchievementData.tap_results);
		Assert.Equal(1, result.AchievementData.is_fullcombo);
		Assert.Equal(16, result.comboCountMax);

		// the result counts its pages through (the score shown), then a first cleared live goes back home
		TestGame.Taps("LiveResultController.OnSkipCountUp");
		Assert.Contains(Object.FindObjectsOfType<Text>(), text => text.text == result.scorePoint.ToString());
		TestGame.Taps("LiveResultController.OnNextButton", "LiveResultController.OnNextButton");
		RunUntilScene(GameSceneName.Home);

		// read back from the PlayerPrefs file: the music result, the youkai's EXP and the dropped gera points
		EngineHost.Configure(null, save);
		UserMusicResult saved = UserSaveData.GetUserMusicResultList(UserSaveData.SaveNumber.UserMusicResultList).Single(r => r.music_score_id == 4);
		Assert.Equal(result.scorePoint, saved.high_score);
		Assert.Equal(1, saved.clear_times);
		Assert.Equal(1, saved.rank_4_times);
		Assert.True(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList).Single(y => y.id == 1).exp > exp);
		Assert.True(UserSaveData.GetInt(UserSaveData.SaveNumber.GeraPoint) > gera);
	}

	[Fact]
	public void LiveWithNoInputMissesEveryNoteAndIsLost()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("HomeController.OnClickLive 0");

		LiveResultDelivery result = PlayToResult();
		Assert.False(result.isClear);
		Assert.Equal(0, result.comboCountMax);
		Assert.Equal(new[] { 0, 0, 0 }, result.AchievementData.tap_results.Take(3));
		Assert.True(result.AchievementData.tap_results[3] > 0);
	}

	[Fact]
	public void TutorialLiveIsReadToItsEndAndSavesItsFlag()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		// its messages, each read after the step before has been played
		TestGame.Taps(new[] { "HomeController.OnClickTutorialLiveRhythm" }.Concat(Enumerable.Repeat("ScenarioScriptController.OnClick", 6)).ToArray());
		RunUntilScene(GameSceneName.Home);

		EngineHost.Configure(null, save);
		Assert.True(UserSaveData.GetUserTutorial(UserSaveData.SaveNumber.UserTutorial).GetIsExecuted(TutorialID.LiveRhythm));
		Assert.Contains(4, UserSaveData.GetIntList(UserSaveData.SaveNumber.UserScenarioScriptIdList));
	}
}
