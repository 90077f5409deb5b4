using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Home's youkai tapped, as the touch raycast on a youkai's model calls its tap action: its voice plays from the
/// out-game SE sheet and its action plays, after which the animator is back in its instrument's play01 and the next
/// tap is taken.
/// </summary>
public class HomeYoukaiTapTests
{
	[Fact]
	public void EachYoukaiTappedTwicePlaysItsVoiceAndActionBothTimes()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick");
		// a second start's Home, with the unit's youkai on its stage
		TestGame.Fresh(save);
		TestGame.BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		EngineHost.RunFrames(Program.TapIntervalFrames);
		List<string> missing = new List<string>();
		Action<string, string, LogType> record = (text, stack, type) =>
		{
			if (text.Contains("見つかりませんでした"))
			{
				missing.Add(text);
			}
		};
		EngineHost.LogReceived += record;
		try
		{
			// the unit's youkai models, their file keywords (each the name of the youkai's voice cue) and their idle states
			foreach (string[] row in new[] { new[] { "y001", "hinoko", "guitar_play01" }, new[] { "y002", "mizuchimaru", "drum_play01" },
				new[] { "y003", "kazenosuke", "keyboard_play01" }, new[] { "y004", "tsuchibou", "bass_play01" }, new[] { "y005", "hoshigami", "djset_play01" } })
			{
				string model = row[0];
				HomeYoukaiAnimController youkai = GameObject.Find(model + "(Clone)").GetComponent<HomeYoukaiAnimController>();
				Adx2Player player = Object.FindObjectOfType<SoundManager>().GetComponent<Adx2Player>();
				for (int tap = 0; tap < 2; tap++)
				{
					player.LastSoundName = null;
					TestGame.Taps(model + "(Clone)/HomeYoukaiAnimController.StartTapAction");
					// taken: the voice (the youkai's file keyword) is the last cue played; the action played through, the
					// animator is back in play01 and the next tap can be taken
					Assert.Equal(row[1], player.LastSoundName);
					Assert.True(youkai.AnimController.GetCurrentAnimatorStateInfo(0).IsName(row[2]));
					Assert.True(youkai.IsCanTap);
				}
			}
		}
		finally
		{
			EngineHost.LogReceived -= record;
		}
		Assert.Empty(missing);
	}

	[Fact]
	public void UnitOfFourIsPlacedOnHome()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		TestGame.Taps("ScenarioScriptController.OnClick", "ScenarioScriptController.OnClick");
		// a save whose unit has its fifth place empty
		UserDataManager.Instance.GetUserUnit(1).user_youkai_ids[4] = 0;
		UserDataManager.Instance.Save();
		TestGame.Fresh(save);
		TestGame.BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<HomeYoukaiController>().IsSetCharaEnd, Program.SettleFrames));
		Assert.NotNull(GameObject.Find("y004(Clone)").GetComponent<CapsuleCollider>());
	}
}
