/*
 * Fetches the user's youkais: the constructor takes only a callback and sets no SendData, and
 * MessageReceiveData holds the user_youkais list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageYoukaiGetUserYoukais : Message
{
    internal MessageYoukaiGetUserYoukais(Message.FinishedCallback onFinished) : base(onFinished)
    {
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/youkai/get_user_youkais";

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly List<UserYoukai> user_youkais;
    }
}
