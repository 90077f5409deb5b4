/*
 * Builds the item get_user_musics request, which sends nothing and passes only its callback to
 * Message. The reply holds both a UserMusic list and a UserMusicScore list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageItemGetUserMusics : Message
{
	internal MessageItemGetUserMusics(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/get_user_musics";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserMusic> user_musics;

		internal readonly List<UserMusicScore> user_music_scores;
	}
}
