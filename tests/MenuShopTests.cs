using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Home's header menu, the missions, the gera-point exchange, the real-money shop and the music collection, through
/// the start program's scene table and the player's taps.
/// </summary>
public class MenuShopTests
{
	private static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	[Fact]
	public void MenuOpensWithItsHintMarksAndGoesToMissions()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("MenuButtonController.OnClickShowMenu");
		MenuPadController menu = Object.FindObjectOfType<MenuPadController>();
		Assert.True(EngineHost.RunUntil(() => menu.IsShowing, Program.SettleFrames));

		// the new player's youkai are new and no mission is finished yet
		GameObject[] marks = Field<GameObject[]>(Object.FindObjectOfType<MenuPadListController>(), "HintMarks");
		Assert.Equal(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList).Exists(youkai => youkai.possession_state == (int)PossessionState.New), marks[0].activeSelf);
		Assert.False(marks[1].activeSelf);

		TestGame.Taps("MenuPadController.OnClickMenuClose", "MenuButtonController.OnClickShowMenu", "MenuPadListController.OnClick Misson");
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.GetActiveScene() == GameSceneName.Mission, Program.SettleFrames));
	}
}
