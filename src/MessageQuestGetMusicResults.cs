/*
 * Builds the quest get_music_results request, which sends nothing and passes only its callback to
 * Message. The reply lists UserMusicResult records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageQuestGetMusicResults : Message
{
	internal MessageQuestGetMusicResults(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/quest/get_music_results";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserMusicResult> user_music_results;
	}
}
