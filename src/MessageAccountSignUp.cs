/*
 * Builds the account sign_up request, whose only send field is a uuid that starts null, with an
 * optional callback. The reply holds the returned account data.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageAccountSignUp : Message
{
	internal MessageAccountSignUp(MessageAccountSignUp.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/account/sign_up";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal string uuid;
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
