/*
 * Reads one audience youkai master row from a FlatBuffers buffer: ints for ids, flags, favourites
 * and medal data, and strings for names, file keywords and dialogue text. Each accessor resolves
 * its field through the vtable at call time. Unwritten int fields read as 0 and unwritten strings
 * as null, so through these accessors a stored 0 cannot be told apart from an unset field.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 客妖怪マスターの1行。テーブル audience_youkais
	/// </summary>
	public class AudienceYoukai : Table
	{
		public AudienceYoukai() { }
		public static AudienceYoukai GetRootAsAudienceYoukai(ByteBuffer _bb) { return GetRootAsAudienceYoukai(_bb, new AudienceYoukai()); }
		public static AudienceYoukai GetRootAsAudienceYoukai(ByteBuffer _bb, AudienceYoukai obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AudienceYoukai __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public int Id()
		{
			int o = __offset(4);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string Name()
		{
			int o = __offset(6);
			// __string follows the offset stored in the field to the string data and decodes it on
			// each call.
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string FileKeyword()
		{
			int o = __offset(8);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string VoiceFileName()
		{
			int o = __offset(10);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int AudienceYoukaiModelId()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int BossFlag()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int BossAttackModelId()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int FavoriteYoukai1()
		{
			int o = __offset(18);
			// FavoriteYoukai1..3 occupy the consecutive slots 18, 20 and 22. Each vtable slot is 2
			// bytes, so field n sits at slot 4 + 2n.
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int FavoriteYoukai2()
		{
			int o = __offset(20);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int FavoriteYoukai3()
		{
			int o = __offset(22);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int FavoriteInstrument1()
		{
			int o = __offset(24);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int MedalItemId()
		{
			int o = __offset(26);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int MedalProbability()
		{
			int o = __offset(28);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string TextsSerifFan()
		{
			int o = __offset(30);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string TextsSerifDamage()
		{
			int o = __offset(32);
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
