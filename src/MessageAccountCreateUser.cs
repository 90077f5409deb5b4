/*
 * Builds the account create_user request. The constructor stores the given send data as SendData
 * and passes the optional completion callback to Message. MessageSendData carries a uuid, two ids,
 * a save slot number and a nickname; MessageReceiveData holds account data.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageAccountCreateUser : Message
{
	internal MessageAccountCreateUser(MessageAccountCreateUser.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
	{
		this.SendData = sendData;
	}

	/// <summary>
	/// {0} and {1} are format slots placed ahead of the endpoint path, the same pattern every
	/// message class here follows.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/account/create_user";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal string uuid = string.Empty;

		internal int account_id;

		internal int honorific_id;

		internal int save_no;

		internal string nickname = string.Empty;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly AccountData account_data;
	}
}
