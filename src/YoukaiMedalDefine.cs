/// <summary>
/// Holds the name pieces that the medal icon code joins into frame sprite names; each array is
/// indexed directly by a medal's frame type or tribe type number.
/// </summary>
public class YoukaiMedalDefine
{
	public static readonly string YoukaiMedalFrameCommonName = "GuestMedal_Frame_";

	//アンランクから順番に合うように記載しています。fushigi->fushigiなど。 boss->boss_boss形式に注意
	public static readonly string[] MedalFrameNames = {
		"",
		"silver",
		"classic",
		"zu",
		"boss",
		"meriken",
		"legend",
		"dream"
	};

	public static readonly string[] MedalTribeNames = {
		"",
		"isamashi",
		"fushigi",
		"goketsu",
		"pirichi",
		"pokapoka",
		"usurakage",
		"bukimi",
		"nyororon",
		"boss"
	};
}
