/*
 * Builds the quest get_area_stage_states request, which sends nothing and passes only its callback
 * to Message. The reply holds both a UserArea list and a UserStage list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageQuestGetAreaStageStates : Message
{
	internal MessageQuestGetAreaStageStates(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/quest/get_area_stage_states";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserArea> user_areas;

		internal readonly List<UserStage> user_stages;
	}
}
