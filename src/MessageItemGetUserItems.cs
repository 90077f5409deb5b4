/*
 * Builds the item get_user_items request, which sends nothing and passes only its callback to
 * Message. The reply lists UserItem records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageItemGetUserItems : Message
{
	internal MessageItemGetUserItems(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/get_user_items";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserItem> user_items;
	}
}
