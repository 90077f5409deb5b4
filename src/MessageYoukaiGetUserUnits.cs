/*
 * Fetches the user's units: the constructor takes only a callback and sets no SendData, and
 * MessageReceiveData holds the user_units list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageYoukaiGetUserUnits : Message
{
    internal MessageYoukaiGetUserUnits(Message.FinishedCallback onFinished) : base(onFinished)
    {
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/youkai/get_user_units";

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly List<UserUnit> user_units;
    }
}
