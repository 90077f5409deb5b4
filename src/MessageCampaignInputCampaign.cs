/*
 * Builds the request for the campaign/input_serial path, sending a serial code, a campaign id and
 * an identification key as SendData, with a required callback. The reply holds a readonly list of
 * user delivery items, which is null on a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageCampaignInputCampaign : Message
{
	internal MessageCampaignInputCampaign(MessageCampaignInputCampaign.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/campaign/input_serial";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal string serial_code;

		internal int campaign_id;

		internal string identification_key;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserDeliveryItem> user_delivery_items;
	}
}
