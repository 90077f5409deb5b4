/*
 * Builds the friend request_friend request, sending the partner's user id as SendData with a
 * required callback. The reply lists UserFriend records under users rather than friends.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal class MessageFriendRequestFriend : Message
{
	internal MessageFriendRequestFriend(MessageFriendRequestFriend.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/request_friend";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal int partner_user_id;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserFriend> users;
	}
}
