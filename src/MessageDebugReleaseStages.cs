/*
 * Builds the debug release_stage request, sending one stage id as SendData with a required
 * callback. The reply lists UserMusicScore records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageDebugReleaseStages : Message
{
	internal MessageDebugReleaseStages(MessageDebugReleaseStages.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/debug/release_stage";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		/// <summary>
		/// Holds a single id, so each request names one stage only.
		/// </summary>
		internal int stage_id;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserMusicScore> user_music_scores;
	}
}
