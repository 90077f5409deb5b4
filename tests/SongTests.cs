// The songs a player can own beside the first ones, each played to its result with Home's auto-perfect switch:
// みほんのうた (5) from the test menu, ゲラポのうた (6) from music select once the GP shop has exchanged it, and the DLC
// songs ダウンロードのうた (7) and パックのうた (8) from the test menu once their sound is downloaded.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SongTests
{
	/// <summary>Runs until the live's result screen is open; what the live handed the result.</summary>
	private static LiveResultDelivery PlayToResult()
	{
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.LiveResult && !GameSceneManager.Instance.IsChangingScene, Program.TapIntervalFrames * 2));
		return (LiveResultDelivery)GameSceneManager.Instance.DeliveryData;
	}

	/// <summary>The result's pages, music select, and back home.</summary>
	private static void ResultToHome()
	{
		TestGame.Taps("LiveResultController.OnSkipCountUp", "LiveResultController.OnNextButton", "60 LiveResultController.OnNextButton",
			"MusicSelectController.OnBackScene");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
	}

	/// <summary>The test menu's live of that song (Normal): cleared with every note PERFECT. The list is moved on from
	/// where the last visit left it.</summary>
	private static void TestMenuLive(int music, int notes)
	{
		int index = (int)typeof(TestMenu).GetField("MusicButtonIndex", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		TestGame.Taps("HomeController.OnClickTestMenu", "TestMenu.PressMusicIndexChange " + (music - index), "TestMenu.PressMusicButton 0");
		LiveResultDelivery result = PlayToResult();
		Assert.Equal(MusicScoreDatabase.GetMusicIDAndDifficulty(music, Difficulty.Normal).Id(), result.musicScoreID);
		Assert.True(result.isClear);
		Assert.Equal(new[] { notes, 0, 0, 0 }, result.AchievementData.tap_results);
		ResultToHome();
	}

	[Fact]
	public void SongsFiveToEightArePlayedToTheirResults()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick", "HomeController.OnClickAutoPerfect 0");

		// ゲラポのうた exchanged for gera points, then played from music select (three songs to the left of the current
		// one, each scroll and the choice once the list has stopped): its Normal score's result is saved
		TestGame.Taps("HomeController.OnClickDebugGetGeraPoint", "MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick GpShop",
			"ShopController.OnTapMusicTab", "ShopListItemUIController.OnTapDetailButton", "ShopPurchaseController.OnTapExchange",
			"MusicGetDialogController.OnCloseDialog", "ShopController.OnBackScene", "HomeController.OnClickRhythm",
			"MusicSelectListController.OnLeftScroll", "30 MusicSelectListController.OnLeftScroll", "30 MusicSelectListController.OnLeftScroll",
			"30 MusicSelectController.OnUnitSelect", "UnitSelectControllerNew.OnPlay");
		LiveResultDelivery result = PlayToResult();
		Assert.Equal(106, result.musicScoreID);
		Assert.True(result.isClear);
		Assert.Equal(6, result.comboCountMax);
		Assert.Equal(result.scorePoint, UserDataManager.Instance.GetUserMusicResult(106).high_score);
		ResultToHome();

		TestGame.ResetTestMenu();
		try
		{
			TestMenuLive(5, 6);
			DlcSongs(save);
		}
		finally
		{
			TestGame.ResetTestMenu();
		}
	}

	/// <summary>The DLC songs' sound downloaded, then each played from the test menu.</summary>
	private static void DlcSongs(string save)
	{
		// the song pack, paid (this test's own mark: the billing stand-in pays nothing), offers its download in the
		// real-money shop; the sound of songs 7 and 8 is installed from the sound server
		UserDataManager.Instance.UpdateUserPurchaseList(new UserPurchase(4, (int)ShopController.SceneType.DLC, (int)ShopState.Purchased));
		TestGame.Taps("HomeController.OnClickRealMoneyShop", "PurchaseConsentDialogController.OnCloseDialog", "ShopController.OnTapMusicTab",
			"ShopListItemUIController.OnTapDetailButton");
		ShopPurchaseController detail = UnityEngine.Object.FindObjectOfType<ShopPurchaseController>();
		Assert.True(((GameObject)typeof(ShopPurchaseController).GetField("DownloadButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(detail)).activeSelf);
		TestGame.WithAssetHost(() =>
		{
			TestGame.Taps("ShopPurchaseController.OnTapDownload", "DialogNoTitleAndYesNoButtonView.OnYesPressed");
			Assert.True(EngineHost.RunUntil(() => UserDataManager.Instance.GetUserPurchase(4, (int)ShopController.SceneType.DLC).purchaseState == (int)ShopState.Downloaded, Program.SettleFrames));
		});
		Assert.True(File.Exists(Path.Combine(save, "ExternalSounds", "bgm_007", "bgm_007.acb")));
		Assert.True(File.Exists(Path.Combine(save, "ExternalSounds", "tapse_008", "tapse_008.acb")));
		TestGame.Taps("ShopController.OnBackScene");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));

		TestMenuLive(7, 6);
		TestMenuLive(8, 6);
	}
}
