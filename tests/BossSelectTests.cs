// The test menu's boss select: each of the nine bosses from Mitsumatanozuchi to Kusoyumemigachino fought in the attack
// mode's boss stage with Home's auto-perfect switch, through its own action controller, its explanation read: its
// warning phase comes (a red panel on the alert area), the objects it lays are made, and it is beaten.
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

		// the boss select's steps 0 to 8: bosses 6, 14 and 98 to 104, each with its controller, its explanation and the
		// class of the objects it lays (null: none)
		var bosses = new (System.Type controller, TutorialID explanation, System.Type laid)[]
		{
			(typeof(MitsumataActionController), TutorialID.Mitsumatanozuchi, null),
			(typeof(DaikokaiActionController), TutorialID.Daikokaisencho, typeof(BombObjectController)),
			(typeof(YamelinjaActionController), TutorialID.Yamelinjasensei, typeof(BombObjectController)),
			(typeof(MosoActionController), TutorialID.Mosomonmon, typeof(FoodObjectController)),
			(typeof(KabukiActionController), TutorialID.Kabukiroid, typeof(ChildAnimatorController)),
			(typeof(GalactaActionController), TutorialID.Galactalian, typeof(BombObjectController)),
			(typeof(PrisonActionController), TutorialID.Prisonbreaker, typeof(BombObjectController)),
			(typeof(GogogoActionController), TutorialID.Gogogogodfather, typeof(BombObjectController)),
			(typeof(KusoActionController), TutorialID.Kusoyumemigachino, typeof(WallObjectController)),
		};
		TestGame.ResetTestMenu();
		try
		{
			for (int step = 0; step < bosses.Length; step++)
			{
				// the first visit switches the attack mode and its boss stage on and turns the song list once; the menu
				// keeps them, so each later visit only steps the boss select on; the explanation's question once the boss has
				// come on (some 700 frames after the tap that begins the live), each page once the one before is shown
				string[] menu = step == 0
					? new[] { "TestMenu.pressButtonAttackMode", "TestMenu.pressButtonBossStage", "TestMenu.PressMusicIndexChange 1" }
					: new[] { "TestMenu.pressButtonBossSelect" };
				TestGame.Taps(new[] { "HomeController.OnClickTestMenu" }.Concat(menu)
					.Concat(new[] { "TestMenu.PressMusicButton 1", "900 YesNoDialog.OnTapDownYes 0" })
					.Concat(Enumerable.Repeat("60 DescriptionDisp.OnTapDownNext 0", 3)).Concat(new[] { "YesNoDialog.OnTapDownYes 0" }).ToArray());
				var (controller, explanation, laid) = bosses[step];
				Assert.Single(Object.FindObjectsOfType(controller));

				var (warned, made) = TestGame.BattleToResult(laid);
				Assert.True(warned, controller.Name);
				Assert.True(laid == null || made, controller.Name);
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
