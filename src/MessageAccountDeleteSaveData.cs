/*
 * Builds the account delete_save_data request, storing the send data as SendData and handing the
 * optional callback to Message. The send data identifies the account, terminal, user and save
 * slot, and the reply holds account data.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageAccountDeleteSaveData : Message
{
	internal MessageAccountDeleteSaveData(MessageAccountDeleteSaveData.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/account/delete_save_data";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal string uuid = string.Empty;

		internal string identification_key = string.Empty;

		internal int terminal_id;

		internal int account_id;

		internal int save_no;

		internal int user_id;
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
