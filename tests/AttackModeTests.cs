// The attack mode without a boss (Home's debug entry, against the audience youkai the debug deliveries name) played to
// its result, and the area boss's capture script on stage select read to its end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AttackModeTests
{
	/// <summary>Runs the taps on a new player at Home who has read the home tutorial; the error lines logged meanwhile
	/// and every line logged.</summary>
	private static (List<string> errors, List<string> lines) Play(Action taps)
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick");
		var errors = new List<string>();
		var lines = new List<string>();
		Action<string, string, LogType> log = (text, stack, type) =>
		{
			lines.Add(text);
			if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
			{
				errors.Add(text);
			}
		};
		EngineHost.LogReceived += log;
		try
		{
			taps();
		}
		finally
		{
			EngineHost.LogReceived -= log;
		}
		return (errors, lines);
	}

	[Fact]
	public void AttackModeWithoutABossIsWonAgainstTheDummyAudience()
	{
		LiveDelivery live = null;
		LiveResultDelivery result = null;
		var (errors, _) = Play(() =>
		{
			// the boss switch off: Home's attack-mode entry (normal) against the audience youkai 27, 42 and 17
			TestGame.Taps("HomeController.OnClickAutoPerfect 0", "HomeController.OnClickLive 4");
			Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.LiveBattle, Program.SettleFrames));
			live = (LiveDelivery)GameSceneManager.Instance.DeliveryData;
			Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.LiveResult && !GameSceneManager.Instance.IsChangingScene, Program.TapIntervalFrames * 3));
			result = (LiveResultDelivery)GameSceneManager.Instance.DeliveryData;
		});

		Assert.False(live.isGuestBoss);
		Assert.Equal(new[] { 27, 42, 17 }, live.AudienceYoukaiIds);
		Assert.True(result.isLiveBattle);
		Assert.True(result.isClear);
		Assert.Empty(errors);
	}

	[Fact]
	public void AreaBossCapturePlaysItsScriptToTheEnd()
	{
		var (errors, lines) = Play(() => TestGame.Taps("HomeController.OnClickStageSelect",
			// each next stage's icon once the map has reloaded after the skip
			"StageIcons0/StageSelectIconController.OnClick", "StageSelectDetailController.OnSkipStage",
			"120 StageIcons1/StageSelectIconController.OnClick", "StageSelectDetailController.OnSkipStage",
			// stage 3, the boss stage of area 1: the capture of its boss (6), three messages
			"120 StageIcons2/StageSelectIconController.OnClick", "StageSelectDetailController.OnClickBossCapture",
			"ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick"));

		Assert.Contains("実行予定のコマンドを全て実行しました.", lines);
		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<ScenarioScriptController>() == null, Program.SettleFrames));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<StageSelectDetailController>());
		Assert.Empty(errors);
		// every boss's capture script is in the resources under the name the define gives
		Assert.All(Enum.GetValues(typeof(AttackModeDefine.BossYoukaiId)).Cast<int>(),
			id => Assert.NotNull(Resources.Load<TextAsset>("Test/ScriptData/" + BossCaptureDefine.GetBossCaptureScript(id))));
	}
}
