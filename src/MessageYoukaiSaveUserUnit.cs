/*
 * Defines the request that saves a unit: the caller gives a unit_no, a name and the member
 * user_youkai_ids, the constructor stores them as the base SendData, and MessageReceiveData
 * returns the saved user_unit.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageYoukaiSaveUserUnit : Message
{
    internal MessageYoukaiSaveUserUnit(MessageYoukaiSaveUserUnit.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/youkai/save_user_unit";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int unit_no;

        internal string name;

        internal int[] user_youkai_ids;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserUnit user_unit;
    }
}
