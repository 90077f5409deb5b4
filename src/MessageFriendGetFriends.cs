/*
 * Builds the friend get_friends request, which sends nothing and passes only its callback to
 * Message. The reply lists UserFriend records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal class MessageFriendGetFriends : Message
{
	internal MessageFriendGetFriends(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/get_friends";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserFriend> friends;
	}
}
