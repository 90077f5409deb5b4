/*
 * Reads one music_achieves row from a FlatBuffers buffer: twelve condition values, three for each
 * of the ranks S, A, B and C, followed by reward item id and count pairs. All of them are 32-bit
 * ints that read as 0 when the row leaves the field out. Every accessor repeats the same two
 * steps: __offset on its vtable slot, then GetInt at bb_pos plus that offset. Nothing is cached,
 * so each call reads the buffer again. Get finds a row by id through Database<MusicAchieve> rather
 * than through this buffer.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 楽曲実績（ランクごとの条件と報酬）。テーブル music_achieves
	/// </summary>
	public class MusicAchieve : Table
	{
		public MusicAchieve() { }
		public static MusicAchieve GetRootAsMusicAchieve(ByteBuffer _bb) { return GetRootAsMusicAchieve(_bb, new MusicAchieve()); }
		/// <summary>
		/// Reads the 32-bit root offset stored at the buffer's current position and adds that
		/// position: position 8 holding 24 gives a table start of 32.
		/// </summary>
		public static MusicAchieve GetRootAsMusicAchieve(ByteBuffer _bb, MusicAchieve obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		/// <summary>
		/// Keeps only the table start and the buffer reference, so calling it again moves the same
		/// instance to another row; List(obj, j) in MusicAchieves does exactly that.
		/// </summary>
		public MusicAchieve __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		/// <summary>
		/// Slot 4 is the first field, and field n (counting from 0) sits at slot 4 + 2n;
		/// ConditionC3 at 28 is therefore field 12.
		/// </summary>
		public int Id()
		{
			int o = __offset(4);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// ConditionS1 through ConditionC3 fill slots 6 to 28 in rank order S, A, B, C, three per
		/// rank. A returned 0 may be a stored 0 or an absent field; the accessor cannot tell the
		/// two apart.
		/// </summary>
		public int ConditionS1()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionS2()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionS3()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionA1()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionA2()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionA3()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionB1()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionB2()
		{
			int o = __offset(20);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionB3()
		{
			int o = __offset(22);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionC1()
		{
			int o = __offset(24);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionC2()
		{
			int o = __offset(26);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionC3()
		{
			int o = __offset(28);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// Reward fields start here as id/count pairs on consecutive slots, each ItemId two below
		/// its ItemCount: ItemIdS11 at 30, ItemCountS11 at 32. S, A and B each have pairs 11 to 14
		/// followed by single 2 and 3 pairs; C has 11 to 14, then 2, then 31 to 34.
		/// </summary>
		public int ItemIdS11()
		{
			int o = __offset(30);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountS11()
		{
			int o = __offset(32);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdS12()
		{
			int o = __offset(34);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountS12()
		{
			int o = __offset(36);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdS13()
		{
			int o = __offset(38);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountS13()
		{
			int o = __offset(40);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdS14()
		{
			int o = __offset(42);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountS14()
		{
			int o = __offset(44);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// S2 and S3 are single pairs after the four S1x pairs, at slots 46 to 52.
		/// </summary>
		public int ItemIdS2()
		{
			int o = __offset(46);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountS2()
		{
			int o = __offset(48);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdS3()
		{
			int o = __offset(50);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountS3()
		{
			int o = __offset(52);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// A-rank rewards repeat the S layout with slots 24 higher: ItemIdA11 is at 54, against
		/// ItemIdS11 at 30.
		/// </summary>
		public int ItemIdA11()
		{
			int o = __offset(54);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountA11()
		{
			int o = __offset(56);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdA12()
		{
			int o = __offset(58);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountA12()
		{
			int o = __offset(60);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdA13()
		{
			int o = __offset(62);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountA13()
		{
			int o = __offset(64);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdA14()
		{
			int o = __offset(66);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountA14()
		{
			int o = __offset(68);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdA2()
		{
			int o = __offset(70);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountA2()
		{
			int o = __offset(72);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdA3()
		{
			int o = __offset(74);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountA3()
		{
			int o = __offset(76);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// B-rank rewards follow the same layout from slot 78, again 24 above the A block.
		/// </summary>
		public int ItemIdB11()
		{
			int o = __offset(78);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountB11()
		{
			int o = __offset(80);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdB12()
		{
			int o = __offset(82);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountB12()
		{
			int o = __offset(84);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdB13()
		{
			int o = __offset(86);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountB13()
		{
			int o = __offset(88);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdB14()
		{
			int o = __offset(90);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountB14()
		{
			int o = __offset(92);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdB2()
		{
			int o = __offset(94);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountB2()
		{
			int o = __offset(96);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdB3()
		{
			int o = __offset(98);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountB3()
		{
			int o = __offset(100);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// C-rank rewards start at slot 102 with the same four pairs, followed by a C2 pair.
		/// </summary>
		public int ItemIdC11()
		{
			int o = __offset(102);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountC11()
		{
			int o = __offset(104);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdC12()
		{
			int o = __offset(106);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountC12()
		{
			int o = __offset(108);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdC13()
		{
			int o = __offset(110);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountC13()
		{
			int o = __offset(112);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdC14()
		{
			int o = __offset(114);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountC14()
		{
			int o = __offset(116);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdC2()
		{
			int o = __offset(118);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountC2()
		{
			int o = __offset(120);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// In place of one C3 pair, C has four pairs, C31 to C34, at slots 122 to 136. Slot 136 is
		/// the last one this class reads, so later fields in the data go unread here.
		/// </summary>
		public int ItemIdC31()
		{
			int o = __offset(122);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountC31()
		{
			int o = __offset(124);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdC32()
		{
			int o = __offset(126);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountC32()
		{
			int o = __offset(128);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdC33()
		{
			int o = __offset(130);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountC33()
		{
			int o = __offset(132);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemIdC34()
		{
			int o = __offset(134);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCountC34()
		{
			int o = __offset(136);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}

		/// <summary>
		/// Database&lt;MusicAchieve&gt;.Get と同じ（無いIDはログを出して null）
		/// </summary>
		public static MusicAchieve Get(int id)
		{
			// Finds the row by id through Database<MusicAchieve>, not through any instance's
			// buffer, so no MusicAchieve object is needed to call it.
			return Database<MusicAchieve>.Get(id);
		}
	}
}
