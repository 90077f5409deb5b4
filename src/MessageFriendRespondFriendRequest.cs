/*
 * Builds the friend respond_friend_request request, sending the partner's user id and an integer
 * response_type as SendData, with a required callback. The reply lists UserFriend records under
 * users.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal class MessageFriendRespondFriendRequest : Message
{
	internal MessageFriendRespondFriendRequest(MessageFriendRespondFriendRequest.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/respond_friend_request";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal int partner_user_id;

		internal int response_type;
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
