/*
 * Defines the App Store purchase request: the caller places the store receipt string in
 * MessageSendData, the constructor stores it as the base SendData, and MessageReceiveData returns
 * user data, premium_ymoney, per-purchase states and delivery items.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageShopPurchaseAtAppStore : Message
{
    internal MessageShopPurchaseAtAppStore(MessageShopPurchaseAtAppStore.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/shop/purchase_at_app_store";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        /// <summary>
        /// Only the receipt is sent; unlike the Google Play message, no signature accompanies it.
        /// </summary>
        internal string receipt;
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
