/*
 * Builds the debug get_all_audience_youkais request. It has no send data, so the constructor only
 * passes the callback to Message, and the reply lists UserYoukai records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageDebugGetAllAudienceYoukais : Message
{
	internal MessageDebugGetAllAudienceYoukais(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/debug/get_all_audience_youkais";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserYoukai> user_youkais;
	}
}
