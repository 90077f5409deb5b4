/*
 * Defines the request that equips medals on a youkai: the caller gives one user_youkai_id and an
 * array of user_medal_ids, the constructor stores them as the base SendData, and
 * MessageReceiveData returns updated medal and youkai lists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageYoukaiEquipYoukaiMedals : Message
{
    internal MessageYoukaiEquipYoukaiMedals(MessageYoukaiEquipYoukaiMedals.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/youkai/equip_youkai_medals";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int user_youkai_id;

        internal int[] user_medal_ids;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly List<UserMedal> user_medals;

        internal readonly List<UserYoukai> user_youkais;
    }
}
