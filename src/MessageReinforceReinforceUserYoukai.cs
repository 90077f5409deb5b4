/*
 * Defines the request that performs a youkai reinforcement, using the same target and material
 * fields as the calculate_reinforce_youkai message; the constructor stores them as the base
 * SendData, and MessageReceiveData returns an int result plus updated user, item, youkai, medal
 * and premium_ymoney data.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageReinforceReinforceUserYoukai : Message
{
    internal MessageReinforceReinforceUserYoukai(MessageReinforceReinforceUserYoukai.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/reinforce/reinforce_user_youkai";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int user_youkai_id;

        internal MaterialItem[] material_items;

        /// <summary>
        /// Starts as an empty array while material_items starts null, so this field is non-null
        /// even when the caller leaves it unset.
        /// </summary>
        internal int[] material_user_youkai_ids = new int[0];
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly int result;

        internal readonly UserData user;

        internal readonly List<UserItem> user_items;

        internal readonly List<UserYoukai> user_youkais;

        internal readonly List<UserMedal> user_medals;

        internal readonly int premium_ymoney;
    }
}
