// The rules the live's calculators and the small defines carry (score, damage, matchups), the unit-name check and a
// failed login's report.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
	/// <summary>A team of five of one youkai, its calculators set up for the song as the live does.</summary>
	private static LiveCalcController Calc(int music, Difficulty difficulty, int youkaiId, int level, int performance, int technique, LiveCalcGivenDamage.OnIsWeakEvent onWeak = null)
	{
		TestGame.Fresh();
		TestGame.LoadMasterData();
		var team = new UserYoukai[5];
		for (int i = 0; i < team.Length; i++)
		{
			team[i] = new UserYoukai(i + 1, youkaiId, 0, level, 1, 1, performance, technique, 100, 10, 10, 0, new int[0], 0, null);
		}
		var calc = new LiveCalcController();
		calc.Init(music, difficulty, team, onWeak ?? ((id, weak) => { }));
		return calc;
	}

	[Fact]
	public void RhythmScoreFollowsTeamGradeNoteKindAndCombo()
	{
		// Song 1 Easy: level 1, 16 notes, so 100 / 16 = 6.25 a tap; youkai 1 matches its attribute and instrument (×1.2 each).
		LiveCalcController calc = Calc(1, Difficulty.Easy, 1, 1, 30, 10);
		Assert.Equal(270, calc.CalcScore(true, MusicGameBase.ScoreResult.Perfect, 1, 1f));    // 6.25 × 150 / 5 × 1.44
		Assert.Equal(216, calc.CalcScore(true, MusicGameBase.ScoreResult.Great, 1, 1f));      // × 0.8
		Assert.Equal(90, calc.CalcScore(false, MusicGameBase.ScoreResult.Perfect, 1, 1f));    // a special note counts technique
		Assert.Equal(297, calc.CalcScore(true, MusicGameBase.ScoreResult.Perfect, 3, 1f));    // combo 3: × 1.1
		Assert.Equal(391, calc.CalcScore(true, MusicGameBase.ScoreResult.Perfect, 50, 1f));   // past the top combo: × 1.45
		// youkai 2 matches neither, so the same tap is worth 6.25 × 150 / 5 only
		Assert.Equal(187, Calc(1, Difficulty.Easy, 2, 1, 30, 10).CalcScore(true, MusicGameBase.ScoreResult.Perfect, 1, 1f));
	}

	[Fact]
	public void RhythmMissDamageFollowsTeamLevelSongAndDifficulty()
	{
		// level 1 on Easy: a unit's average HP 607 over 5 misses
		Assert.Equal(121, Calc(1, Difficulty.Easy, 1, 1, 30, 10).CalcDamageRhythmMode());
		// level 20 on Hard (recommended 10): 2643 over 5 + (20 - 10) / 5 + 2 misses
		Assert.Equal(293, Calc(1, Difficulty.Hard, 1, 20, 30, 10).CalcDamageRhythmMode());
	}

	[Theory]
	// song 1 Hard gives 1000 / 32 = 31.25 a tap
	[InlineData(false, false, false, false, 1, 31, false)]
	[InlineData(false, false, true, false, 1, 37, true)]     // in front: × 1.2
	[InlineData(false, true, false, false, 1, 46, true)]     // the audience's instrument: × 1.5
	[InlineData(true, false, false, false, 1, 46, true)]     // the audience's youkai: × 1.5
	[InlineData(false, false, false, true, 1, 46, false)]    // from the appeal zone: × 1.5, no weak point
	[InlineData(false, false, false, false, 10, 45, false)]  // combo 10: × 1.45
	public void AttackScoreTakesMatchupsAndReportsWeakPoints(bool likedYoukai, bool likedInstrument, bool front, bool appealZone, int combo, int score, bool weak)
	{
		bool? reported = null;
		LiveCalcController calc = Calc(1, Difficulty.Hard, 1, 1, 30, 10, (id, isWeak) => reported = isWeak);
		MasterData.AudienceYoukai audience = Database<MasterData.AudienceYoukai>.Get(101);
		int youkaiId = likedYoukai ? audience.FavoriteYoukai1() : 999;
		int instrument = likedInstrument ? audience.FavoriteInstrument1() : 99;
		// a performer weaker than the defence still deals the least damage, 1
		int result = calc.CalcScoreAttackMode(combo, youkaiId, 0, instrument, audience, AudienceYoukaiParameterDatabase.GetYoukaiIdAndLevel(101, 1), 1f, front, appealZone);
		Assert.Equal(score, result);
		Assert.Equal(weak, reported);
	}

	[Fact]
	public void EnemyDamageIsAttackOverDefenceTimesAttack()
	{
		LiveCalcController calc = Calc(1, Difficulty.Easy, 1, 1, 30, 10);
		// attack 100 on defence 50: 100 / 50 × 100 × 0.9..1.1 + 10
		Assert.InRange(calc.CalcEnemyDamageAttackMode(50, 100), 190, 230);
		// attack 50 on defence 100: 50 / 100 × 50 × 0.9..1.1 + 10
		Assert.InRange(calc.CalcEnemyDamageAttackMode(100, 50), 32, 37);
	}

	[Theory]
	[InlineData(YoukaiAttribute.Cool, YoukaiAttribute.Lovery, AttackModeDefine.AttributeEffect.Weak)]
	[InlineData(YoukaiAttribute.Lovery, YoukaiAttribute.Wild, AttackModeDefine.AttributeEffect.Weak)]
	[InlineData(YoukaiAttribute.Lovery, YoukaiAttribute.Cool, AttackModeDefine.AttributeEffect.Resist)]
	[InlineData(YoukaiAttribute.Wild, YoukaiAttribute.Wild, AttackModeDefine.AttributeEffect.Normal)]
	[InlineData(YoukaiAttribute.None, YoukaiAttribute.Lovery, AttackModeDefine.AttributeEffect.Normal)]
	public void AttributeMatchupGoesRound(YoukaiAttribute target, YoukaiAttribute attacker, AttackModeDefine.AttributeEffect effect)
	{
		Assert.Equal(effect, AttackModeDefine.GetAttributeEffective(target, attacker));
	}

	[Fact]
	public void UnitNameDialogRejectsNgWordsAndSpaces()
	{
		TestGame.Fresh();
		TestGame.LoadMasterData();
		var view = EngineHost.CreateSceneObject<DialogUnitSelectUnitNameChangeView>();
		string accepted = null;
		view.Init("ユニット1", 1, name => accepted = name, null);
		var input = (InputField)typeof(DialogUnitSelectUnitNameChangeView).GetField("UnitNameInputField", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
		var warning = (Text)typeof(DialogUnitSelectUnitNameChangeView).GetField("WarningText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);

		input.text = "ばかバンド";
		view.OnClickYes();
		Assert.Equal("この名前は使えません", warning.text);
		input.text = "よい バンド";
		view.OnClickYes();
		Assert.Equal("空白は使えません", warning.text);
		Assert.Null(accepted);

		input.text = "よいバンド";
		view.OnClickYes();
		Assert.Equal("よいバンド", accepted);
		Assert.False(warning.gameObject.activeSelf);
	}

	[Fact]
	public void FailedLoginEndsInFatalErrorReport()
	{
		TestGame.Fresh();
		TestGame.LoadMasterData();
		AccountDataManager.Instance.SetAccountData(new AccountData(1, string.Empty, new List<AccountUser> { new AccountUser(1, 0, "test1", 1, string.Empty, null, 1L) }));
		// the local server cannot be reached
		typeof(LocalServerManager).GetField("ErrorInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LocalServerManager.Instance, "unreachable");
		var login = (IEnumerator)typeof(GameManager).GetMethod("LoginContinue", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameManager.Instance, new object[] { 0 });
		GameManager.Instance.StartCoroutine(login);

		// the player does not try again
		DialogNoTitleAndYesNoButtonView retry = null;
		Assert.True(EngineHost.RunUntil(() => (retry = Object.FindObjectsOfType<DialogNoTitleAndYesNoButtonView>().FirstOrDefault(v => v.PressNoCallback != null)) != null, 30));
		retry.OnNoPressed();

		// the report names the error (a release build shows no more) and its OK ends the game
		DialogNoTitleAndYesButtonView report = null;
		Assert.True(EngineHost.RunUntil(() => (report = Object.FindObjectsOfType<DialogNoTitleAndYesButtonView>().FirstOrDefault(v => v.PressYesCallback != null)) != null, 30));
		Assert.Equal("ErrorCode : LoginMessageFailed", ((Text)typeof(DialogViewBase).GetField("MessageText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report)).text);
		report.OnYesPressed();
		Assert.True(EngineHost.IsQuitRequested);
	}
}
