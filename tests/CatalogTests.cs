// The catalogs reached from Home's header menu: the artist youkai catalog (cards, sort, filter, a youkai's detail),
// the item catalog's reinforcing (EXP, rhythm skill and appeal items, kept across a start, and the code's refusals),
// and the medal catalog (pages from the save's album sections, the page jump, a medal's youkai info).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CatalogTests
{
	/// <summary>The taps from choosing the item row (its index in the list) to the EXP or skill up panel of the first
	/// card shown.</summary>
	private static string[] UseItemOnFirstCard(int row)
	{
		return new[] { "ItemCatalogItemUIController[" + row + "].OnClick", "ItemCatalogController.OnClickDecision", "ArtistYoukaiCardTapEvent.OnTapYoukaiCard", "ItemCatalogController.OnClickDecision" };
	}

	private static string NewPlayerAtHome()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		return save;
	}

	/// <summary>Opens the scene from Home through the header menu's entry.</summary>
	private static void Open(GameSceneName scene, MenuCategory entry)
	{
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick " + entry);
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == scene && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
	}

	/// <summary>Opens the item catalog and reads its one-time explanation.</summary>
	private static void OpenItemCatalog()
	{
		Open(GameSceneName.ArtistYoukaiCatalog, MenuCategory.ItemCollection);
		TestGame.Taps("ScenarioScriptController.OnClick");
	}

	/// <summary>The youkai of the cards shown, in their order.</summary>
	private static List<UserYoukai> CardsShown()
	{
		List<UserYoukai> shown = new List<UserYoukai>();
		foreach (GameObject card in TestGame.Field<List<GameObject>>(Object.FindObjectOfType<ArtistYoukaiCatalogController>(), "ArtistCardList"))
		{
			if (card.activeSelf)
			{
				shown.Add(card.GetComponent<ArtistYoukaiCardController>().GetUserYoukaiData());
			}
		}
		return shown;
	}

	private static UserYoukai SavedYoukai(int id)
	{
		return UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList, GameDataManager.SaveType.Number1).Find(youkai => youkai.id == id);
	}

	private static int SavedItemCount(int itemId)
	{
		UserItem item = UserSaveData.GetUserItemList(UserSaveData.SaveNumber.UserItemList, GameDataManager.SaveType.Number1).Find(saved => saved.item_id == itemId);
		return item == null ? 0 : item.item_count;
	}

	[Fact]
	public void ArtistCatalogShowsTheYoukaiSortsFiltersAndOpensADetail()
	{
		NewPlayerAtHome();
		Open(GameSceneName.ArtistYoukaiCatalog, MenuCategory.ArtistYoukaiCatalog);
		List<UserYoukai> shown = CardsShown();
		Assert.Equal(Singleton<UserDataManager>.Instance.GetUserYoukaiList().Count, shown.Count);

		TestGame.Taps("ArtistYoukaiCatalogController.OnSort", "ArtistYoukaiSortController.OnSortByHP", "ArtistYoukaiSortController.OnAscending", "ArtistYoukaiSortController.OnSetSort");
		List<int> hps = CardsShown().ConvertAll(youkai => youkai.hp);
		List<int> ascending = new List<int>(hps);
		ascending.Sort();
		Assert.Equal(ascending, hps);

		// the first attribute filtered out
		TestGame.Taps("ArtistYoukaiCatalogController.OnFilter", "ArtistYoukaiFilterController.SetAttribute 0", "ArtistYoukaiFilterController.SetFilter");
		shown = CardsShown();
		Assert.NotEmpty(shown);
		Assert.DoesNotContain(shown, youkai => YoukaiDatabase.GetDataFromID(youkai.youkai_id).YoukaiAttribute() == 1);

		// the first card shown is selected: its detail opens and the back button closes it
		TestGame.Taps("ArtistYoukaiCatalogController.OnTapDetail");
		Assert.Same(shown[0], Object.FindObjectOfType<ArtistYoukaiInformationView>().CurrentUserYoukai);
		Assert.Null(Object.FindObjectOfType<ArtistYoukaiCatalogController>());
		TestGame.Taps("SceneCommonUIController.OnBackButton");
		Assert.NotNull(Object.FindObjectOfType<ArtistYoukaiCatalogController>());
	}

	[Fact]
	public void SortingWithEveryCardFilteredOutLogsNoErrorWhenThePageSettles()
	{
		NewPlayerAtHome();
		Open(GameSceneName.ArtistYoukaiCatalog, MenuCategory.ArtistYoukaiCatalog);
		List<string> errors = ErrorsLoggedWhile(() =>
		{
			// a second card picked, then every attribute filtered out, then a sort of the empty list
			TestGame.Taps("ArtistYoukaiCardTapEvent[1].OnTapYoukaiCard", "ArtistYoukaiCatalogController.OnFilter", "ArtistYoukaiFilterController.SetAttribute 0",
				"ArtistYoukaiFilterController.SetAttribute 1", "ArtistYoukaiFilterController.SetAttribute 2", "ArtistYoukaiFilterController.SetFilter",
				"ArtistYoukaiCatalogController.OnSort", "ArtistYoukaiSortController.OnSetSort");
			EngineHost.RunFrames(Program.SettleFrames);
		});
		Assert.Empty(CardsShown());
		Assert.Empty(errors);
	}

	[Fact]
	public void ExpItemsRaiseTheYoukaiAndTheSaveKeepsItAfterASecondStart()
	{
		string save = NewPlayerAtHome();
		OpenItemCatalog();
		TestGame.Taps(UseItemOnFirstCard(1));
		int youkaiId = Object.FindObjectOfType<ItemCatalogExpController>().CurrentYoukai.id;
		// one EXP ball S (100), previewed, then used: level 2 needs 100
		Assert.True(Program.Tap("ItemCatalogExpController.OnTapPlusButton 0"));
		Program.Tap("ItemCatalogExpController.OnPointerUp");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<ItemCatalogExpController>().PredictionYoukai.level == 2, Program.SettleFrames));
		TestGame.Taps("ItemCatalogExpController.OnClickDecision");
		EngineHost.RunFrames(Program.SettleFrames);

		TestGame.Fresh(save);
		TestGame.BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		Assert.Equal(2, SavedYoukai(youkaiId).level);
		Assert.Equal(100, SavedYoukai(youkaiId).exp);
		Assert.Equal(9, SavedItemCount(3002));
	}

	[Fact]
	public void RhythmSkillAndAppealItemsRaiseTheirLevels()
	{
		string save = NewPlayerAtHome();
		OpenItemCatalog();
		TestGame.Taps(TestGame.AtPlayersPace(UseItemOnFirstCard(5)));
		TestGame.Taps(TestGame.AtPlayersPace("ItemCatalogSkillUpUIController.OnClickDecision 0", "SceneCommonUIController.OnBackButton", "SceneCommonUIController.OnBackButton"));
		TestGame.Taps(TestGame.AtPlayersPace(UseItemOnFirstCard(6)));
		int youkaiId = Object.FindObjectOfType<ItemCatalogController>().GetCurrentSelectedYoukai().id;
		TestGame.Taps(TestGame.AtPlayersPace("ItemCatalogSkillUpUIController.OnClickDecision 1"));
		EngineHost.RunFrames(Program.SettleFrames);

		EngineHost.Configure(null, save);
		Assert.Equal(2, SavedYoukai(youkaiId).skill_level);
		Assert.Equal(2, SavedYoukai(youkaiId).appeal_level);
		Assert.Equal(1, SavedItemCount(4001));
		Assert.Equal(1, SavedItemCount(5001));
	}

	[Fact]
	public void ExpBallsStopAtTheStockAndAtTheMaximumLevel()
	{
		string save = NewPlayerAtHome();
		Singleton<UserDataManager>.Instance.UpdateUserItem(new UserItem(3005, 2));
		OpenItemCatalog();
		TestGame.Taps(UseItemOnFirstCard(1));
		ItemCatalogExpController exp = Object.FindObjectOfType<ItemCatalogExpController>();
		int youkaiId = exp.CurrentYoukai.id;
		// held down, the S balls are added one a frame up to the ten owned
		TestGame.Taps("ItemCatalogExpController.OnTapPlusButton 0", "60 ItemCatalogExpController.OnPointerUp");
		Assert.Equal(10, TestGame.Field<int[]>(exp, "SelectedExpBallCounts")[0]);
		// the second EX ball passes the maximum level: the preview reports the limit and no ball can be added
		TestGame.Taps("ItemCatalogExpController.OnTapPlusButton 3", "60 ItemCatalogExpController.OnPointerUp", "60 ItemCatalogExpController.OnTapPlusButton 1", "300 ItemCatalogExpController.OnPointerUp");
		Assert.Equal(new[] { 10, 0, 0, 2 }, TestGame.Field<int[]>(exp, "SelectedExpBallCounts"));
		TestGame.Taps("ItemCatalogExpController.OnClickDecision", "DialogGetNewInstrumentView.OnPushYesButton", "DialogItemCatalogWindowView.OnYesPressed");
		EngineHost.RunFrames(Program.SettleFrames);

		// the youkai at its maximum level is no longer offered for EXP balls
		Assert.Equal(YoukaiParameterDatabase.GetLevelMax(SavedYoukai(youkaiId).youkai_id), Singleton<UserDataManager>.Instance.GetUserYoukai(youkaiId).level);
		Assert.DoesNotContain(CardsShown(), youkai => youkai.id == youkaiId);
		EngineHost.Configure(null, save);
		Assert.Equal(YoukaiParameterDatabase.GetLevelMax(SavedYoukai(youkaiId).youkai_id), SavedYoukai(youkaiId).level);
		Assert.Equal(0, SavedItemCount(3002));
		Assert.Equal(0, SavedItemCount(3005));
		Assert.Equal(3, SavedItemCount(3003));
	}

	[Fact]
	public void MedalCatalogPagesTheAlbumJumpsToATribeAndShowsAMedalsInfo()
	{
		NewPlayerAtHome();
		// the first medal of the album owned (a new player has none): it is selected when the catalog opens
		MasterData.Medal first = Database<MasterData.Medal>.Get(Singleton<UserDataManager>.Instance.GetUserMedalAlbumSectionList()[0].medal_id);
		Singleton<UserDataManager>.Instance.UpdateUserMedal(new UserMedal { id = 1, medal_id = first.Id() });
		Open(GameSceneName.MedalYoukaiCatalog, MenuCategory.MedalCollection);
		MedalYoukaiCatalogController catalog = Object.FindObjectOfType<MedalYoukaiCatalogController>();
		TestGame.Taps("MedalYoukaiCatalogView.OnYoukaiInfoDialog");
		Assert.Equal(first.Description(), TestGame.Field<UnityEngine.UI.Text>(Object.FindObjectOfType<MedalYoukaiCatalogYoukaiInfoController>(), "MedalInfoText").text);
		TestGame.Taps("MedalYoukaiCatalogYoukaiInfoController.OnCloseDialog");
		Assert.Equal((Singleton<UserDataManager>.Instance.GetUserMedalAlbumSectionList().Count + 11) / 12, TestGame.Field<List<GameObject>>(catalog, "BaseList").Count);

		// the next page's arrow, then the page jump: the boss tribe's first medal is on the last page; a tribe with no
		// medal stays where it is
		cScrollRectSnapController pages = TestGame.Field<cScrollRectSnapController>(catalog, "ScrollRectSnapController");
		TestGame.Taps("cScrollRectSnapController.OnNextBannerButtonClick");
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.Equal(1, pages.currentBannerIndex);
		TestGame.Taps("MedalYoukaiCatalogController.OnPageJump", "MedalYoukaiCatalogPageJumpController.OnTribe " + (int)MedalYoukaiTribe.Boss, "MedalYoukaiCatalogPageJumpController.OnDecision");
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.Equal(TestGame.Field<List<GameObject>>(catalog, "BaseList").Count - 1, pages.currentBannerIndex);
		TestGame.Taps("MedalYoukaiCatalogController.OnPageJump", "MedalYoukaiCatalogPageJumpController.OnTribe " + (int)MedalYoukaiTribe.Isamashi, "MedalYoukaiCatalogPageJumpController.OnDecision");
		EngineHost.RunFrames(Program.SettleFrames);
		Assert.Equal(TestGame.Field<List<GameObject>>(catalog, "BaseList").Count - 1, pages.currentBannerIndex);
	}

	[Fact]
	public void ItemOnACardWhoseModelHoldsItsInstrumentLogsNoError()
	{
		NewPlayerAtHome();
		// youkai 6 (a saxophone, held on its body bone), the highest HP, first in the catalogs
		Open(GameSceneName.ArtistYoukaiCatalog, MenuCategory.ArtistYoukaiCatalog);
		TestGame.Taps("ArtistYoukaiCatalogController.OnSort", "ArtistYoukaiSortController.OnSortByHP", "ArtistYoukaiSortController.OnDescending",
			"ArtistYoukaiSortController.OnSetSort", "SceneCommonUIController.OnBackButton");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
		List<string> errors = ErrorsLoggedWhile(() =>
		{
			// the menu stays open on Home
			TestGame.Taps("MenuPadListController.OnClick " + MenuCategory.ItemCollection);
			Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.ArtistYoukaiCatalog && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
			TestGame.Taps("ScenarioScriptController.OnClick");
			TestGame.Taps(UseItemOnFirstCard(5));
			EngineHost.RunFrames(Program.SettleFrames);
		});
		Assert.Equal(6, Object.FindObjectOfType<ItemCatalogController>().GetCurrentSelectedYoukai().youkai_id);
		Assert.Empty(errors);
	}

	/// <summary>Runs the steps and returns the errors and exceptions logged meanwhile.</summary>
	private static List<string> ErrorsLoggedWhile(System.Action steps)
	{
		List<string> errors = new List<string>();
		System.Action<string, string, LogType> record = (text, stack, type) =>
		{
			if (type == LogType.Error || type == LogType.Exception)
			{
				errors.Add(text);
			}
		};
		EngineHost.LogReceived += record;
		try
		{
			steps();
		}
		finally
		{
			EngineHost.LogReceived -= record;
		}
		return errors;
	}
}
