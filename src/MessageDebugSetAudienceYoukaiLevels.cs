/*
 * Builds the debug set_audience_youkai_levels request, sending one level value as SendData with a
 * required callback. The reply lists UserYoukai records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageDebugSetAudienceYoukaiLevels : Message
{
	internal MessageDebugSetAudienceYoukaiLevels(MessageDebugSetAudienceYoukaiLevels.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/debug/set_audience_youkai_levels";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		/// <summary>
		/// One level value covers the whole request; there is no separate value for each youkai.
		/// </summary>
		internal int level;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserYoukai> user_youkais;
	}
}
