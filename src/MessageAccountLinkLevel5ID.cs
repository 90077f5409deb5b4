/*
 * Builds the request for the account/link_valdera_id path, sending a uuid, a code and a terminal
 * id as SendData. Unlike create_user and sign_up, the completion callback here has no default and
 * must be passed. The reply holds account data.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageAccountLinkLevel5ID : Message
{
	internal MessageAccountLinkLevel5ID(MessageAccountLinkLevel5ID.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/account/link_valdera_id";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal string uuid = string.Empty;

		internal string code = string.Empty;

		internal int terminal_id;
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
