/*
 * Builds the request for the item/get_user_medal_Albums path, which sends nothing and passes only
 * its callback to Message. The reply holds medal album sections plus max_page and max_count
 * integers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageYoukaiGetUserMedalAlbums : Message
{
	internal MessageYoukaiGetUserMedalAlbums(Message.FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/get_user_medal_Albums";

	[Serializable]
	internal class MessageReceiveData : DataBasis
	{
		public MessageReceiveData()
		{
		}

		internal readonly List<UserMedalAlbumSection> medal_album_sections;

		internal readonly int max_page;

		internal readonly int max_count;
	}
}
