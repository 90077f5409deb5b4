/*
 * Defines the request that sets states for several quest stages at once; the constructor stores
 * the MessageSendData as the base SendData, and MessageReceiveData returns the resulting
 * user_stages list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageQuestSetStageStates : Message
{
    internal MessageQuestSetStageStates(MessageQuestSetStageStates.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/quest/set_stage_states";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        /// <summary>
        /// Nothing in this class ties the length of stage_ids to the length of states.
        /// </summary>
        internal int[] stage_ids;

        internal int[] states;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly List<UserStage> user_stages;
    }
}
