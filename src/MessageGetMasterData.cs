/*
 * Builds the app get_master_data request. It has no send or reply type of its own and only passes
 * its callback to Message.
 */
using System;
using System.Reflection;

[Serializable]
internal sealed class MessageGetMasterData : Message
{
	internal MessageGetMasterData(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/app/get_master_data";
}
