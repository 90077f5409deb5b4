/*
 * Defines the request that buys a premium item by premium_item_id; the constructor stores it as
 * the base SendData, and MessageReceiveData returns user data and delivery items but no
 * premium_ymoney field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageShopPurchasePremiumItem : Message
{
    /// <summary>
    /// onFinished is required here, with no null default.
    /// </summary>
    internal MessageShopPurchasePremiumItem(MessageShopPurchasePremiumItem.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/shop/purchase_premium_item";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int premium_item_id;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserData user;

        internal readonly List<UserDeliveryItem> user_delivery_items;
    }
}
