/*
 * Defines the request that sets one youkai's lock state: the constructor stores a user_youkai_id
 * and an int lock_state as the base SendData, and MessageReceiveData returns that user_youkai.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageYoukaiSetYoukaiLockState : Message
{
    internal MessageYoukaiSetYoukaiLockState(MessageYoukaiSetYoukaiLockState.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/youkai/set_youkai_lock_state";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int user_youkai_id;

        /// <summary>
        /// Typed int rather than bool, so this class puts no limit on the value.
        /// </summary>
        internal int lock_state;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserYoukai user_youkai;
    }
}
