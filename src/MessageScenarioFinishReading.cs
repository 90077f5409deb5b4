/*
 * Defines the request that marks a scenario as finished reading: the constructor stores the
 * scenario_id payload as the base SendData, and MessageReceiveData returns updated user, item,
 * youkai, medal, music and delivery data.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageScenarioFinishReading : Message
{
    internal MessageScenarioFinishReading(MessageScenarioFinishReading.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/scenario/finish_reading_scenario";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int scenario_id;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserData user;

        internal readonly List<UserItem> user_items;

        internal readonly List<UserYoukai> user_youkais;

        internal readonly List<UserMedal> user_medals;

        internal readonly List<UserMusic> user_musics;

        internal readonly List<UserDeliveryItem> user_delivery_items;

        /// <summary>
        /// The response echoes a scenario_id; is_received_rewards below is a real bool, unlike the
        /// int-typed is_ flags in MessageQuestSaveLive.
        /// </summary>
        internal readonly int scenario_id;

        internal readonly bool is_received_rewards;
    }
}
