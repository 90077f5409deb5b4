/*
 * Builds the debug get_all_user_music_scores request, which sends nothing and only passes its
 * callback to Message. The reply holds two lists, one of UserStage records and one of
 * UserMusicScore records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageDebugGetAllUserMusicScores : Message
{
	internal MessageDebugGetAllUserMusicScores(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/debug/get_all_user_music_scores";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserStage> user_stages;

		internal readonly List<UserMusicScore> user_music_scores;
	}
}
