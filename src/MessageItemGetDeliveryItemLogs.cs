/*
 * Builds the item get_delivery_item_logs request for a page number, sent as SendData with a
 * required callback. The reply carries max_count and max_page integers alongside a
 * UserDeliveryItem list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageItemGetDeliveryItemLogs : Message
{
	internal MessageItemGetDeliveryItemLogs(MessageItemGetDeliveryItemLogs.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/get_delivery_item_logs";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		/// <summary>
		/// Has no initializer, so it is 0 unless the caller sets it.
		/// </summary>
		internal int page;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly int max_count;

		internal readonly int max_page;

		internal readonly List<UserDeliveryItem> user_delivery_items;
	}
}
