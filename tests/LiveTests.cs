// The rhythm live as Live runs it: the chart read from its CSV, a tap judged against the music's time, and the
// score and HP that follow.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LiveTests
{
	private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

	private static MemberInfo Member(object target, string name)
	{
		for (System.Type type = target.GetType(); type != null; type = type.BaseType)
		{
			MemberInfo[] found = type.GetMember(name, Members);
			if (found.Length > 0)
			{
				return found[0];
			}
		}
		throw new System.MissingMemberException(target.GetType().Name, name);
	}

	private static object Get(object target, string name)
	{
		return ((FieldInfo)Member(target, name)).GetValue(target);
	}

	private static void Set(object target, string name, object value)
	{
		((FieldInfo)Member(target, name)).SetValue(target, value);
	}

	private static object Call(object target, string name, params object[] args)
	{
		return ((MethodInfo)Member(target, name)).Invoke(target, args);
	}

	/// <summary>
	/// A rhythm live of song 1 (Easy) for a team of youkai 1-5, started as the scene starts it. Where the scene file
	/// would hand the live its score popup prefab and a debug panel around DebugTextBgm, these are given here.
	/// </summary>
	private static Live StartLive()
	{
		TestGame.Fresh();
		TestGame.LoadMasterData();
		var team = new UserYoukai[5];
		for (int i = 0; i < team.Length; i++)
		{
			team[i] = new UserYoukai(i + 1, i + 1, 0, 1, 1, 1, 20, 20, 100, 10, 10, 0, new int[0], 0, null);
		}
		var delivery = new LiveDelivery { BgmNumber = 1, difficulty = (int)Difficulty.Easy, StageID = 1, UserYoukaiIds = new[] { 1, 2, 3, 4, 5 }, UserYoukais = team, TransactionID = string.Empty };
		typeof(GameSceneManager).GetProperty("DeliveryData").SetValue(Singleton<GameSceneManager>.Instance, delivery);

		ScorePointOnceController scorePopup = null;
		EngineHost.SerializedFieldResolver = (component, field) =>
		{
			switch (field.Name)
			{
				case "ImageScores":
					return Enumerable.Range(0, 7).Select(i =>
					{
						var digit = new GameObject("Digit" + i);
						digit.transform.SetParent(component.transform, false);
						return digit.AddComponent<Image>();
					}).ToArray();
				case "SpriteNums":
					return new Sprite[10];
				case "InstantiatedPrefabs":
					var prefabs = new List<GameObject>(new GameObject[15]);
					prefabs[11] = scorePopup.gameObject; // PrefabsForCloneNum.ScorePointOnce
					return prefabs;
				case "DebugTextBgm":
					var panel = new GameObject("DebugMenuBgmTime");
					panel.transform.SetParent(component.transform, false);
					var text = new GameObject("DebugTextBgm");
					text.transform.SetParent(panel.transform, false);
					return text.AddComponent<Text>();
				default:
					return null;
			}
		};
		try
		{
			scorePopup = EngineHost.CreateSceneObject<ScorePointOnceController>();
			scorePopup.gameObject.SetActive(false);
			return EngineHost.CreateSceneObject<Live>();
		}
		finally
		{
			EngineHost.SerializedFieldResolver = null;
		}
	}

	/// <summary>Reads a chart into the live's note list and puts its notes up as buttons to tap.</summary>
	private static IList Chart(Live live, string csv)
	{
		Call(live, "CreateMusicScoreList", new StringReader(csv), false);
		var notes = (IList)Get(live, "MusicScoreList");
		var buttons = (IList)Get(live, "CurrentButtonList");
		foreach (object note in notes)
		{
			buttons.Add(note);
		}
		return notes;
	}

	[Fact]
	public void LiveJudgesATapAndAMissIntoScoreAndHp()
	{
		Live live = StartLive();
		var calc = (LiveCalcController)Get(live, "CalcController");
		IList notes = Chart(live, "117,tag_Tap,,0,100,0\n617,tag_Tap,,0,100,0\n");
		var counts = (int[])Get(live, "ScoreCounts");

		// the music is at 0: the first note, due at 100, is hit Great
		Call(live, "TapAction", Get(notes[0], "nTag"));
		Assert.Equal(1, counts[(int)MusicGameBase.ScoreResult.Great]);
		Assert.Equal(1, Get(live, "ComboCount"));
		Assert.False(((IList)Get(live, "CurrentButtonList")).Contains(notes[0]));

		// at 1000 the second note, due at 600, has passed untouched: a miss ends the combo and costs HP
		Set(live, "BgmTimeThis", 1000L);
		Call(live, "RemoveCurrentButtonListOverTime");
		Assert.Equal(1, counts[(int)MusicGameBase.ScoreResult.Bad]);
		Assert.Equal(0, Get(live, "ComboCount"));
		Assert.False((bool)Get(live, "ComboFull"));
		float hp = 100f - (float)calc.CalcDamageRhythmMode() / (int)Get(live, "ArtistYoukaiTotalHP") * 100;
		Assert.Equal(hp, (float)Get(live, "HitPoint"), 3);
		Assert.True((bool)Call(live, "IsGameClear"));

		// each score pops up and is added when its popup ends
		int score = calc.CalcScore(true, MusicGameBase.ScoreResult.Great, 1, 1f) + calc.CalcScore(true, MusicGameBase.ScoreResult.Bad, 0, 1f);
		Assert.True(EngineHost.RunUntil(() => (int)Get(live, "ScorePoint") == score, 60));
	}

	[Fact]
	public void ChartLinesBecomeNotes()
	{
		Live live = StartLive();
		int tap = (int)Get(live, "TapCount");
		IList notes = Chart(live, string.Join("\n",
			"// time,tag,end,x,y,angle",
			"/*",
			"517,tag_Tap,,0,0,0",
			"*/",
			"1017,tag_Tap,,-300,100,0",
			"2017,tag_Long,,0,100,0",
			"3017,tag_Many,3500,0,0,0",
			"4017,tag_Flick,4050,300,0,90",
			"",
			"5017,tag_Tap,,300,-100,0"));

		int y100 = Mathf.RoundToInt(100 * (float)Get(live, "TapButtonAdjustPosY"));
		var expected = new[]
		{
			"1000 " + tap + " 0 -300 " + y100 + " 0",
			"2000 20 2300 0 " + y100 + " 0",          // a long note without an end is held 300 ms
			"3000 30 3500 0 0 0",
			"4000 40 4200 300 0 90",                  // a flick gets at least 200 ms
			"5000 " + (tap + 1) % 20 + " 0 300 " + -y100 + " 0",
		};
		Assert.Equal(expected, notes.Cast<object>().Select(n => string.Join(" ",
			new[] { "EventTime", "nTag", "EventEnd", "Xpos", "Ypos", "Angle" }.Select(f => Get(n, f)))).ToArray());
	}

	[Fact]
	public void TapJudgementWindows()
	{
		Live live = StartLive();
		// note time minus music time (0), and the grade each tap gets
		var cases = new (int diff, MusicGameBase.ScoreResult result)[]
		{
			(-181, MusicGameBase.ScoreResult.Good), (-180, MusicGameBase.ScoreResult.Great), (-71, MusicGameBase.ScoreResult.Great),
			(-70, MusicGameBase.ScoreResult.Perfect), (70, MusicGameBase.ScoreResult.Perfect), (71, MusicGameBase.ScoreResult.Great),
			(180, MusicGameBase.ScoreResult.Great), (181, MusicGameBase.ScoreResult.Good), (300, MusicGameBase.ScoreResult.Good),
			(301, MusicGameBase.ScoreResult.None),
		};
		IList notes = Chart(live, string.Join("\n", cases.Select(c => (c.diff + LiveDefine.BgmEventTimeAdjust) + ",tag_Tap,,0,0,0")));
		var counts = (int[])Get(live, "ScoreCounts");
		for (int i = 0; i < cases.Length; i++)
		{
			int[] before = (int[])counts.Clone();
			Call(live, "TapAction", Get(notes[i], "nTag"));
			int graded = Enumerable.Range(0, counts.Length).SingleOrDefault(g => counts[g] != before[g], -1);
			Assert.True(cases[i].result == (MusicGameBase.ScoreResult)graded, cases[i].diff + " ms early gave " + (MusicGameBase.ScoreResult)graded);
		}
	}

	[Fact]
	public void ComboNotResetSkillCarriesTheComboOverAMiss()
	{
		Live live = StartLive();
		IList notes = Chart(live, "117,tag_Tap,,0,100,0\n617,tag_Tap,,0,100,0\n");
		System.Type skill = typeof(MusicGameBase).GetNestedType("SkillContent", BindingFlags.NonPublic);
		((IList)Get(live, "SkillContentList")).Add(System.Activator.CreateInstance(skill, 0, MusicGameBase.SkillType.ComboNotReset, 10f, 1f));
		Call(live, "TapAction", Get(notes[0], "nTag"));
		Set(live, "BgmTimeThis", 1000L);
		Call(live, "RemoveCurrentButtonListOverTime");
		Assert.Equal(2, Get(live, "ComboCount"));
		Assert.True((bool)Get(live, "ComboFull"));
	}

	[Fact]
	public void StageRequestedWithoutACallbackIsTheCreatedGameObject()
	{
		TestGame.Fresh();
		TestGame.LoadMasterData();
		StageCreateController.SetReq(1, null);
		EngineHost.RunFrames(1);
		GameObject stage = GameObject.Find("stage01(Clone)");
		Assert.NotNull(stage);
		Assert.Same(stage, StageCreateController.CreatedGameObject);
	}
}
