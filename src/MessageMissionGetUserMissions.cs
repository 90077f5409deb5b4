/*
 * Builds the mission get_user_missions request. It sends nothing, its callback is optional, and
 * the reply lists UserMission records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageMissionGetUserMissions : Message
{
	internal MessageMissionGetUserMissions(Message.FinishedCallback onFinished = null) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mission/get_user_missions";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserMission> user_missions;
	}
}
