// The test menu's boss select: each of the seven bosses between Mitsumatanozuchi and Kusoyumemigachino fought in the
// attack mode's boss stage with Home's auto-perfect switch, through its own action controller, its explanation read.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossSelectTests
{
	[Fact]
	public void EachBossOfTheBossSelectIsFoughtThroughItsOwnControllerToAWin()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick", "HomeController.OnClickAutoPerfect 0");

		// the boss select's steps 1 to 7: bosses 14 and 98 to 103, each with its controller and its explanation
		var bosses = new (Type controller, TutorialID explanation)[]
		{
			(typeof(DaikokaiActionController), TutorialID.Daikokaisencho),
			(typeof(YamelinjaActionController), TutorialID.Yamelinjasensei),
			(typeof(MosoActionController), TutorialID.Mosomonmon),
			(typeof(KabukiActionController), TutorialID.Kabukiroid),
			(typeof(GalactaActionController), TutorialID.Galactalian),
			(typeof(PrisonActionController), TutorialID.Prisonbreaker),
			(typeof(GogogoActionController), TutorialID.Gogogogodfather),
		};
		for (int step = 1; step <= bosses.Length; step++)
		{
			TestGame.Taps(new[] { "HomeController.OnClickTestMenu", "TestMenu.pressButtonAttackMode", "TestMenu.pressButtonBossStage" }
				.Concat(Enumerable.Repeat("TestMenu.pressButtonBossSelect", step))
				.Concat(new[] { "TestMenu.PressMusicIndexChange 1", "TestMenu.PressMusicButton 1", "YesNoDialog.OnTapDownYes 0" })
				.Concat(Enumerable.Repeat("DescriptionDisp.OnTapDownNext 0", 3)).Concat(new[] { "YesNoDialog.OnTapDownYes 0" }).ToArray());
			var (controller, explanation) = bosses[step - 1];
			Assert.Single(Object.FindObjectsOfType(controller));
			Assert.True(UserDataManager.Instance.GetUserTutorial().GetIsExecuted(explanation), explanation.ToString());

			Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.LiveResult && !GameSceneManager.Instance.IsChangingScene, Program.TapIntervalFrames * 3), controller.Name);
			Assert.True(((LiveResultDelivery)GameSceneManager.Instance.DeliveryData).isClear, controller.Name);
			TestGame.Taps("LiveResultController.OnSkipCountUp", "LiveResultController.OnNextButton", "LiveResultController.OnNextButton", "StageSelectPrefabBase.OnBackScene");
		}
	}
}
