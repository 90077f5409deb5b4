/*
 * Builds the item get_user_medals request, which sends nothing and passes only its callback to
 * Message. The reply lists UserMedal records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageItemGetUserMedals : Message
{
	internal MessageItemGetUserMedals(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/get_user_medals";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserMedal> user_medals;
	}
}
