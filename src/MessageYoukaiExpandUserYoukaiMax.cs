/*
 * Requests a raise of the user's youkai maximum; the constructor sets no SendData, and
 * MessageReceiveData returns only the updated user data.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageYoukaiExpandUserYoukaiMax : Message
{
    internal MessageYoukaiExpandUserYoukaiMax(Message.FinishedCallback onFinished): base(onFinished)
    {
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/youkai/expand_user_youkai_max";

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserData user;
    }
}
