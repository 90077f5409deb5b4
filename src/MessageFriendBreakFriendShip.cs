/*
 * Builds the friend break_friendship request, sending the partner's user id as SendData with a
 * required callback. The reply lists UserFriend records under friends. This class and the other
 * friend messages are not sealed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal class MessageFriendBreakFriendShip : Message
{
	internal MessageFriendBreakFriendShip(MessageFriendBreakFriendShip.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/break_friendship";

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

		internal readonly List<UserFriend> friends;
	}
}
