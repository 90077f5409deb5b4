using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The project's own core classes: a Message answered by the local server, the user's save in the PlayerPrefs file,
/// the cloud-save string and a deleted slot.
/// </summary>
public class CoreTests
{
	private readonly string save;

	public CoreTests()
	{
		save = TestGame.Fresh();
		TestGame.LoadMasterData();
		// The scene holds the header; UserDataManager.Load and SetGeraPoint update it.
		EngineHost.CreateSceneObject(typeof(HeaderManager));
	}

	[Fact]
	public void CreateUserAnsweredByLocalHandler()
	{
		var message = Send(done => new MessageAccountCreateUser(new MessageAccountCreateUser.MessageSendData { save_no = 1, nickname = "たろう" }, done));
		AccountUser user = ((MessageAccountCreateUser.MessageReceiveData)message.ReceiveData).account_data.account_users[0];
		Assert.Equal(MessageResultCode.Success, message.ResultCode);
		Assert.Equal("たろう", user.nickname);
		Assert.Equal(1, user.save_no);

		// A slot in use is not given again: the first free one is.
		UserSaveData.Set(UserSaveData.SaveNumber.SaveNo, 1, GameDataManager.SaveType.Number2);
		message = Send(done => new MessageAccountCreateUser(new MessageAccountCreateUser.MessageSendData { save_no = 1, nickname = "たろう" }, done));
		Assert.Equal(0, ((MessageAccountCreateUser.MessageReceiveData)message.ReceiveData).account_data.account_users[0].save_no);
	}

	[Fact]
	public void SavedUserLoadsInNewProcess()
	{
		UserDataManager saved = SaveUser(1, "たろう");
		saved.SetGeraPoint(120);
		saved.SetBgmVolume(30);
		saved.Save();

		Restart(save);
		UserDataManager user = Singleton<UserDataManager>.Instance;
		Assert.NotSame(saved, user);
		user.Load(GameDataManager.SaveType.Number2);
		Assert.Equal(1, user.GetSaveNo());
		Assert.Equal("たろう", user.GetUserData().nickname);
		Assert.Equal(120, user.GetGeraPoint());
		// Stored one higher, read back one lower.
		Assert.Equal(30, user.GetBgmVolume());
		Assert.Equal(63, user.GetUserYoukai(1).performance);
	}

	[Fact]
	public void CloudSaveRestoresOnAnotherDevice()
	{
		SaveUser(0, "たろう");
		string upload = SaveData.Uploading();

		string other = TestGame.Fresh();
		UserSaveData.Set(UserSaveData.SaveNumber.SaveNo, 2, GameDataManager.SaveType.Number3);
		SaveData.Downloading(upload);

		// The download replaces the device's save and is written to its file.
		Restart(other);
		UserDataManager user = Singleton<UserDataManager>.Instance;
		user.Load(GameDataManager.SaveType.Number1);
		Assert.Equal("たろう", user.GetUserData().nickname);
		Assert.Equal(63, user.GetUserYoukai(1).performance);
		Assert.Equal(-1, UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number3));
	}

	[Fact]
	public void CloudSaveRefusesNothingAndWrongText()
	{
		// Nothing saved gives nothing to upload; a wrong text leaves the save as it is.
		Assert.Equal("", SaveData.Uploading());
		UserSaveData.Set(UserSaveData.SaveNumber.SaveNo, 0, GameDataManager.SaveType.Number1);
		SaveData.Downloading("%");
		Assert.Equal(0, UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number1));
	}

	[Fact]
	public void DeletedSlotIsGone()
	{
		SaveUser(0, "たろう");
		SaveUser(1, "じろう");
		var message = Send(done => new MessageAccountDeleteSaveData(new MessageAccountDeleteSaveData.MessageSendData { save_no = 0 }, done));
		AccountData account = ((MessageAccountDeleteSaveData.MessageReceiveData)message.ReceiveData).account_data;
		Assert.Equal(new[] { 1 }, account.account_users.Select(u => u.save_no).ToArray());

		Restart(save);
		Assert.Equal(-1, UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number1));
		Assert.Equal(1, UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number2));
	}

	/// <summary>Sends the request as a scene's coroutine does and runs frames until its finished callback.</summary>
	private static T Send<T>(Func<Message.FinishedCallback, T> make) where T : Message
	{
		bool finished = false;
		T message = make(m => finished = true);
		Singleton<LocalServerManager>.Instance.StartCoroutine(message.Send());
		Assert.True(EngineHost.RunUntil(() => finished, 60));
		Assert.True(message.IsSuccess, message.ResultCode + " " + LocalServerManager.LastError);
		return message;
	}

	/// <summary>Saves a user with one youkai (level 10) in a unit in the slot.</summary>
	private static UserDataManager SaveUser(int saveNo, string nickname)
	{
		UserDataManager user = Singleton<UserDataManager>.Instance;
		user.SetSaveNo(saveNo);
		user.SetUserData(new UserData { nickname = nickname }, DateTime.Now);
		user.SetUserYoukais(new List<UserYoukai> { new UserYoukai(1, 3, 0, 10, 1, 1, 63, 56, 300, 18, 25, 4500, new int[3], 0, new int[5]) });
		user.SetUserUnits(new List<UserUnit> { new UserUnit(1, "ユニット1", new[] { 1, 0, 0, 0, 0 }) });
		user.Save();
		return user;
	}

	/// <summary>A new process's worth of state: every object gone, PlayerPrefs read again from the save folder.</summary>
	private static void Restart(string saveFolder)
	{
		EngineHost.Reset();
		EngineHost.Configure(null, saveFolder);
		EngineHost.CreateSceneObject(typeof(HeaderManager));
	}
}
