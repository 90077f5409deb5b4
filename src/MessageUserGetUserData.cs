/*
 * Fetches the user's data: the constructor takes only a callback and sets no SendData, and
 * MessageReceiveData holds user data and premium_ymoney.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageUserGetUserData : Message
{
    internal MessageUserGetUserData(Message.FinishedCallback onFinished) : base(onFinished)
    {
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/user/get_user_data";

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserData user;

        internal readonly int premium_ymoney;
    }
}
