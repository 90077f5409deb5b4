/*
 * Defines the account login request as a Message subclass: the constructor stores a
 * MessageSendData as the base SendData, URL holds the route template, and MessageReceiveData gives
 * the response shape, which carries user data, a premium_ymoney count, a session id and an
 * identification key.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageAccountLogin : Message
{
    internal MessageAccountLogin(MessageAccountLogin.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/account/login";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int account_id;

        internal int save_no;

        internal int user_id;

        internal string language;

        /// <summary>
        /// Starts as an empty string rather than null, so it is non-null even when the caller never
        /// sets it.
        /// </summary>
        internal string uuid = string.Empty;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserData user;

        internal readonly int premium_ymoney;

        internal readonly string session_id = string.Empty;

        internal readonly string identification_key = string.Empty;
    }
}
