/*
 * Reads and writes one medal record stored as a FlatBuffers table inside a shared ByteBuffer,
 * reading each field from the buffer on every call instead of holding it in a C# field. A reader
 * is pointed at a table either by GetRootAsMedal, when the medal is the buffer's root, or by
 * __init from a parent such as the Medals list. Each accessor then finds its field through the
 * table's vtable. Writing needs the strings created in the builder first; their offsets and the
 * scalars then go to CreateMedal, or to StartMedal, the Add methods and EndMedal, and the returned
 * offset is stored in a parent or finished as root.
 */
namespace MasterData
{
    using FlatBuffers;

    public class Medal : Table
    {
        public Medal() { }
        public static Medal GetRootAsMedal(ByteBuffer _bb) { return GetRootAsMedal(_bb, new Medal()); }
        /// <summary>
        /// The four bytes at the buffer's current position hold the root offset, counted from that
        /// position; for example, position 0 with a stored value of 12 puts the table at byte 12.
        /// The passed obj is re-pointed and returned, so a reader can be reused without allocating.
        /// </summary>
        public static Medal GetRootAsMedal(ByteBuffer _bb, Medal obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
        /// <summary>
        /// Sets the absolute table start that every accessor below adds its field offset to; any
        /// relative offset must already be resolved by the caller.
        /// </summary>
        public Medal __init(int _i, ByteBuffer _bb)
        {
            bb_pos = _i;
            bb = _bb;
            return this;
        }

        public int Id()
        {
            // A field in slot k has its vtable entry at 4 + 2k, so slot 0 uses 4 and slot 18 uses
            // 40. __offset returns 0 when the vtable has no entry, and the default is returned.
            // Because the builder skips values equal to their default, a stored 0 and an absent
            // field read back the same.
            int o = __offset(4);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int AudienceYoukaiId()
        {
            int o = __offset(6);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public string Name()
        {
            int o = __offset(8);
            // String fields hold a relative offset to the text, which __string follows and
            // decodes; null means the field was never written.
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string YoukaiName()
        {
            int o = __offset(10);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string Description()
        {
            int o = __offset(12);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string MedalIcon()
        {
            int o = __offset(14);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string Path()
        {
            int o = __offset(16);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public int ModelType()
        {
            int o = __offset(18);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public string Model()
        {
            int o = __offset(20);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string Animator()
        {
            int o = __offset(22);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public int MedalRank()
        {
            int o = __offset(24);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int FrameType()
        {
            int o = __offset(26);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int TribeType()
        {
            int o = __offset(28);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public string Serif()
        {
            int o = __offset(30);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public int Number()
        {
            int o = __offset(32);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public float FixAddPosX()
        {
            int o = __offset(34);
            return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
        }
        public float FixAddPosY()
        {
            int o = __offset(36);
            return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
        }
        public float FixScale()
        {
            int o = __offset(38);
            return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
        }
        public int IsEnablePedestal()
        {
            int o = __offset(40);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }

        /// <summary>
        /// Builds a whole medal in one call. The string arguments are builder offsets, not text,
        /// and must be created before this call because the builder cannot begin a string while a
        /// table is open. Any argument left at 0 is omitted from the table.
        /// </summary>
        public static int CreateMedal(FlatBufferBuilder builder,
            int id = 0,
            int audience_youkai_id = 0,
            int name = 0,
            int youkai_name = 0,
            int description = 0,
            int medal_icon = 0,
            int path = 0,
            int model_type = 0,
            int model = 0,
            int animator = 0,
            int medal_rank = 0,
            int frame_type = 0,
            int tribe_type = 0,
            int serif = 0,
            int number = 0,
            float fix_add_pos_x = 0.0f,
            float fix_add_pos_y = 0.0f,
            float fix_scale = 0.0f,
            int is_enable_pedestal = 0) {
            // 19 is the field count and must equal the highest slot (18) plus one. The slot for
            // each value comes from its Add method, so running the calls from the last slot down
            // changes placement only, not meaning.
            builder.StartObject(19);
            Medal.AddIsEnablePedestal(builder, is_enable_pedestal);
            Medal.AddFixScale(builder, fix_scale);
            Medal.AddFixAddPosY(builder, fix_add_pos_y);
            Medal.AddFixAddPosX(builder, fix_add_pos_x);
            Medal.AddNumber(builder, number);
            Medal.AddSerif(builder, serif);
            Medal.AddTribeType(builder, tribe_type);
            Medal.AddFrameType(builder, frame_type);
            Medal.AddMedalRank(builder, medal_rank);
            Medal.AddAnimator(builder, animator);
            Medal.AddModel(builder, model);
            Medal.AddModelType(builder, model_type);
            Medal.AddPath(builder, path);
            Medal.AddMedalIcon(builder, medal_icon);
            Medal.AddDescription(builder, description);
            Medal.AddYoukaiName(builder, youkai_name);
            Medal.AddName(builder, name);
            Medal.AddAudienceYoukaiId(builder, audience_youkai_id);
            Medal.AddId(builder, id);
            return Medal.EndMedal(builder);
        }

        /// <summary>
        /// Manual form of CreateMedal: call StartMedal, any Add methods in any order, then
        /// EndMedal, with no other object or string begun in between.
        /// </summary>
        public static void StartMedal(FlatBufferBuilder builder) { builder.StartObject(19); }
        public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(0, id, 0); }
        public static void AddAudienceYoukaiId(FlatBufferBuilder builder, int audienceYoukaiId) { builder.AddInt(1, audienceYoukaiId, 0); }
        /// <summary>
        /// Expects an offset returned by CreateString; 0 is the default, so it leaves the field
        /// unset and the reader returns null.
        /// </summary>
        public static void AddName(FlatBufferBuilder builder, int nameOffset) { builder.AddOffset(2, nameOffset, 0); }
        public static void AddYoukaiName(FlatBufferBuilder builder, int youkaiNameOffset) { builder.AddOffset(3, youkaiNameOffset, 0); }
        public static void AddDescription(FlatBufferBuilder builder, int descriptionOffset) { builder.AddOffset(4, descriptionOffset, 0); }
        public static void AddMedalIcon(FlatBufferBuilder builder, int medalIconOffset) { builder.AddOffset(5, medalIconOffset, 0); }
        public static void AddPath(FlatBufferBuilder builder, int pathOffset) { builder.AddOffset(6, pathOffset, 0); }
        public static void AddModelType(FlatBufferBuilder builder, int modelType) { builder.AddInt(7, modelType, 0); }
        public static void AddModel(FlatBufferBuilder builder, int modelOffset) { builder.AddOffset(8, modelOffset, 0); }
        public static void AddAnimator(FlatBufferBuilder builder, int animatorOffset) { builder.AddOffset(9, animatorOffset, 0); }
        public static void AddMedalRank(FlatBufferBuilder builder, int medalRank) { builder.AddInt(10, medalRank, 0); }
        public static void AddFrameType(FlatBufferBuilder builder, int frameType) { builder.AddInt(11, frameType, 0); }
        public static void AddTribeType(FlatBufferBuilder builder, int tribeType) { builder.AddInt(12, tribeType, 0); }
        public static void AddSerif(FlatBufferBuilder builder, int serifOffset) { builder.AddOffset(13, serifOffset, 0); }
        public static void AddNumber(FlatBufferBuilder builder, int number) { builder.AddInt(14, number, 0); }
        /// <summary>
        /// The float default is passed as the double 0.0, and a value equal to it is not written.
        /// </summary>
        public static void AddFixAddPosX(FlatBufferBuilder builder, float fixAddPosX) { builder.AddFloat(15, fixAddPosX, 0.0); }
        public static void AddFixAddPosY(FlatBufferBuilder builder, float fixAddPosY) { builder.AddFloat(16, fixAddPosY, 0.0); }
        public static void AddFixScale(FlatBufferBuilder builder, float fixScale) { builder.AddFloat(17, fixScale, 0.0); }
        public static void AddIsEnablePedestal(FlatBufferBuilder builder, int isEnablePedestal) { builder.AddInt(18, isEnablePedestal, 0); }
        /// <summary>
        /// Closes the table opened by StartMedal, writes its vtable and returns the table's offset
        /// for a parent vector or for finishing as root.
        /// </summary>
        public static int EndMedal(FlatBufferBuilder builder) {
            int o = builder.EndObject();
            return o;
        }
    };
}
