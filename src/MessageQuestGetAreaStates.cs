/*
 * Builds the quest get_area_states request, which sends nothing and passes only its callback to
 * Message. The reply lists UserArea records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageQuestGetAreaStates : Message
{
	internal MessageQuestGetAreaStates(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/quest/get_area_states";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserArea> user_areas;
	}
}
