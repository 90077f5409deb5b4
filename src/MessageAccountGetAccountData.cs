/*
 * Builds the account get_account_data request from a uuid, which it stores as SendData, and passes
 * the optional callback to Message. The reply type declares both a single account record and a
 * list of them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageAccountGetAccountData : Message
{
	internal MessageAccountGetAccountData(MessageAccountGetAccountData.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/account/get_account_data";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal string uuid = string.Empty;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		/// <summary>
		/// Both fields are readonly and have no initializer, so they are null on a fresh instance.
		/// </summary>
		internal readonly AccountData account_data;

		internal readonly List<AccountData> account_data_list;
	}
}
