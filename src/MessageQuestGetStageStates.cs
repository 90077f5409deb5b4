/*
 * Builds the quest get_stage_states request for one area id, sent as SendData with a required
 * callback. The reply lists UserStage records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageQuestGetStageStates : Message
{
	internal MessageQuestGetStageStates(MessageQuestGetStageStates.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/quest/get_stage_states";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		/// <summary>
		/// Has no initializer, so it is 0 unless the caller sets it.
		/// </summary>
		internal int area_id;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserStage> user_stages;
	}
}
