/*
 * Reads one stages row from a FlatBuffers buffer. A row holds position and category ints, name and
 * background strings, ids of rows in other tables, links to previous and next stages, two secret
 * triples and seven item drop weights. Each accessor resolves its vtable slot and reads at bb_pos
 * plus that offset, giving 0 or null when the field is missing. PossessionState gives two
 * StageState values as plain ints under its own names.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// ステージマスターの1行。テーブル stages
	/// </summary>
	public class Stage : Table
	{
		public Stage() { }
		public static Stage GetRootAsStage(ByteBuffer _bb) { return GetRootAsStage(_bb, new Stage()); }
		public static Stage GetRootAsStage(ByteBuffer _bb, Stage obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Stage __init(int _i, ByteBuffer _bb)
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
		public int AreaId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int StageNumber()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int DisplayStageId()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Category()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string Name()
		{
			int o = __offset(14);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string InfoBgName()
		{
			int o = __offset(16);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		/// <summary>
		/// MusicScoreId, LiveStageId and AchievementId are plain ints. Resolving them, for example
		/// through MusicScore.Get, is left to the caller.
		/// </summary>
		public int MusicScoreId()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int LiveStageId()
		{
			int o = __offset(20);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AchievementId()
		{
			int o = __offset(22);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AudienceYoukaiId()
		{
			int o = __offset(24);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AudienceYoukaiLevel()
		{
			int o = __offset(26);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AudienceYoukaiGerapoint()
		{
			int o = __offset(28);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AudienceTableId1()
		{
			int o = __offset(30);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AudienceTableId2()
		{
			int o = __offset(32);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int PrerequireUnlockId()
		{
			int o = __offset(34);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// Previous and next links come in pairs at slots 36 to 42. An absent link reads as 0, the
		/// same value as a stored 0.
		/// </summary>
		public int PreviousStageId1()
		{
			int o = __offset(36);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int PreviousStageId2()
		{
			int o = __offset(38);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int NextId1()
		{
			int o = __offset(40);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int NextId2()
		{
			int o = __offset(42);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// Each secret is a type, a parameter and a description on three consecutive slots: 44, 46
		/// and 48 for the first, 50, 52 and 54 for the second.
		/// </summary>
		public int SecretType1()
		{
			int o = __offset(44);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int SecretParameter1()
		{
			int o = __offset(46);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string SecretDescription1()
		{
			int o = __offset(48);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int SecretType2()
		{
			int o = __offset(50);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int SecretParameter2()
		{
			int o = __offset(52);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string SecretDescription2()
		{
			int o = __offset(54);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		/// <summary>
		/// The seven drop weights sit at slots 56 to 68 and are numbered 0 to 6 in their names. An
		/// absent weight reads as 0.
		/// </summary>
		public int ItemDropWeight0()
		{
			int o = __offset(56);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemDropWeight1()
		{
			int o = __offset(58);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemDropWeight2()
		{
			int o = __offset(60);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemDropWeight3()
		{
			int o = __offset(62);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemDropWeight4()
		{
			int o = __offset(64);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemDropWeight5()
		{
			int o = __offset(66);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemDropWeight6()
		{
			int o = __offset(68);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}

		/// <summary>
		/// ユーザーステージの state のうち楽譜の有無を表す値（値は UserStage.StageState のもの）
		/// </summary>
		public enum PossessionState
		{
			/// <summary>
			/// These values are cast from UserStage.StageState, so they follow that enum and change
			/// if its members are renumbered. Comparing them with a stored int state needs a cast,
			/// such as (int)PossessionState.Locked.
			/// </summary>
			Locked = (int)global::UserStage.StageState.NonMusicAnimEnd,		// 楽譜未所持
			Unlocked = (int)global::UserStage.StageState.GetMusicAnim,	// 楽譜を入手した
		}
	}
}
