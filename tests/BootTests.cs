using UnityEngine;
using Xunit;

/// <summary>
/// The start's boot: Title to Home through the start program's scene table and the player's taps, and the save it
/// leaves.
/// </summary>
public class BootTests
{
	/// <summary>A new player's taps: the title, the terms, the sign-in explanation, "start now", the title again.</summary>
	private static readonly string[] NewPlayerTaps =
	{
		"TitleController.OnScreen",
		"Level5IDLinkController.OnAgreementYesClick",
		"Level5IDLinkController.OnExplanationYesClick",
		"Level5IDLinkController.OnFirstStartClick",
		"TitleController.OnScreen",
	};

	[Fact]
	public void NewPlayerReachesHomeAndIsSaved()
	{
		string save = TestGame.Fresh();
		BootToHome(save, NewPlayerTaps);

		// read back from the PlayerPrefs file
		EngineHost.Configure(null, save);
		Assert.Equal(0, UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number1));
		Assert.NotEmpty(UserSaveData.GetUserUnitList(UserSaveData.SaveNumber.UserUnitList, GameDataManager.SaveType.Number1));
		Assert.NotEmpty(UserSaveData.GetUserYoukaiList(UserSaveData.SaveNumber.UserYoukaiList, GameDataManager.SaveType.Number1));
		Assert.NotEmpty(UserSaveData.GetUserItemList(UserSaveData.SaveNumber.UserItemList, GameDataManager.SaveType.Number1));
		Assert.NotEmpty(UserSaveData.GetUserMusicList(UserSaveData.SaveNumber.UserMusicList, GameDataManager.SaveType.Number1));
	}

	[Fact]
	public void SecondStartContinuesTheSave()
	{
		string save = TestGame.Fresh();
		BootToHome(save, NewPlayerTaps);
		string uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1);

		// the home tutorial was read, so the title keeps the slot and offers it to load: no new user is made
		int created = 0;
		System.Action<string, string, LogType> count = (text, stack, type) => created += text.StartsWith("MessageAccountCreateUser") ? 1 : 0;
		TestGame.Fresh(save);
		EngineHost.LogReceived += count;
		try
		{
			BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		}
		finally
		{
			EngineHost.LogReceived -= count;
		}
		Assert.Equal(0, created);
		Assert.Equal(uuid, UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1));
	}

	private static void BootToHome(string save, params string[] taps)
	{
		TestGame.LoadMasterData();
		Program.Boot(null, save);
		foreach (string tap in taps)
		{
			EngineHost.RunFrames(Program.TapIntervalFrames);
			Assert.True(Program.Tap(tap), tap);
		}
		Assert.True(EngineHost.RunUntil(() => GameSceneManager.Instance.CurrentSceneName == GameSceneName.Home && !GameSceneManager.Instance.IsChangingScene, Program.SettleFrames));
	}
}
