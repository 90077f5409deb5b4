using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The developers' tools reached from Home: the test menu starting a live with its settings, Home's debug tools
/// changing the save, the model viewer and the music impact viewer, through the start program's scene table and taps.
/// </summary>
public class DebugTests
{
	/// <summary>Boots a new player to Home, opens the scene with the Home button and waits until it is ready.</summary>
	private static T Open<T>(string homeButton) where T : SceneBase
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("HomeController." + homeButton);
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<T>()?.IsReadyScene == true, Program.SettleFrames));
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void TestMenuStartsTheChosenLive()
	{
		// the menu's settings as a new process has them, whatever a test before left
		TestGame.ResetTestMenu();
		try
		{
			TestMenu menu = Open<TestMenu>("OnClickTestMenu");
			// the character buttons show the names of Resources/Test/Chara_Data_List
			Assert.All(TestGame.Field<UnityEngine.UI.Text[]>(menu, "SelectCharaName"), name => Assert.NotEmpty(name.text));
			// the song list one on (its second button: ゲラゲラおんど), hard, attack mode, a boss stage with the second boss,
			// auto full combo
			TestGame.Taps("TestMenu.PressMusicIndexChange 1", "TestMenu.pressButtonDifficulty", "TestMenu.pressButtonAttackMode",
				"TestMenu.pressButtonBossStage", "TestMenu.pressButtonBossSelect", "TestMenu.PressExitConfig", "TestMenu.PressMusicButton 1");
			// the test menu's part ends as the live's scene loads
			Assert.True(EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "LiveBattle", Program.SettleFrames));

			var delivery = (LiveDelivery)GameSceneManager.Instance.DeliveryData;
			Assert.Equal(2, delivery.BgmNumber);
			Assert.Equal((int)Difficulty.Hard, delivery.difficulty);
			Assert.True(delivery.IsAttackMode);
			Assert.True(delivery.isGuestBoss);
			Assert.Equal(14, delivery.AudienceYoukaiIds[0]);
			Assert.True(GameManager.Instance.AutoPerfect);
		}
		finally
		{
			TestGame.ResetTestMenu();
		}
	}

	[Fact]
	public void TestMenuMusicSelectButtonOpensMusicSelect()
	{
		Open<TestMenu>("OnClickTestMenu");
		TestGame.Taps("TestMenu.MusicSelect");
		Assert.True(EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MusicSelect", Program.SettleFrames));
	}

	[Fact]
	public void HomeDebugToolsChangeTheSave()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps(
			// every song's scores, one medal chosen (the second), then all medals
			"HomeController.OnClickDebugGetAllMusicScore", "HomeController.OnClickDebugGetYokaiMedal", "HomeController.OnClickSelectYokaiMedal 1",
			"HomeController.OnClickDebugGetYokaiMedalEnter", "HomeController.OnClickDebugGetAllMedal",
			// the second song cleared 3 times on easy
			"HomeController.OnClickChangeClearTimes", "HomeController.OnClickSelectMusicResult 1", "ClearTimes0/InputField.set_text 3",
			"HomeController.OnClickChangeClearTimesEnter",
			"HomeController.OnClickDebugModeIsGuestBoss", "HomeController.OnClickAutoAppealWaza",
			// every stage cleared (its lives level the unit up), every youkai's level ten more than the unit leader's
			"HomeController.OnClickDebugGameClear", "HomeController.OnClickDebugSetAudienceYoukaiLevels", "60 HomeController.OnClickDebugLevelDigit2 1",
			"60 HomeController.OnClickDebugLevelEnter",
			// the gera points, which save what the stage saves left in memory
			"300 HomeController.OnClickDebugGetGeraPoint");
		HomeController home = Object.FindObjectOfType<HomeController>();
		int level = int.Parse(TestGame.Field<UnityEngine.UI.Text>(home, "TextLevelDigit2").text + TestGame.Field<UnityEngine.UI.Text>(home, "TextLevelDigit1").text);
		Assert.True(GameManager.Instance.IsGuestBoss);
		Assert.True(GameManager.Instance.AutoAtackModeAppealWaza && GameManager.Instance.IsStartAttackMode && GameManager.Instance.AutoPerfect);

		EngineHost.Configure(null, save);
		var type = GameDataManager.SaveType.Number1;
		// the three scores of every song but the tutorials
		var songs = MusicDatabase.GetAllMusicData().Where(music => music.Category() != MasterData.Music.CATEGORY.TUTORIAL);
		Assert.Subset(UserSaveData.GetUserMusicScoreList(UserSaveData.SaveNumber.UserMusicScoreList, type).Select(score => score.music_score_id).ToHashSet(),
			songs.SelectMany(music => new[] { Difficulty.Easy, Difficulty.Normal, Difficulty.Hard }.Select(difficulty => MusicScoreDatabase.GetMusicIDAndDifficulty(music.Id(), difficulty).Id())).ToHashSet());
		Assert.Equal(Database<MasterData.Medal>.GetAllList().Count, UserSaveData.GetUserMedalList(UserSaveData.SaveNumber.UserMedalList, type).Count);
		Assert.All(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList, type), youkai => Assert.Equal(level, youkai.level));
		Assert.Equal(3, UserSaveData.GetUserMusicResultList(UserSaveData.SaveNumber.UserMusicResultList, type).Single(result => result.music_score_id == 2).clear_times);
		Assert.All(UserSaveData.GetUserStageList(UserSaveData.SaveNumber.UserStageList, type).Where(stage => stage.stage_id != MusicSelectController.RhythmStageID && stage.stage_id != 104),
			stage => Assert.Equal((int)UserStage.StageState.Clear, stage.state));
		Assert.Equal(2, UserSaveData.GetInt(UserSaveData.SaveNumber.GameClear, 0, type));
		Assert.True(UserSaveData.GetInt(UserSaveData.SaveNumber.GeraPoint, 0, type) >= 10000);
	}

	[Fact]
	public void GetAllYoukaiDownloadsThePurchasableModelsFromTheAssetHostAndGrantsThem()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.WithAssetHost(() =>
		{
			TestGame.Taps("HomeController.OnClickDebugGetAllAudienceYoukai");
			Assert.True(EngineHost.RunUntil(() => GameManager.Instance.IsDebugAllArtistYoukais, Program.SettleFrames));
		});
		// the real-money shop's youkai (7) is downloaded, and every youkai with a level 1 parameter is in the save
		Assert.True(File.Exists(Path.Combine(save, "Android/3d/character/youkai/chara_y007/y007")));
		EngineHost.Configure(null, save);
		Assert.Equal(YoukaiParameterDatabase.GetListForLevel(1).Select(parameter => parameter.YoukaiId()).ToHashSet(),
			UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList, GameDataManager.SaveType.Number1).Select(youkai => youkai.youkai_id).ToHashSet());
	}

	[Fact]
	public void ModelViewerShowsTheChosenYoukaiItsMotionAndAppeal()
	{
		ModelViewerApk viewer = Open<ModelViewerApk>("OnClickModelViewerApk");
		TestGame.Taps("ModelViewerApk.OnCharaChanged 2", "ModelViewerApk.ChangeAnim Play", "ModelViewerApk.OnStageChanged 4");
		Assert.StartsWith("y003", TestGame.Field<GameObject>(viewer, "Chara").name);
		Assert.StartsWith("stage01", TestGame.Field<GameObject>(viewer, "Stage").name);

		// the appeal waza plays on its own camera and gives the view back when it ends
		TestGame.Taps("ModelViewerApk.OnStartAppeal");
		Assert.False(TestGame.Field<Canvas>(viewer, "ViewCanvas").gameObject.activeSelf);
		Assert.True(EngineHost.RunUntil(() => !TestGame.Field<bool>(viewer, "IsUpdateAppeal"), Program.SettleFrames));
		Assert.True(TestGame.Field<Canvas>(viewer, "ViewCanvas").gameObject.activeSelf);
	}

	[Fact]
	public void MusicImpactViewerFiresTheChosenYoukaisImpact()
	{
		SceneMusicImpactViewer viewer = Open<SceneMusicImpactViewer>("OnClickMusicImpactViewer");
		Assert.Equal(viewer.GetCharaDataList().Count, TestGame.Field<UnityEngine.UI.Dropdown>(viewer, "CharaListDropdown").options.Count);
		TestGame.Taps("SceneMusicImpactViewer.CharaListDropdown.set_value 2", "SceneMusicImpactViewer.OnArtistYoukaiSelect CharaListDropdown",
			"SceneMusicImpactViewer.DebugButtonSuccess");
		Assert.StartsWith("y003", TestGame.Field<GameObject>(viewer, "ArtistYoukai").name);
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<MusicImpactController>().Any(impact => impact.gameObject.activeInHierarchy), Program.SettleFrames));
	}
}
