/*
 * Builds the debug get_all_medal request, which has no send data and only hands its callback to
 * Message. The reply lists UserMedal records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageDebugGetAllMedals : Message
{
	internal MessageDebugGetAllMedals(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/debug/get_all_medal";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserMedal> user_medals;
	}
}
