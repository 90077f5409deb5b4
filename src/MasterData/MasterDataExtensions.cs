/*
 * Reads and writes two FlatBuffers tables, each holding a single field: a vector of references to
 * YoukaiSkill or Youkai tables. Reading starts at GetRootAs…, which follows the root offset stored
 * at the buffer position. The list is then indexed lazily, one wrapper per element. When writing,
 * the element tables and the list vector must be built first. Only then can Create… (or Start…,
 * AddList and End…) run, because the builder cannot build a vector while an object is open.
 */
namespace MasterData
{
	public class YoukaiSkills : FlatBuffers.Table
	{
		public YoukaiSkills() { }
		public static YoukaiSkills GetRootAsYoukaiSkills(FlatBuffers.ByteBuffer _bb) { return GetRootAsYoukaiSkills(_bb, new YoukaiSkills()); }
		/// <summary>
		/// The first int at the buffer position is an offset relative to that position; adding the
		/// position gives the root table's absolute location.
		/// </summary>
		public static YoukaiSkills GetRootAsYoukaiSkills(FlatBuffers.ByteBuffer _bb, YoukaiSkills obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiSkills __init(int _i, FlatBuffers.ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public YoukaiSkill List(int j) { return List(new YoukaiSkill(), j); }
		public YoukaiSkill List(YoukaiSkill obj, int j)
		{
			// __offset(4) reads the first vtable slot, which is the list field. It returns 0 when
			// the field was never written, so List yields null instead of reading garbage.
			int o = __offset(4);
			// Each vector element is a 4-byte relative offset, so element j sits j * 4 bytes in,
			// and __indirect turns it into the element table's absolute position. The same obj is
			// re-initialised and returned, so passing one instance avoids an allocation per call.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}

		public int ListLength()
		{
			int o = __offset(4);
			// An absent list reads as length 0, which matches List returning null.
			return o != 0 ? __vector_len(o) : 0;
		}

		public static int CreateYoukaiSkills(FlatBuffers.FlatBufferBuilder builder,
			int list = 0)
		{
			builder.StartObject(1);
			AddList(builder, list);
			return EndYoukaiSkills(builder);
		}

		public static void StartYoukaiSkills(FlatBuffers.FlatBufferBuilder builder) { builder.StartObject(1); }
		/// <summary>
		/// With a default of 0, a zero offset is left out of the table, so reading it back gives an
		/// empty list.
		/// </summary>
		public static void AddList(FlatBuffers.FlatBufferBuilder builder, int listOffset) { builder.AddOffset(0, listOffset, 0); }
		/// <summary>
		/// The builder writes back to front, so elements are added in reverse. For data {a, b, c}
		/// it adds c, b, a, and List(0) later returns a.
		/// </summary>
		public static int CreateListVector(FlatBuffers.FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i]); return builder.EndVector(); }
		public static void StartListVector(FlatBuffers.FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
		public static int EndYoukaiSkills(FlatBuffers.FlatBufferBuilder builder)
		{
			int o = builder.EndObject();
			return o;
		}
	}
	public class Youkais : FlatBuffers.Table
	{
		public Youkais() { }
		public static Youkais GetRootAsYoukais(FlatBuffers.ByteBuffer _bb) { return GetRootAsYoukais(_bb, new Youkais()); }
		public static Youkais GetRootAsYoukais(FlatBuffers.ByteBuffer _bb, Youkais obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Youkais __init(int _i, FlatBuffers.ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Youkai List(int j) { return List(new Youkai(), j); }
		public Youkai List(Youkai obj, int j)
		{
			int o = __offset(4);
			// Same layout as YoukaiSkills.List: one 4-byte offset per element, and null when the
			// field is absent.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}

		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}

		public static int CreateYoukais(FlatBuffers.FlatBufferBuilder builder,
			int list = 0)
		{
			builder.StartObject(1);
			AddList(builder, list);
			return EndYoukais(builder);
		}

		public static void StartYoukais(FlatBuffers.FlatBufferBuilder builder) { builder.StartObject(1); }
		public static void AddList(FlatBuffers.FlatBufferBuilder builder, int listOffset) { builder.AddOffset(0, listOffset, 0); }
		public static int CreateListVector(FlatBuffers.FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i]); return builder.EndVector(); }
		public static void StartListVector(FlatBuffers.FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
		public static int EndYoukais(FlatBuffers.FlatBufferBuilder builder)
		{
			int o = builder.EndObject();
			return o;
		}
	}
}
