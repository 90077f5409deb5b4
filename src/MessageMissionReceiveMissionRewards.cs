/*
 * Builds the mission receive_mission_rewards request, sending an array of mission ids as SendData
 * with a required callback. The reply returns seven separate lists: delivery items, missions,
 * items, youkai, medals, music scores and stages.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageMissionReceiveMissionRewards : Message
{
	internal MessageMissionReceiveMissionRewards(MessageMissionReceiveMissionRewards.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mission/receive_mission_rewards";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		/// <summary>
		/// Starts as an empty array, so a request whose ids are never set holds zero ids instead of
		/// null.
		/// </summary>
		internal int[] mission_ids = new int[0];
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserDeliveryItem> user_delivery_items;

		internal readonly List<UserMission> user_missions;

		internal readonly List<UserItem> user_items;

		internal readonly List<UserYoukai> user_youkais;

		internal readonly List<UserMedal> user_medals;

		internal readonly List<UserMusicScore> user_music_scores;

		internal readonly List<UserStage> user_stages;
	}
}
