/*
 * Builds the quest begin_live request from a stage id, a music score id and a unit number, sent as
 * SendData with an optional callback. The reply holds the user record, a transaction id string,
 * UserYoukai records, and three int lists: audience youkai ids, audience youkai levels and drop
 * item ids.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageQuestBeginLive : Message
{
	internal MessageQuestBeginLive(MessageQuestBeginLive.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/quest/begin_live";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal int stage_id;

		internal int music_score_id;

		internal int unit_no;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly UserData user;

		internal readonly string transaction_id;

		internal readonly List<UserYoukai> user_youkais;

		internal readonly List<int> audience_youkai_ids;

		internal readonly List<int> audience_youkai_levels;

		internal readonly List<int> drop_item_ids;
	}
}
