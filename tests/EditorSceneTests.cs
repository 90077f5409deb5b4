// The scenes that the Unity editor plays and the game never loads, started by the start's argument: the music data
// editor placing notes against a BGM, the test scenes (script list, result, sound test, asset bundles from the
// asset host, the stage's keys and bullets), the two camera viewers' keys, and cSmfReader's MIDI to chart CSV.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class EditorSceneTests
{
	/// <summary>Starts the program on the named scene, as its argument does.</summary>
	private static void StartScene(string scene)
	{
		string save = TestGame.Fresh();
		TestGame.LoadMasterData();
		Program.Boot(null, save, scene);
		EngineHost.RunFrames(2);
	}

	/// <summary>A tap or key line, taken at once.</summary>
	private static void Tap(string line)
	{
		Assert.True(Program.Tap(line), line);
	}

	[Fact]
	public void MusicDataEditorPlacesNotesAtTheBgmTimeAndPlaysThemBack()
	{
		StartScene("MusicDataEditor");
		Text start = TestGame.Field<Text>(Object.FindObjectOfType<SceneMusicDataEditor>(), "textButtonBgmStart");
		Assert.True(EngineHost.RunUntil(() => start.text == "BGM再生", Program.SettleFrames));
		Tap("SceneMusicDataEditor.MdEditorButtonBgmStartAction 0");
		EngineHost.RunFrames(60);
		Tap("SceneMusicDataEditor.MdEditorButtonTapBg 0");
		EngineHost.RunFrames(60);
		Tap("SceneMusicDataEditor.MdEditorButtonTapBg 0");

		// two notes of the Normal chart, a second apart on the BGM's clock
		TapDataInfo[] notes = GameObject.Find("10_Normal").GetComponentsInChildren<TapDataInfo>(true);
		Assert.Equal(2, notes.Length);
		Assert.InRange(notes[1].EventTime - notes[0].EventTime, 950, 1050);

		// stopped twice (back to the start) and played again, the first note shows on its time
		Tap("SceneMusicDataEditor.MdEditorButtonBgmStopAction 0");
		Tap("SceneMusicDataEditor.MdEditorButtonBgmStopAction 0");
		Assert.False(notes[0].gameObject.activeSelf);
		Tap("SceneMusicDataEditor.MdEditorButtonBgmStartAction 0");
		Assert.True(EngineHost.RunUntil(() => notes[0].gameObject.activeSelf, 120));
	}

	[Fact]
	public void ScriptViewerBaseListsTheScripts()
	{
		StartScene("ScriptViewer_base");
		Func<string[]> listed = () => Object.FindObjectsOfType<Text>().Where(text => text.name == "NodeObject(Clone)").Select(text => text.text).OrderBy(name => name).ToArray();
		Assert.True(EngineHost.RunUntil(() => listed().Length > 0, Program.SettleFrames));
		string[] files = Directory.GetFiles(Path.Combine(Application.dataPath, "Resources/Test/ScriptData"), "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(name => name).ToArray();
		Assert.Equal(files, listed());
	}

	[Fact]
	public void TestResultOpensOnTheInitializedGame()
	{
		StartScene("TestResult");
		Assert.True(EngineHost.RunUntil(() => GameManager.Instance.IsInitialized, Program.SettleFrames));
	}

	[Fact]
	public void Adx2ManagerTestLoadsPlaysStopsSetsVolumesAndClearsThroughTheSoundManagersManager()
	{
		StartScene("Adx2ManagerTest");
		// the sound files an earlier install left in the save, as the README's copy puts them there
		CopyFolder(Path.Combine(Application.dataPath, "ExternalSounds"), Path.Combine(Application.persistentDataPath, "ExternalSounds"));
		string refused = null;
		Action<string, string, LogType> watch = (text, stack, type) => refused = type == LogType.Error || text.Contains("先に初期化") ? text : refused;
		EngineHost.LogReceived += watch;
		try
		{
			Adx2ManagerTest test = Object.FindObjectOfType<Adx2ManagerTest>();
			Adx2Manager manager = TestGame.Field<Adx2Manager>(test, "m_Adx2Manager");
			Tap("Adx2ManagerTest.OnClickInstallButton");
			Assert.True(EngineHost.RunUntil(() => manager.IsLoadSoundData(Adx2Const.CATEGORY.VOICE, "external_voice") && !manager.IsLoading, 60));
			Assert.True(manager.IsLoadSoundData(Adx2Const.CATEGORY.SE, "external_se") && manager.IsLoadSoundData(Adx2Const.CATEGORY.BGM, "external_bgm"));
			EngineHost.RunFrames(1);
			Assert.Equal("Install 100.00%", TestGame.Field<Text>(test, "m_InstallProgressText").text);

			// a cue of each category shown playing, stopped by name, played again and stopped with the rest; its volume set
			foreach (string[] button in new[] { new[] { "Se", "se_test_decide" }, new[] { "Bgm", "bgm_test_01" }, new[] { "Voice", "battle_chara_voice1_001" } })
			{
				Text playing = TestGame.Field<Text>(test, "m_IsPlaying" + button[0] + "Text");
				Tap("Adx2ManagerTest.OnClickPlay" + button[0] + "Button " + button[1]);
				EngineHost.RunFrames(1);
				Assert.Equal("True", playing.text);
				Tap("Adx2ManagerTest.OnClickStop" + button[0] + "Button " + button[1]);
				EngineHost.RunFrames(1);
				Assert.Equal("False", playing.text);
				Tap("Adx2ManagerTest.OnClickPlay" + button[0] + "Button " + button[1]);
				Tap("Adx2ManagerTest.OnClickStopAll" + button[0] + "Button");
				EngineHost.RunFrames(1);
				Assert.Equal("False", playing.text);
				Tap("Adx2ManagerTest.OnClickSet" + button[0] + "VolumeButton 0.5");
				Assert.Equal(0.5f, manager.GetCategoryVolume((Adx2Const.CATEGORY)Enum.Parse(typeof(Adx2Const.CATEGORY), button[0], true)));
			}

			Tap("Adx2ManagerTest.OnClickClearData");
			Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "ExternalSounds/Battle/battle_chara_voice1.acb")));
		}
		finally
		{
			EngineHost.LogReceived -= watch;
		}
		Assert.Null(refused);
	}

	private static void CopyFolder(string from, string to)
	{
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}

	[Fact]
	public void AssetBundleTestDownloadsFromTheAssetHostAndLoadsTheChosenLanguage()
	{
		TestGame.WithAssetHost(() =>
		{
			StartScene("AssetBundleTest");
			AssetBundleTest test = Object.FindObjectOfType<AssetBundleTest>();
			Assert.True(EngineHost.RunUntil(() => TestGame.Field<string>(test, "Test2") == "ja/testdata/test.txt", Program.SettleFrames));
			Assert.Equal("common/testdata/test_common2.txt", TestGame.Field<string>(test, "Test1"));
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Android/cn/testdata/test2")));

			Tap("AssetBundleTest.OnClickEnglishButton");
			Assert.True(EngineHost.RunUntil(() => TestGame.Field<string>(test, "Test2") == "en/testdata/test.txt", Program.SettleFrames));
		});
	}

	[Fact]
	public void TestStageMovesOnArrowsFiresOnASDAndAttacksOnQToY()
	{
		StartScene("testStageAudYoukai");
		testStageAudYoukai stage = Object.FindObjectOfType<testStageAudYoukai>();
		float z = stage.transform.position.z;
		Tap("KeyCode.UpArrow 30");
		EngineHost.RunFrames(40);
		Assert.Equal(z - 3f, stage.transform.position.z, 3);

		// a bullet of middle power with the first attack number, flying on from where the stage stands
		Tap("KeyCode.S");
		EngineHost.RunFrames(2);
		StageCollisionAttackInfo bullet = Object.FindObjectsOfType<StageCollisionAttackInfo>().Single(info => info.Number == 100);
		Assert.Equal(AttackModeDefine.MusicInpactPower.Middle, bullet.Power);
		Assert.True(bullet.transform.localPosition.z < z - 3f);

		// Q: a second after the key, Jibanyan's hit with the next number
		Tap("KeyCode.Q");
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<StageCollisionAttackInfo>().Any(info => info.Number == 101 && info.IsAppealWaza), 90));
		GameObject[] hits = TestGame.Field<GameObject[]>(Object.FindObjectOfType<AppealWazaAttack>(), "Hits");
		Assert.True(hits[(int)AppealWazaAttack.AppealWazaAttackType.Jibanyan].activeSelf);
	}

	[Fact]
	public void ArtistCardEditorCameraMovesOnKeysAndTheRenderCameraFollows()
	{
		StartScene("ArtistCardEditor");
		ArtistCardEditorController editor = Object.FindObjectOfType<ArtistCardEditorController>();
		Camera main = TestGame.Field<Camera>(editor, "MainCamera");
		Camera render = TestGame.Field<Camera>(editor, "RenderCamera");
		Tap("KeyCode.UpArrow 10");
		Tap("KeyCode.RightArrow 10");
		EngineHost.RunFrames(12);
		Assert.Equal(0.1f, main.transform.localPosition.y, 4);
		Assert.Equal(5f, main.transform.localEulerAngles.y, 3);
		Assert.Equal(main.transform.localPosition, render.transform.localPosition);
		Assert.Equal(5f, render.transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void ModelViewerCameraMovesOnKeys()
	{
		StartScene("ModelViewer");
		Camera camera = TestGame.Field<Camera>(Object.FindObjectOfType<ModelViewer>(), "ViewCamera");
		Tap("KeyCode.UpArrow 10");
		Tap("KeyCode.LeftArrow 10");
		EngineHost.RunFrames(12);
		Assert.Equal(0.3f, camera.transform.position.y, 3);
		Assert.Equal(350f, camera.transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void SmfReaderTurnsTheSampleMidiIntoTheChartCsv()
	{
		TestGame.Fresh();
		string assets = Application.dataPath;
		string output = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		string current = Directory.GetCurrentDirectory();
		try
		{
			// as the editor's menu runs it: from the project's folder, writing into the Assets folder
			Directory.SetCurrentDirectory(Path.GetDirectoryName(assets));
			EngineHost.Configure(output, null);
			new cSmfReader { fn = "sample" }.Execute();
		}
		finally
		{
			Directory.SetCurrentDirectory(current);
			EngineHost.Configure(assets, null);
		}
		Assert.Equal(new[]
		{
			"2000,tag_Tap,0,-700,240,0",
			"2500,tag_Tap,0,0,240,0",
			"3000,tag_Long,4000,700,240,0",
			"4500,tag_Flick,4750,-700,-40,0",
			"5000,tag_Tap,0,-700,-320,0",
			"5000,tag_Tap,0,350,-320,0",
			"6000,tag_Waza,0,-700,240,0",
			"8000,tag_NumberReset",
		}, File.ReadAllLines(Path.Combine(output, "Resources/MusicData/sample/sample.csv")));
	}
}
