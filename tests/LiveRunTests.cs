// The rhythm live run from Home as a player runs it: begun from music and unit select and played by Home's
// auto-perfect switch, saved and shown on its result; a live with no input, lost; the in-live tutorial read to its
// end.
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
	public void AutoPerfectLiveIsSavedAndShownOnItsResult()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		int exp = UserDataManager.Instance.GetUserYoukai(1).exp;
		int gera = UserDataManager.Instance.GetGeraPoint();
		// the current song (2, Normal) begun from music and unit select
		TestGame.Taps("HomeController.OnClickAutoPerfect 0", "HomeController.OnClickRhythm", "MusicSelectController.OnUnitSelect", "UnitSelectControllerNew.OnPlay");

		// every note of the chart PERFECT, a full combo, the live cleared
		LiveResultDelivery result = PlayToResult();
		Assert.True(result.isClear);
		Assert.Equal(new[] { 24, 0, 0, 0 }, result.AchievementData.tap_results);
		Assert.Equal(1, result.AchievementData.is_fullcombo);
		Assert.Equal(24, result.comboCountMax);

		// the result counts its pages through (the score shown), then goes back to music select
		TestGame.Taps("LiveResultController.OnSkipCountUp");
		Assert.Contains(Object.FindObjectsOfType<Text>(), text => text.text == result.scorePoint.ToString());
		TestGame.Taps("LiveResultController.OnNextButton", "60 LiveResultController.OnNextButton");
		RunUntilScene(GameSceneName.MusicSelect);

		// read back from the PlayerPrefs file: the music result, the youkai's EXP and the dropped gera points
		EngineHost.Configure(null, save);
		UserMusicResult saved = UserSaveData.GetUserMusicResultList(UserSaveData.SaveNumber.UserMusicResultList).Single(r => r.music_score_id == result.musicScoreID);
		Assert.Equal(result.scorePoint, saved.high_score);
		Assert.Equal(1, saved.clear_times);
		Assert.Equal(1, saved.rank_4_times);
		Assert.True(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList).Single(y => y.id == 1).exp > exp);
		Assert.True(UserSaveData.GetInt(UserSaveData.SaveNumber.GeraPoint) > gera);
	}

	[Fact]
	public void AutoPerfectLiveDropsAlikeUnderACommaDecimalLocale()
	{
		int Play()
		{
			TestGame.BootToHome(TestGame.Fresh(), TestGame.NewPlayerTaps);
			int gera = UserDataManager.Instance.GetGeraPoint();
			TestGame.Taps("HomeController.OnClickAutoPerfect 0", "HomeController.OnClickRhythm", "MusicSelectController.OnUnitSelect", "UnitSelectControllerNew.OnPlay");
			PlayToResult();
			return UserDataManager.Instance.GetGeraPoint() - gera;
		}
		int dropped = Play();
		// a device set to German, whose decimal separator is a comma; the master data's constants are written with a period
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Assert.Equal(dropped, Play());
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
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
