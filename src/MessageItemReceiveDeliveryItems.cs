/*
 * Builds the item receive_delivery_items request, sending a list of ids as SendData with a
 * required callback. The reply returns the user record together with lists of items, youkai,
 * musics and delivery items.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageItemReceiveDeliveryItems : Message
{
	internal MessageItemReceiveDeliveryItems(MessageItemReceiveDeliveryItems.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/receive_delivery_items";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		/// <summary>
		/// Has no initializer, so the list is null unless the caller assigns one.
		/// </summary>
		internal List<int> ids;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly UserData user;

		internal readonly List<UserItem> user_items;

		internal readonly List<UserYoukai> user_youkais;

		internal readonly List<UserMusic> user_musics;

		internal readonly List<UserDeliveryItem> user_delivery_items;
	}
}
