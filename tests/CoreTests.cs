using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The project's own core classes: a Message answered by the local server and the cloud-save string's refusals.
/// </summary>
public class CoreTests
{
	public CoreTests()
	{
		TestGame.Fresh();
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
	public void CloudSaveRefusesNothingAndWrongText()
	{
		// Nothing saved gives nothing to upload; a wrong text leaves the save as it is.
		Assert.Equal("", SaveData.Uploading());
		UserSaveData.Set(UserSaveData.SaveNumber.SaveNo, 0, GameDataManager.SaveType.Number1);
		SaveData.Downloading("%");
		Assert.Equal(0, UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number1));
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
}
