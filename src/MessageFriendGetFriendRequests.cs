/*
 * Builds the friend get_friend_requests request, sending a request_type integer as SendData with a
 * required callback. The reply lists UserFriend records under users.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal class MessageFriendGetFriendRequests : Message
{
	internal MessageFriendGetFriendRequests(MessageFriendGetFriendRequests.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/get_friend_requests";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		/// <summary>
		/// A plain int, and this type defines no named values for it.
		/// </summary>
		internal int request_type;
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
