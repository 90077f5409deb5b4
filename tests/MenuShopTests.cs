using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Home's header menu, the missions, the gera-point exchange, the real-money shop and the music collection, through
/// the start program's scene table and the player's taps.
/// </summary>
public class MenuShopTests
{
	/// <summary>The two taps that read Home's first-visit script.</summary>
	private static readonly string[] HomeScriptTaps = { "ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick" };

	private static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	[Fact]
	public void MenuOpensWithItsHintMarksAndGoesToMissions()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps(HomeScriptTaps);
		TestGame.Taps("MenuButtonController.OnClickShowMenu");
		MenuPadController menu = Object.FindObjectOfType<MenuPadController>();
		Assert.True(EngineHost.RunUntil(() => menu.IsShowing, Program.SettleFrames));

		// the new player's youkai are new and some missions are finished already
		GameObject[] marks = Field<GameObject[]>(Object.FindObjectOfType<MenuPadListController>(), "HintMarks");
		Assert.True(marks[0].activeSelf);
		Assert.True(marks[1].activeSelf);
		Assert.True(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList).Exists(youkai => youkai.possession_state == (int)PossessionState.New));
		Assert.True(UserSaveData.GetUserMissionList(UserSaveData.SaveNumber.UserMissionList).Exists(mission => mission.state == (int)MissionState.Complete));

		TestGame.Taps("MenuPadController.OnClickMenuClose", "MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Misson");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.GetActiveScene() == GameSceneName.Mission, Program.SettleFrames));
	}

	[Fact]
	public void FinishedMissionsGiveTheirRewardsAndUnfinishedOnesDoNot()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps(HomeScriptTaps);
		TestGame.Taps("MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Misson",
			"MissionListController.OnClick 1", "DialogMissionDescriptionProView.OnNoPressed", "MissionController.OnClickArtistYoukai",
			"MissionListController.OnClick 12", "SerifWindowController.PressSerifWindowNextCursor", "MissionGetYoukaiController.OnCloseWindow",
			"MissionListController.OnClick 13", "SerifWindowController.PressSerifWindowNextCursor", "MissionGetMedalController.OnCloseWindow",
			"MissionListController.OnClick 10", "DialogMissionGetItem.OnNoPressed",
			"MissionController.OnAllGet", "DialogNoTitleAndYesNoButtonView.OnYesPressed", "DialogMissionGetAllItems.OnNoPressed",
			"MissionController.OnBackScene");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));

		// read back from the PlayerPrefs file: the unfinished mission 1 is untouched, 10 to 13 are received (11 opened by
		// 10 and finished by the youkai 12 gave), with their items, youkai and medal
		EngineHost.Configure(null, save);
		List<UserMission> missions = UserSaveData.GetUserMissionList(UserSaveData.SaveNumber.UserMissionList);
		Assert.Equal((int)MissionState.Progress, missions.Find(mission => mission.mission_id == 1).state);
		Assert.All(new[] { 10, 11, 12, 13 }, id => Assert.Equal((int)MissionState.Received, missions.Find(mission => mission.mission_id == id).state));
		List<UserItem> items = UserSaveData.GetUserItemList(UserSaveData.SaveNumber.UserItemList);
		Assert.Equal(2, items.Find(item => item.item_id == 3004).item_count);
		Assert.Equal(1, items.Find(item => item.item_id == 3005).item_count);
		Assert.Contains(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList), youkai => youkai.youkai_id == 6);
		Assert.Contains(UserSaveData.GetUserMedalList(UserSaveData.SaveNumber.UserMedalList), medal => medal.medal_id == 1);
	}
}
