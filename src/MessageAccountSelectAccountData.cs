/*
 * Builds the account select_account_data request, sending a terminal id, a uuid and a gdkey as
 * SendData, with a required callback. Unlike most send types here, uuid and gdkey have no
 * initializer and start null. The reply holds account data.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageAccountSelectAccountData : Message
{
	internal MessageAccountSelectAccountData(MessageAccountSelectAccountData.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/account/select_account_data";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal int terminal_id;

		internal string uuid;

		internal string gdkey;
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
