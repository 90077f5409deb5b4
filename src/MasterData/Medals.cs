/*
 * Reads and writes the medal list table, whose single field is a vector of offsets to Medal
 * tables. List and ListLength walk that vector. CreateListVector and CreateMedals build it, but
 * only after each Medal has been finished.
 */
namespace MasterData
{
    using FlatBuffers;

    public class Medals : Table
    {
        public Medals() { }
        public static Medals GetRootAsMedals(ByteBuffer _bb) { return GetRootAsMedals(_bb, new Medals()); }
        public static Medals GetRootAsMedals(ByteBuffer _bb, Medals obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
        public Medals __init(int _i, ByteBuffer _bb)
        {
            bb_pos = _i;
            bb = _bb;
            return this;
        }

        public Medal List(int j) { return List(new Medal(), j); }
        public Medal List(Medal obj, int j)
        {
            int o = __offset(4);
            // Element j lies at the vector start plus j × 4 and holds an offset relative to
            // itself, which __indirect resolves. j is not checked against ListLength, and null is
            // returned only when the vector is absent.
            return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
        }
        public int ListLength() { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; }

        public static int CreateMedals(FlatBufferBuilder builder,
            int list = 0) {
            builder.StartObject(1);
            Medals.AddList(builder, list);
            return Medals.EndMedals(builder);
        }

        public static void StartMedals(FlatBufferBuilder builder) { builder.StartObject(1); }
        public static void AddList(FlatBufferBuilder builder, int listOffset) { builder.AddOffset(0, listOffset, 0); }
        /// <summary>
        /// Elements are added from last to first because the builder writes back to front, so
        /// data[0] ends up at index 0.
        /// </summary>
        public static int CreateListVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i]); return builder.EndVector(); }
        public static void StartListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
        public static int EndMedals(FlatBufferBuilder builder) {
            int o = builder.EndObject();
            return o;
        }
    };
}
