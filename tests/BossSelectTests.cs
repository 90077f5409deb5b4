// The test menu's boss select: each of the eight bosses after Mitsumatanozuchi fought in the attack mode's boss stage
// with Home's auto-perfect switch, through its own action controller, its explanation read; those whose warning phase
// the boss chart reaches deploy their objects on the alert area.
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

		// the boss select's steps 1 to 8: bosses 14 and 98 to 104, each with its controller, its explanation and the
		// controller of the objects its warning phase deploys
		var bosses = new (System.Type controller, TutorialID explanation, System.Type objects)[]
		{
			(typeof(DaikokaiActionController), TutorialID.Daikokaisencho, null),
			(typeof(YamelinjaActionController), TutorialID.Yamelinjasensei, null),
			(typeof(MosoActionController), TutorialID.Mosomonmon, null),
			(typeof(KabukiActionController), TutorialID.Kabukiroid, null),
			(typeof(GalactaActionController), TutorialID.Galactalian, null),
			(typeof(PrisonActionController), TutorialID.Prisonbreaker, typeof(BombObjectController)),
			(typeof(GogogoActionController), TutorialID.Gogogogodfather, typeof(BombObjectController)),
			(typeof(KusoActionController), TutorialID.Kusoyumemigachino, typeof(WallObjectController)),
		};
		TestGame.ResetTestMenu();
		try
		{
			for (int step = 1; step <= bosses.Length; step++)
			{
				// the first visit switches the attack mode and its boss stage on and turns the song list once; the menu
				// keeps them, so each later visit only steps the boss select on; the explanation's question once the boss has
				// come on (some 700 frames after the tap that begins the live), each page once the one before is shown
				string[] menu = step == 1
					? new[] { "TestMenu.pressButtonAttackMode", "TestMenu.pressButtonBossStage", "TestMenu.pressButtonBossSelect", "TestMenu.PressMusicIndexChange 1" }
					: new[] { "TestMenu.pressButtonBossSelect" };
				TestGame.Taps(new[] { "HomeController.OnClickTestMenu" }.Concat(menu)
					.Concat(new[] { "TestMenu.PressMusicButton 1", "900 YesNoDialog.OnTapDownYes 0" })
					.Concat(Enumerable.Repeat("60 DescriptionDisp.OnTapDownNext 0", 3)).Concat(new[] { "YesNoDialog.OnTapDownYes 0" }).ToArray());
				var (controller, explanation, objects) = bosses[step - 1];
				Assert.Single(Object.FindObjectsOfType(controller));
				// the objects are made from their prefabs as the warning phase begins (some 7.6 s into the song)
				Assert.True(objects == null || EngineHost.RunUntil(() => Object.FindObjectsOfType(objects).Length > 0, Program.TapIntervalFrames), controller.Name);

				Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.LiveResult && !GameSceneManager.Instance.IsChangingScene, Program.TapIntervalFrames * 3), controller.Name);
				Assert.True(((LiveResultDelivery)GameSceneManager.Instance.DeliveryData).isClear, controller.Name);
				Assert.True(UserDataManager.Instance.GetUserTutorial().GetIsExecuted(explanation), explanation.ToString());
				TestGame.Taps("LiveResultController.OnSkipCountUp", "30 LiveResultController.OnNextButton", "60 LiveResultController.OnNextButton", "StageSelectPrefabBase.OnBackScene");
			}
		}
		finally
		{
			TestGame.ResetTestMenu();
		}
	}
}
