/*
 * Builds the item recover_hitodama request, sending one hitodama shop item id as SendData with a
 * required callback. The reply holds the user record and a premium_ymoney integer.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageItemRecoverHitodama : Message
{
	internal MessageItemRecoverHitodama(MessageItemRecoverHitodama.MessageSendData sendData, Message.FinishedCallback onFinished) : base(onFinished)
	{
		this.SendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/recover_hitodama";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData()
		{
		}

		internal int hitodama_shop_item_id;
	}

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly UserData user;

		internal readonly int premium_ymoney;
	}
}
