/*
 * Reads and writes one music record held as a FlatBuffers table. The record holds ids, a category
 * and a sort order, many text fields naming folders, files and cues for the background track and
 * tap sounds, a tap interval stored as a 64-bit value, a float interval and a total time. Readers
 * are positioned by GetRootAsMusic or __init, and each accessor looks its field up through the
 * vtable on every call. Get instead fetches a record by id through Database<Music>. Records are
 * built by creating the strings first, then calling CreateMusic, or StartMusic, the Add methods
 * and EndMusic.
 */
namespace MasterData
{
    using FlatBuffers;

    public class Music : Table
    {
        public Music() { }
        public static Music GetRootAsMusic(ByteBuffer _bb) { return GetRootAsMusic(_bb, new Music()); }
        /// <summary>
        /// Adds the root offset stored at the buffer's position to that position to find the table;
        /// the passed obj is re-pointed and returned.
        /// </summary>
        public static Music GetRootAsMusic(ByteBuffer _bb, Music obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
        public Music __init(int _i, ByteBuffer _bb)
        {
            bb_pos = _i;
            bb = _bb;
            return this;
        }

        public int Id()
        {
            // Slot k is found at vtable offset 4 + 2k, so Id at slot 0 uses 4 and TapSeMiss at
            // slot 21 uses 46. A zero from __offset means the field is absent, and the default is
            // returned.
            int o = __offset(4);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public string Name()
        {
            int o = __offset(6);
            // Each string accessor returns null when its field was never written.
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string HowToRead()
        {
            int o = __offset(8);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public int DetailId()
        {
            int o = __offset(10);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int RhythmStageId()
        {
            int o = __offset(12);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        /// <summary>
        /// Stored as a plain int; nothing here checks it against MusicCategory or the CATEGORY
        /// constants.
        /// </summary>
        public int Category()
        {
            int o = __offset(14);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int SortOrder()
        {
            int o = __offset(16);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public string BgmFolderName()
        {
            int o = __offset(18);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string BgmFileName()
        {
            int o = __offset(20);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string BgmCueName()
        {
            int o = __offset(22);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string TapSeFolderName()
        {
            int o = __offset(24);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string TapSeFileName()
        {
            int o = __offset(26);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string PreviewBgmCueName()
        {
            int o = __offset(28);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string MusicDataFolderName()
        {
            int o = __offset(30);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public long TapActiveInterval()
        {
            int o = __offset(32);
            // This is the only 8-byte field (slot 14), so it is read with GetLong; it returns 0
            // when absent.
            return o != 0 ? bb.GetLong(o + bb_pos) : (long)0;
        }
        public float BpmInterval()
        {
            int o = __offset(34);
            // Slot 15 holds a 4-byte float, which reads as 0.0f when unset.
            return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
        }
        public int BgmTotalTime()
        {
            int o = __offset(36);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public string TapSeNormal()
        {
            int o = __offset(38);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string TapSeLongDown()
        {
            int o = __offset(40);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string TapSeLongUp()
        {
            int o = __offset(42);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string TapSeFlick()
        {
            int o = __offset(44);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string TapSeMiss()
        {
            int o = __offset(46);
            return o != 0 ? __string(o + bb_pos) : null;
        }

        /// <summary>
        /// Database&lt;Music&gt;.Get と同じ（無いIDはログを出して null）
        /// </summary>
        public static Music Get(int id)
        {
            // Reads no buffer itself; the whole result, including a missing id, comes from
            // Database<Music>.
            return Database<Music>.Get(id);
        }

        /// <summary>
        /// Category の値のうち MusicCategory に無いもの
        /// </summary>
        public static class CATEGORY
        {
            public const int TUTORIAL = 8;     // チュートリアル楽曲
            public const int ADVENTURE = 9;    // アドベンチャー楽曲
        }

        /// <summary>
        /// Text arguments are string offsets created earlier with the builder. tap_active_interval
        /// is the only long and bpm_interval the only float, and every argument left at 0 is
        /// omitted.
        /// </summary>
        public static int CreateMusic(FlatBufferBuilder builder,
            int id = 0,
            int name = 0,
            int how_to_read = 0,
            int detail_id = 0,
            int rhythm_stage_id = 0,
            int category = 0,
            int sort_order = 0,
            int bgm_folder_name = 0,
            int bgm_file_name = 0,
            int bgm_cue_name = 0,
            int tap_se_folder_name = 0,
            int tap_se_file_name = 0,
            int preview_bgm_cue_name = 0,
            int music_data_folder_name = 0,
            long tap_active_interval = 0,
            float bpm_interval = 0.0f,
            int bgm_total_time = 0,
            int tap_se_normal = 0,
            int tap_se_long_down = 0,
            int tap_se_long_up = 0,
            int tap_se_flick = 0,
            int tap_se_miss = 0) {
            // 22 matches slots 0 to 21. The 8-byte value is added first, then the rest from the
            // last slot down. Slots come from the Add methods, so this order affects placement and
            // padding only.
            builder.StartObject(22);
            Music.AddTapActiveInterval(builder, tap_active_interval);
            Music.AddTapSeMiss(builder, tap_se_miss);
            Music.AddTapSeFlick(builder, tap_se_flick);
            Music.AddTapSeLongUp(builder, tap_se_long_up);
            Music.AddTapSeLongDown(builder, tap_se_long_down);
            Music.AddTapSeNormal(builder, tap_se_normal);
            Music.AddBgmTotalTime(builder, bgm_total_time);
            Music.AddBpmInterval(builder, bpm_interval);
            Music.AddMusicDataFolderName(builder, music_data_folder_name);
            Music.AddPreviewBgmCueName(builder, preview_bgm_cue_name);
            Music.AddTapSeFileName(builder, tap_se_file_name);
            Music.AddTapSeFolderName(builder, tap_se_folder_name);
            Music.AddBgmCueName(builder, bgm_cue_name);
            Music.AddBgmFileName(builder, bgm_file_name);
            Music.AddBgmFolderName(builder, bgm_folder_name);
            Music.AddSortOrder(builder, sort_order);
            Music.AddCategory(builder, category);
            Music.AddRhythmStageId(builder, rhythm_stage_id);
            Music.AddDetailId(builder, detail_id);
            Music.AddHowToRead(builder, how_to_read);
            Music.AddName(builder, name);
            Music.AddId(builder, id);
            return Music.EndMusic(builder);
        }

        /// <summary>
        /// Manual form of CreateMusic: StartMusic, any Add calls, then EndMusic, with no other
        /// object or string begun in between.
        /// </summary>
        public static void StartMusic(FlatBufferBuilder builder) { builder.StartObject(22); }
        public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(0, id, 0); }
        public static void AddName(FlatBufferBuilder builder, int nameOffset) { builder.AddOffset(1, nameOffset, 0); }
        public static void AddHowToRead(FlatBufferBuilder builder, int howToReadOffset) { builder.AddOffset(2, howToReadOffset, 0); }
        public static void AddDetailId(FlatBufferBuilder builder, int detailId) { builder.AddInt(3, detailId, 0); }
        public static void AddRhythmStageId(FlatBufferBuilder builder, int rhythmStageId) { builder.AddInt(4, rhythmStageId, 0); }
        public static void AddCategory(FlatBufferBuilder builder, int category) { builder.AddInt(5, category, 0); }
        public static void AddSortOrder(FlatBufferBuilder builder, int sortOrder) { builder.AddInt(6, sortOrder, 0); }
        public static void AddBgmFolderName(FlatBufferBuilder builder, int bgmFolderNameOffset) { builder.AddOffset(7, bgmFolderNameOffset, 0); }
        public static void AddBgmFileName(FlatBufferBuilder builder, int bgmFileNameOffset) { builder.AddOffset(8, bgmFileNameOffset, 0); }
        public static void AddBgmCueName(FlatBufferBuilder builder, int bgmCueNameOffset) { builder.AddOffset(9, bgmCueNameOffset, 0); }
        public static void AddTapSeFolderName(FlatBufferBuilder builder, int tapSeFolderNameOffset) { builder.AddOffset(10, tapSeFolderNameOffset, 0); }
        public static void AddTapSeFileName(FlatBufferBuilder builder, int tapSeFileNameOffset) { builder.AddOffset(11, tapSeFileNameOffset, 0); }
        public static void AddPreviewBgmCueName(FlatBufferBuilder builder, int previewBgmCueNameOffset) { builder.AddOffset(12, previewBgmCueNameOffset, 0); }
        public static void AddMusicDataFolderName(FlatBufferBuilder builder, int musicDataFolderNameOffset) { builder.AddOffset(13, musicDataFolderNameOffset, 0); }
        /// <summary>
        /// AddLong writes 8 bytes aligned to 8, unlike the 4-byte fields around it.
        /// </summary>
        public static void AddTapActiveInterval(FlatBufferBuilder builder, long tapActiveInterval) { builder.AddLong(14, tapActiveInterval, 0); }
        /// <summary>
        /// The float default is passed as the double 0.0, and a value equal to it is not written.
        /// </summary>
        public static void AddBpmInterval(FlatBufferBuilder builder, float bpmInterval) { builder.AddFloat(15, bpmInterval, 0.0); }
        public static void AddBgmTotalTime(FlatBufferBuilder builder, int bgmTotalTime) { builder.AddInt(16, bgmTotalTime, 0); }
        public static void AddTapSeNormal(FlatBufferBuilder builder, int tapSeNormalOffset) { builder.AddOffset(17, tapSeNormalOffset, 0); }
        public static void AddTapSeLongDown(FlatBufferBuilder builder, int tapSeLongDownOffset) { builder.AddOffset(18, tapSeLongDownOffset, 0); }
        public static void AddTapSeLongUp(FlatBufferBuilder builder, int tapSeLongUpOffset) { builder.AddOffset(19, tapSeLongUpOffset, 0); }
        public static void AddTapSeFlick(FlatBufferBuilder builder, int tapSeFlickOffset) { builder.AddOffset(20, tapSeFlickOffset, 0); }
        public static void AddTapSeMiss(FlatBufferBuilder builder, int tapSeMissOffset) { builder.AddOffset(21, tapSeMissOffset, 0); }
        /// <summary>
        /// Finishes the open table, writes its vtable and returns the table's offset for a parent
        /// vector or the root.
        /// </summary>
        public static int EndMusic(FlatBufferBuilder builder) {
            int o = builder.EndObject();
            return o;
        }
    };
}
