/*
 * Defines the reinforce calculation request: the caller names a target user_youkai_id plus
 * material youkai ids and material items, the constructor stores them as the base SendData, and
 * MessageReceiveData returns the youkai together with cost, limit and probability values.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageReinforceCalculateReinforceYoukai : Message
{
    /// <summary>
    /// Unlike several sibling messages, onFinished has no default here and must be passed.
    /// </summary>
    internal MessageReinforceCalculateReinforceYoukai(MessageReinforceCalculateReinforceYoukai.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/reinforce/calculate_reinforce_youkai";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int user_youkai_id;

        internal int[] material_user_youkai_ids;

        internal MaterialItem[] material_items;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserYoukai user_youkai;

        internal readonly int cost;

        internal readonly int limit;

        internal readonly int probability;
    }
}
