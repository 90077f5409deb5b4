/*
 * Defines the Google Play purchase request, which carries a receipt and its signature as the base
 * SendData; MessageReceiveData has the same four fields as the App Store purchase response.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageShopPurchaseAtGooglePlay : Message
{
    internal MessageShopPurchaseAtGooglePlay(MessageShopPurchaseAtGooglePlay.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/shop/purchase_at_google_play";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal string receipt;

        /// <summary>
        /// Sent beside receipt; the App Store message has no matching field.
        /// </summary>
        internal string signature;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserData user;

        internal readonly int premium_ymoney;

        internal readonly List<PurchaseState> purchase_states;

        internal readonly List<UserDeliveryItem> user_delivery_items;
    }
}
