using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// From Home to the start of a rhythm live: music select, unit select with a unit renamed, and a member replaced on
/// unit formation, through the start program's scene table and the player's taps.
/// </summary>
public class MusicUnitTests
{
	/// <summary>Boots a new player to Home and opens music select, taps there, then opens unit select.</summary>
	private static string BootToUnitSelect(params string[] musicSelectTaps)
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("HomeController.OnClickRhythm");
		TestGame.Taps(musicSelectTaps);
		EngineHost.RunFrames(Program.TapIntervalFrames);
		// what music select chose and plays, before it is left
		MusicSelectListData chosen = ((MusicSelectListController)typeof(MusicSelectController).GetField("ListController", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(Object.FindObjectOfType<MusicSelectController>())).GetCurrentMusicData();
		Assert.True(SoundManager.Instance.IsPlayingBgmName(chosen.PreviewBgmCueName));
		TestGame.Taps("300 MusicSelectController.OnUnitSelect");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<UnitSelectControllerNew>()?.IsInit == true, Program.SettleFrames));
		return save;
	}

	/// <summary>The taps that type a unit name into the rename dialog, end the typing and press yes.</summary>
	private static string[] Typed(string name)
	{
		return new[] { "DialogUnitSelectUnitNameChangeView.UnitNameInputField.set_text " + name, "DialogUnitSelectUnitNameChangeView.OnInputEnd",
			"DialogUnitSelectUnitNameChangeView.OnClickYes" };
	}

	private static UserUnit SavedUnit(string save, int unitNo)
	{
		EngineHost.Configure(null, save);
		return UserSaveData.GetUserUnitList(UserSaveData.SaveNumber.UserUnitList, GameDataManager.SaveType.Number1).Single(unit => unit.unit_no == unitNo);
	}

	[Fact]
	public void ChosenSongAndDifficultyGoOnToUnitSelect()
	{
		// by reading, げらげらおんど (2, the first centred) comes before はじまりのうた (1), the next one left
		BootToUnitSelect("MusicSelectListController.OnSort", "MusicSelectListController.OnAlphabeticalSort",
			"MusicSelectListController.OnLeftScroll", "60 MusicSelectController.OnSetDifficulty 2");

		Assert.Equal(1, UserDataManager.Instance.GetCurrentMusicNo());
		Assert.Equal((int)Difficulty.Hard, UserDataManager.Instance.GetCurrentDifficulty());
		Assert.Equal((int)MusicSelectListController.SortStatus.Alphabetical, UserDataManager.Instance.GetCurrentMusicSort());
		var delivery = (UnitSelectDelivery)GameSceneManager.Instance.DeliveryData;
		Assert.Equal(UnitSelectDelivery.Type.Rhythm, delivery.DeliveryType);
		Assert.Equal(201, delivery.MusicScoreID);
	}

	[Fact]
	public void RenamedUnitIsSavedAndTheLiveBegins()
	{
		string save = BootToUnitSelect("MusicSelectController.OnSetDifficulty 1");
		TestGame.Taps("cScrollRectSnapController.OnNextBannerButtonClick", "cScrollRectSnapController.OnPreviousBannerButtonClick",
			"UnitSelectListItem.OnTapUnitNameEditButton");
		var warning = (Text)typeof(DialogUnitSelectUnitNameChangeView).GetField("WarningText", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(Object.FindObjectOfType<DialogUnitSelectUnitNameChangeView>());

		// symbols are taken out when the typing ends, which leaves no name
		TestGame.Taps(Typed("！？"));
		Assert.Equal("名前を入力してください", warning.text);
		Assert.Equal("ユニット1", SavedUnit(save, 1).name);
		TestGame.Taps(Typed("ゲラゲラ団"));
		TestGame.Taps("UnitSelectControllerNew.OnPlay");

		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.LiveRhythm, Program.SettleFrames));
		var live = (LiveDelivery)GameSceneManager.Instance.DeliveryData;
		Assert.Equal(2, live.BgmNumber);
		Assert.Equal((int)Difficulty.Normal, live.difficulty);
		Assert.NotEmpty(live.TransactionID);
		Assert.Equal("ゲラゲラ団", SavedUnit(save, 1).name);
	}

	[Fact]
	public void NewMemberStaysAfterASecondStart()
	{
		string save = BootToUnitSelect();
		TestGame.Taps("UnitSelectControllerNew.OnTapSettingButton");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<UnitFormationController>()?.IsInit == true, Program.SettleFrames));
		// the sixth owned youkai, on the formation's sixth card, onto the unit's fifth place; the unit select that
		// the decision goes back to saves it on leaving
		TestGame.Taps("drag AttachRootObjectList5 UnitDragDropObjectList4", "UnitFormationController.OnClickDecideButton", "UnitSelectControllerNew.OnBackScene");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.MusicSelect, Program.SettleFrames));

		TestGame.Fresh(save);
		TestGame.BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		Assert.Equal(new[] { 1, 2, 3, 4, 6 }, UserDataManager.Instance.GetUserUnit(1).user_youkai_ids);
	}

	[Fact]
	public void YoukaiIconOpensTheFormationWhoseDetailAndLongTapOpenAndClose()
	{
		BootToUnitSelect();
		// the icon hands on its card's object (the unit's third youkai)
		TestGame.Taps("UnitSelectListItem.OnClickYoukaiIcon YoukaiCardPositions2/PrefabYoukaiCard(Clone)");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<UnitFormationController>()?.IsInit == true, Program.SettleFrames));
		UnitFormationController formation = Object.FindObjectOfType<UnitFormationController>();
		var information = (ArtistYoukaiInformationController)typeof(UnitFormationController).GetField("InformationController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(formation);
		// the detail button and a unit card's long tap each open the detail in place of the formation, and back closes it
		foreach (string open in new[] { "UnitFormationController.OnTapYoukaiDetailButton", "UnitFormationController.OnIconLongTap UnitYoukaiIconComponentList0" })
		{
			TestGame.Taps(open);
			Assert.True(information.gameObject.activeInHierarchy);
			Assert.False(formation.gameObject.activeSelf);
			TestGame.Taps("SceneCommonUIController.OnBackButton");
			Assert.False(information.gameObject.activeSelf);
			Assert.True(formation.gameObject.activeSelf);
		}
		TestGame.Taps("drag AttachRootObjectList5 UnitDragDropObjectList4", "UnitFormationController.OnClickDecideButton");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.UnitSelect, Program.SettleFrames));
		Assert.Equal(new[] { 1, 2, 3, 4, 6 }, UserDataManager.Instance.GetUserUnit(1).user_youkai_ids);
	}
}
