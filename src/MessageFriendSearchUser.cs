/*
 * Builds the friend search_user request, sending a friend code string, which is null by default,
 * as SendData with a required callback. The reply holds a single UserProfile rather than a list.
 */
using System;
using System.Reflection;

[Serializable]
internal class MessageFriendSearchUser : Message
{
	internal MessageFriendSearchUser(MessageFriendSearchUser.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/search_user";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal string friend_code;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly UserProfile user;
	}
}
