using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Home's header menu, the missions, the gera-point exchange, the real-money shop and the music collection, through
/// the start program's scene table and the player's taps.
/// </summary>
public class MenuShopTests
{
	/// <summary>The two taps that read Home's first-visit script.</summary>
	private static readonly string[] HomeScriptTaps = { "ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick" };

	/// <summary>The save's record of the GP shop's youkai row (4).</summary>
	private static UserPurchase YoukaiExchange()
	{
		return UserSaveData.GetUserPurchaseList(UserSaveData.SaveNumber.UserPurchaseList).Find(purchase => purchase.id == 4 && purchase.purchaseType == (int)ShopController.SceneType.GP);
	}

	/// <summary>A new player on Home with its first-visit script read; the save folder.</summary>
	private static string NewPlayerOnHome()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps(HomeScriptTaps);
		return save;
	}

	/// <summary>Runs until the game has changed to that scene.</summary>
	private static void ReachScene(GameSceneName scene)
	{
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == scene && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
	}

	[Fact]
	public void MenuOpensWithItsHintMarksAndGoesToMissions()
	{
		NewPlayerOnHome();
		TestGame.Taps("MenuButtonController.OnClickShowMenu");
		MenuPadController menu = Object.FindObjectOfType<MenuPadController>();
		Assert.True(EngineHost.RunUntil(() => menu.IsShowing, Program.SettleFrames));

		// the new player's youkai are new and some missions are finished already
		GameObject[] marks = TestGame.Field<GameObject[]>(Object.FindObjectOfType<MenuPadListController>(), "HintMarks");
		Assert.True(marks[0].activeSelf);
		Assert.True(marks[1].activeSelf);
		Assert.True(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList).Exists(youkai => youkai.possession_state == (int)PossessionState.New));
		Assert.True(UserSaveData.GetUserMissionList(UserSaveData.SaveNumber.UserMissionList).Exists(mission => mission.state == (int)MissionState.Complete));

		TestGame.Taps("MenuPadController.OnClickMenuClose", "MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Misson");
		ReachScene(GameSceneName.Mission);
	}

	[Fact]
	public void FinishedMissionsGiveTheirRewardsAndUnfinishedOnesDoNot()
	{
		string save = NewPlayerOnHome();
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Misson",
			"MissionListController.OnClick 1", "DialogMissionDescriptionProView.OnNoPressed", "MissionController.OnClickArtistYoukai",
			"MissionListController.OnClick 12", "SerifWindowController.PressSerifWindowNextCursor", "MissionGetYoukaiController.OnCloseWindow",
			"60 MissionListController.OnClick 13", "300 SerifWindowController.PressSerifWindowNextCursor", "MissionGetMedalController.OnCloseWindow",
			"60 MissionListController.OnClick 10", "DialogMissionGetItem.OnNoPressed",
			"60 MissionController.OnAllGet", "60 DialogNoTitleAndYesNoButtonView.OnYesPressed", "60 DialogMissionGetAllItems.OnNoPressed",
			"300 MissionController.OnBackScene");
		ReachScene(GameSceneName.Home);

		// a second start, whose Home checks the purchases: no shop sells the youkai 12 gave, so the check leaves it
		TestGame.Fresh(save);
		TestGame.BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		EngineHost.RunFrames(Program.SettleFrames);

		// read back from the PlayerPrefs file: the unfinished mission 1 is untouched, 10 to 13 are received (11 opened by
		// 10 and finished by the youkai 12 gave), with their items, youkai and medal
		EngineHost.Configure(null, save);
		List<UserMission> missions = UserSaveData.GetUserMissionList(UserSaveData.SaveNumber.UserMissionList);
		Assert.Equal((int)MissionState.Progress, missions.Find(mission => mission.mission_id == 1).state);
		Assert.All(new[] { 10, 11, 12, 13 }, id => Assert.Equal((int)MissionState.Received, missions.Find(mission => mission.mission_id == id).state));
		List<UserItem> items = UserSaveData.GetUserItemList(UserSaveData.SaveNumber.UserItemList);
		Assert.Equal(2, items.Find(item => item.item_id == 3004).item_count);
		Assert.Equal(1, items.Find(item => item.item_id == 3005).item_count);
		Assert.Contains(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList), youkai => youkai.youkai_id == 8);
		Assert.Contains(UserSaveData.GetUserMedalList(UserSaveData.SaveNumber.UserMedalList), medal => medal.medal_id == 1);
	}

	[Fact]
	public void MissionListPutsReceivedMissionsFirstThenTheFurthestAlong()
	{
		NewPlayerOnHome();
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Misson", "MissionController.OnClickArtistYoukai",
			"MissionListController.OnClick 10", "DialogMissionGetItem.OnNoPressed");
		MissionListController list = Object.FindObjectOfType<MissionListController>();
		List<MissionListData> listed = TestGame.Field<List<MissionListData>>(list, "ListData");
		Assert.True(EngineHost.RunUntil(() => list.IsChange && listed.Exists(data => data.ID == 11), Program.SettleFrames));

		// the received 10 comes first, then the finished 12 and 13, 11 (which 10 opened) at 6 of 7 youkai and 4 at level 1 of 5
		List<int> youkaiTab = listed.FindAll(data => data.Category == (int)MissionCategory.ArtistYoukai).ConvertAll(data => data.ID);
		Assert.Equal(10, youkaiTab[0]);
		Assert.Equal(new[] { 12, 13, 11, 4 }, youkaiTab.Skip(1));
	}

	[Fact]
	public void TicketMissionsDescriptionOpens()
	{
		// mission 3 gives one music ticket and no second item
		NewPlayerOnHome();
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Misson", "MissionController.OnClickLiveBattle", "MissionListController.OnClick 3");
		DialogMissionDescriptionProView view = null;
		Assert.True(EngineHost.RunUntil(() => (view = Object.FindObjectOfType<DialogMissionDescriptionProView>()) != null && !view.GetComponentInParent<DialogController>().GetComponentInChildren<DialogBase>().IsClosed, Program.SettleFrames));
	}

	[Fact]
	public void GeraPointExchangeIsRefusedWithoutPointsAndGivesTheYoukaiWithThem()
	{
		string save = NewPlayerOnHome();
		string[] exchangeYoukai = { "ShopController.OnTapYoukaiTab", "ShopListItemUIController.OnTapDetailButton", "ShopPurchaseController.OnTapExchange", "DialogNoTitleAndYesButtonView.OnYesPressed" };

		// no gera points: the shop's own check refuses and the save keeps what it had
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick GpShop");
		TestGame.Taps(exchangeYoukai);
		TestGame.Taps("ShopController.OnBackScene", "ShopController.OnBackScene");
		ReachScene(GameSceneName.Home);
		Assert.Equal(0, UserSaveData.GetInt(UserSaveData.SaveNumber.GeraPoint));
		Assert.Equal((int)ShopState.NotPurchased, YoukaiExchange().purchaseState);

		// Home's debug button gives 10000: the exchange spends 2000 and gives the youkai (its level, as it is owned)
		TestGame.Taps("HomeController.OnClickDebugGetGeraPoint", "MenuPadListController.OnClick GpShop");
		TestGame.Taps(exchangeYoukai);
		TestGame.Taps("SerifWindowController.PressSerifWindowNextCursor", "MissionGetYoukaiController.OnCloseWindow", "ShopController.OnBackScene");
		ReachScene(GameSceneName.Home);
		EngineHost.Configure(null, save);
		Assert.Equal(8000, UserSaveData.GetInt(UserSaveData.SaveNumber.GeraPoint));
		Assert.Equal((int)ShopState.Purchased, YoukaiExchange().purchaseState);
	}

	[Fact]
	public void UnpaidPurchaseInTheRealMoneyShopGrantsNothing()
	{
		string save = NewPlayerOnHome();
		TestGame.Taps("HomeController.OnClickRealMoneyShop", "PurchaseConsentDialogController.OnCloseDialog");
		ReachScene(GameSceneName.Shop);

		// the songs, the song pack and the character of real_money_shops, at the master price the store stand-in leaves
		List<ShopListData> listed = TestGame.Field<List<ShopListData>>(Object.FindObjectOfType<ShopController>(), "PackageDataList");
		Assert.Equal(new[] { 2, 3, 4 }, listed.ConvertAll(data => data.ID).FindAll(id => id > 1).OrderBy(id => id));
		Assert.Equal(480, listed.Find(data => data.ID == 4).Price);
		// the restore at the shop's start found nothing
		Assert.Null(PurchaserManager.Instance.GetPendingProducts());

		TestGame.Taps("ShopListItemUIController.OnTapDetailButton", "ShopPurchaseController.OnTapPurchased");
		EngineHost.RunFrames(Program.TapIntervalFrames);
		DialogViewBase shown = Object.FindObjectOfType<DialogNoTitleAndYesButtonView>();
		Assert.Equal(TextDatabase.Get("PURCHASE_DIALOG_BUY_FAILED"), ((Text)typeof(DialogViewBase).GetField("MessageText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shown)).text);
		TestGame.Taps("DialogNoTitleAndYesButtonView.OnYesPressed", "ShopController.OnBackScene", "ShopController.OnBackScene");
		ReachScene(GameSceneName.Home);
		EngineHost.Configure(null, save);
		Assert.All(UserSaveData.GetUserPurchaseList(UserSaveData.SaveNumber.UserPurchaseList), purchase => Assert.Equal((int)ShopState.NotPurchased, purchase.purchaseState));
		Assert.DoesNotContain(UserSaveData.GetUserMusicScoreList(UserSaveData.SaveNumber.UserMusicScoreList), score => score.music_score_id == 7 || score.music_score_id == 8);
	}

	[Fact]
	public void MusicCollectionPlaysThePreviewAndTakesADlcSongToTheShop()
	{
		NewPlayerOnHome();
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick MusicCollection");
		ReachScene(GameSceneName.MusicCollection);

		// the owned songs are released, the DLC ones buyable; the first one's preview plays
		MusicCollectionListController list = Object.FindObjectOfType<MusicCollectionListController>();
		Assert.Equal((int)MusicCollection.MusicStatus.Released, list.GetMusicData(1).Status);
		Assert.Equal((int)MusicCollection.MusicStatus.DownloadLicenses, list.GetMusicData(7).Status);
		Assert.True(SoundManager.Instance.IsPlayingBgmName("bgm_001_preview"));

		TestGame.Taps("MusicCollectionController.OnScrollbar True", "MusicCollectionListController.ListScrollbar.set_value 0.72", "MusicCollectionController.OnScrollbar False",
			"60 MusicCollectionListController.OnClickJacketButton", "PurchaseConsentDialogController.OnCloseDialog");
		ReachScene(GameSceneName.Shop);
		Assert.Equal(ShopController.ViewType.Detail, Object.FindObjectOfType<ShopMainView>().GetViewType());
	}

	[Fact]
	public void AccountLinkMissionGivesItsYoukai()
	{
		string save = NewPlayerOnHome();
		// the account linked to the sign-in service on Title (each dialog's button once it has opened, the title once the
		// last has closed) finishes mission 6 (on the Other tab)
		TestGame.Fresh(save);
		TestGame.BootToHome(save, "TitleController.OnLevel5ID", "30 Level5IDLinkController.OnExplanationYesClick", "60 Level5IDLinkController.OnMenuLinkClick",
			"30 TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Misson", "MissionController.OnClickOther",
			"MissionListController.OnClick 6", "SerifWindowController.PressSerifWindowNextCursor", "MissionGetYoukaiController.OnCloseWindow");
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.Equal((int)MissionState.Received, UserDataManager.Instance.GetUserMissionList().Find(mission => mission.mission_id == 6).state);
		Assert.Equal(1, UserDataManager.Instance.GetUserYoukaiForYoukaiID(8).level);
	}
}
