// The engine stand-in driven through the project's own components: life cycle, coroutines over frames and
// Resources.Load of a text file.
using System.IO;
using UnityEngine;
using Xunit;

public class EngineTests
{
	public EngineTests()
	{
		TestGame.Fresh();
	}

	/// <summary>The screen fade gets Awake (hides its mask) and an Update each frame (fades out over 0.5 s);
	/// a dialog's Open coroutine waits its 0.4 s over frames and runs to its end.</summary>
	[Fact]
	public void ComponentsLiveOnTheFrameLoop()
	{
		FadeScreen fade = EngineHost.CreateSceneObject<FadeScreen>();
		Assert.False(fade.transform.Find("MaskPanel").gameObject.activeSelf);
		DialogBase dialog = EngineHost.CreateSceneObject<DialogBase>();
		bool faded = false, opened = false;
		fade.FadeOut(FadeScreen.FadeTime, () => faded = true);
		dialog.StartCoroutine(dialog.Open(false, () => opened = true));
		EngineHost.RunFrames(20);
		Assert.False(faded || opened);
		Assert.True(EngineHost.RunUntil(() => faded && opened, 20));
	}

	/// <summary>The help pages are read from Resources as text assets and written to the save folder byte for byte.</summary>
	[Fact]
	public void ResourcesTextGivesItsBytes()
	{
		TestGame.LoadMasterData();
		bool done = false;
		Singleton<GameManager>.Instance.CreateWebViewData(() => done = true);
		Assert.True(EngineHost.RunUntil(() => done, 10));
		Assert.Equal(File.ReadAllBytes(Application.dataPath + "/Resources/html/help/index.html"),
			File.ReadAllBytes(Application.persistentDataPath + "/Android/Html/help/index.html"));
	}
}
