using UnityEngine;
using Xunit;

/// <summary>
/// The start's boot: Title to Home through the start program's scene table and the player's taps, and the save it
/// leaves.
/// </summary>
public class BootTests
{
	[Fact]
	public void NewPlayerReachesHomeAndIsSaved()
	{
		string save = TestGame.Fresh();
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);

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
		TestGame.BootToHome(save, TestGame.NewPlayerTaps);
		string uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1);

		// the home tutorial was read, so the title keeps the slot and offers it to load: no new user is made
		int created = 0;
		System.Action<string, string, LogType> count = (text, stack, type) => created += text.StartsWith("MessageAccountCreateUser") ? 1 : 0;
		TestGame.Fresh(save);
		EngineHost.LogReceived += count;
		try
		{
			TestGame.BootToHome(save, "TitleController.OnScreen", "TitleSaveDataController.OnDecision");
		}
		finally
		{
			EngineHost.LogReceived -= count;
		}
		Assert.Equal(0, created);
		Assert.Equal(uuid, UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1));
	}
}
