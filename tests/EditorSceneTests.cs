// The scenes that the Unity editor plays and the game never loads, started by the start's argument: the music data
// editor placing notes against a BGM, the test scenes (script list, result, sound installer, asset bundles from the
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

	private static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	[Fact]
	public void MusicDataEditorPlacesNotesAtTheBgmTimeAndPlaysThemBack()
	{
		StartScene("MusicDataEditor");
		Text start = Field<Text>(Object.FindObjectOfType<SceneMusicDataEditor>(), "textButtonBgmStart");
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
	public void Adx2ManagerTestInstallsAndItsUninitializedManagerLoadsNothing()
	{
		StartScene("Adx2ManagerTest");
		bool finished = false;
		Action<string, string, LogType> watch = (text, stack, type) => finished |= text == "<Adx2Installer> install finished";
		EngineHost.LogReceived += watch;
		try
		{
			Tap("Adx2ManagerTest.OnClickInstallButton");
			Assert.True(EngineHost.RunUntil(() => finished, 60));
		}
		finally
		{
			EngineHost.LogReceived -= watch;
		}
		Adx2Manager manager = Field<Adx2Manager>(Object.FindObjectOfType<Adx2ManagerTest>(), "m_Adx2Manager");
		Assert.False(manager.IsLoadSoundData(Adx2Const.CATEGORY.SE, "external_se"));
		Assert.False(manager.IsLoading);
	}

	[Fact]
	public void AssetBundleTestDownloadsFromTheAssetHostAndLoadsTheChosenLanguage()
	{
		TestGame.WithAssetHost(() =>
		{
			StartScene("AssetBundleTest");
			AssetBundleTest test = Object.FindObjectOfType<AssetBundleTest>();
			Assert.True(EngineHost.RunUntil(() => Field<string>(test, "Test2") == "ja/testdata/test.txt", Program.SettleFrames));
			Assert.Equal("common/testdata/test_common2.txt", Field<string>(test, "Test1"));
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Android/cn/testdata/test2")));

			Tap("AssetBundleTest.OnClickEnglishButton");
			Assert.True(EngineHost.RunUntil(() => Field<string>(test, "Test2") == "en/testdata/test.txt", Program.SettleFrames));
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
		GameObject[] hits = Field<GameObject[]>(Object.FindObjectOfType<AppealWazaAttack>(), "Hits");
		Assert.True(hits[(int)AppealWazaAttack.AppealWazaAttackType.Jibanyan].activeSelf);
	}

	[Fact]
	public void ArtistCardEditorCameraMovesOnKeysAndTheRenderCameraFollows()
	{
		StartScene("ArtistCardEditor");
		ArtistCardEditorController editor = Object.FindObjectOfType<ArtistCardEditorController>();
		Camera main = Field<Camera>(editor, "MainCamera");
		Camera render = Field<Camera>(editor, "RenderCamera");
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
		Camera camera = Field<Camera>(Object.FindObjectOfType<ModelViewer>(), "ViewCamera");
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
