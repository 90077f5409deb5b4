/*
 * Reads and writes one mission record held as a FlatBuffers table. The record holds an id, title
 * and description text, a category, a required mission id, a condition with its unique value and
 * nine parameters, and two item groups, each an id, count and parameter. Readers are positioned by
 * GetRootAsMission, or by __init from a parent, and each accessor looks its field up through the
 * vtable on every call. Records are built by creating the two strings first, then calling
 * CreateMission, or StartMission, the Add methods and EndMission. The nested Possession enum
 * reuses two MissionState numbers.
 */
namespace MasterData
{
    using FlatBuffers;

    public class Mission : Table
    {
        public Mission() { }
        public static Mission GetRootAsMission(ByteBuffer _bb) { return GetRootAsMission(_bb, new Mission()); }
        /// <summary>
        /// Adds the root offset stored at the buffer's position to that position to find the table;
        /// the passed obj is re-pointed and returned.
        /// </summary>
        public static Mission GetRootAsMission(ByteBuffer _bb, Mission obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
        public Mission __init(int _i, ByteBuffer _bb)
        {
            bb_pos = _i;
            bb = _bb;
            return this;
        }

        public int Id()
        {
            // Slot k is found at vtable offset 4 + 2k, so Id at slot 0 uses 4 and ItemParameter2
            // at slot 21 uses 46. When __offset gives 0 the field is absent and the default is
            // returned.
            int o = __offset(4);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public string Title()
        {
            int o = __offset(6);
            // Title and Description are the only string fields here; each returns null when unset.
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public string Description()
        {
            int o = __offset(8);
            return o != 0 ? __string(o + bb_pos) : null;
        }
        public int Category()
        {
            int o = __offset(10);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        /// <summary>
        /// Returns 0 when nothing was stored, because 0 is this field's default and the builder
        /// does not write it. The code here gives 0 no special meaning.
        /// </summary>
        public int RequireMissionId()
        {
            int o = __offset(12);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int Condition()
        {
            int o = __offset(14);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ConditionUnique()
        {
            int o = __offset(16);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        /// <summary>
        /// The nine condition parameters occupy slots 7 to 15 and all default to 0, so an unused
        /// parameter cannot be told apart from one set to 0.
        /// </summary>
        public int ConditionParameter1()
        {
            int o = __offset(18);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ConditionParameter2()
        {
            int o = __offset(20);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ConditionParameter3()
        {
            int o = __offset(22);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ConditionParameter4()
        {
            int o = __offset(24);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ConditionParameter5()
        {
            int o = __offset(26);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ConditionParameter6()
        {
            int o = __offset(28);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ConditionParameter7()
        {
            int o = __offset(30);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ConditionParameter8()
        {
            int o = __offset(32);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ConditionParameter9()
        {
            int o = __offset(34);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        /// <summary>
        /// The two item groups take slots 16 to 18 and 19 to 21, each ordered as id, count, then
        /// parameter.
        /// </summary>
        public int ItemId1()
        {
            int o = __offset(36);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ItemCount1()
        {
            int o = __offset(38);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ItemParameter1()
        {
            int o = __offset(40);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ItemId2()
        {
            int o = __offset(42);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ItemCount2()
        {
            int o = __offset(44);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }
        public int ItemParameter2()
        {
            int o = __offset(46);
            return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
        }

        /// <summary>
        /// ユーザーミッションの state（MissionState と同じ値）
        /// </summary>
        public enum Possession
        {
            /// <summary>
            /// The values are cast from global MissionState, so they follow any change to that
            /// enum. They are not a field of this table.
            /// </summary>
            ENABLE = (int)global::MissionState.Progress,     // 進行中
            RECEIVED = (int)global::MissionState.Received,   // 報酬受け取り済み
        }

        /// <summary>
        /// Only title and description are offsets, and they must be created with the builder before
        /// this call. Every other argument is stored as a plain int, and any argument left at 0 is
        /// omitted.
        /// </summary>
        public static int CreateMission(FlatBufferBuilder builder,
            int id = 0,
            int title = 0,
            int description = 0,
            int category = 0,
            int require_mission_id = 0,
            int condition = 0,
            int condition_unique = 0,
            int condition_parameter_1 = 0,
            int condition_parameter_2 = 0,
            int condition_parameter_3 = 0,
            int condition_parameter_4 = 0,
            int condition_parameter_5 = 0,
            int condition_parameter_6 = 0,
            int condition_parameter_7 = 0,
            int condition_parameter_8 = 0,
            int condition_parameter_9 = 0,
            int item_id_1 = 0,
            int item_count_1 = 0,
            int item_parameter_1 = 0,
            int item_id_2 = 0,
            int item_count_2 = 0,
            int item_parameter_2 = 0) {
            // 22 matches slots 0 to 21. The calls run from the last slot to the first, but each
            // value's slot is fixed by its Add method.
            builder.StartObject(22);
            Mission.AddItemParameter2(builder, item_parameter_2);
            Mission.AddItemCount2(builder, item_count_2);
            Mission.AddItemId2(builder, item_id_2);
            Mission.AddItemParameter1(builder, item_parameter_1);
            Mission.AddItemCount1(builder, item_count_1);
            Mission.AddItemId1(builder, item_id_1);
            Mission.AddConditionParameter9(builder, condition_parameter_9);
            Mission.AddConditionParameter8(builder, condition_parameter_8);
            Mission.AddConditionParameter7(builder, condition_parameter_7);
            Mission.AddConditionParameter6(builder, condition_parameter_6);
            Mission.AddConditionParameter5(builder, condition_parameter_5);
            Mission.AddConditionParameter4(builder, condition_parameter_4);
            Mission.AddConditionParameter3(builder, condition_parameter_3);
            Mission.AddConditionParameter2(builder, condition_parameter_2);
            Mission.AddConditionParameter1(builder, condition_parameter_1);
            Mission.AddConditionUnique(builder, condition_unique);
            Mission.AddCondition(builder, condition);
            Mission.AddRequireMissionId(builder, require_mission_id);
            Mission.AddCategory(builder, category);
            Mission.AddDescription(builder, description);
            Mission.AddTitle(builder, title);
            Mission.AddId(builder, id);
            return Mission.EndMission(builder);
        }

        /// <summary>
        /// Manual form of CreateMission: StartMission, any Add calls in any order, then EndMission,
        /// with no other object or string begun in between.
        /// </summary>
        public static void StartMission(FlatBufferBuilder builder) { builder.StartObject(22); }
        public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(0, id, 0); }
        /// <summary>
        /// Takes an offset returned by the builder for a string; 0 leaves the title unset, so Title
        /// returns null.
        /// </summary>
        public static void AddTitle(FlatBufferBuilder builder, int titleOffset) { builder.AddOffset(1, titleOffset, 0); }
        public static void AddDescription(FlatBufferBuilder builder, int descriptionOffset) { builder.AddOffset(2, descriptionOffset, 0); }
        public static void AddCategory(FlatBufferBuilder builder, int category) { builder.AddInt(3, category, 0); }
        public static void AddRequireMissionId(FlatBufferBuilder builder, int requireMissionId) { builder.AddInt(4, requireMissionId, 0); }
        public static void AddCondition(FlatBufferBuilder builder, int condition) { builder.AddInt(5, condition, 0); }
        public static void AddConditionUnique(FlatBufferBuilder builder, int conditionUnique) { builder.AddInt(6, conditionUnique, 0); }
        public static void AddConditionParameter1(FlatBufferBuilder builder, int conditionParameter1) { builder.AddInt(7, conditionParameter1, 0); }
        public static void AddConditionParameter2(FlatBufferBuilder builder, int conditionParameter2) { builder.AddInt(8, conditionParameter2, 0); }
        public static void AddConditionParameter3(FlatBufferBuilder builder, int conditionParameter3) { builder.AddInt(9, conditionParameter3, 0); }
        public static void AddConditionParameter4(FlatBufferBuilder builder, int conditionParameter4) { builder.AddInt(10, conditionParameter4, 0); }
        public static void AddConditionParameter5(FlatBufferBuilder builder, int conditionParameter5) { builder.AddInt(11, conditionParameter5, 0); }
        public static void AddConditionParameter6(FlatBufferBuilder builder, int conditionParameter6) { builder.AddInt(12, conditionParameter6, 0); }
        public static void AddConditionParameter7(FlatBufferBuilder builder, int conditionParameter7) { builder.AddInt(13, conditionParameter7, 0); }
        public static void AddConditionParameter8(FlatBufferBuilder builder, int conditionParameter8) { builder.AddInt(14, conditionParameter8, 0); }
        public static void AddConditionParameter9(FlatBufferBuilder builder, int conditionParameter9) { builder.AddInt(15, conditionParameter9, 0); }
        public static void AddItemId1(FlatBufferBuilder builder, int itemId1) { builder.AddInt(16, itemId1, 0); }
        public static void AddItemCount1(FlatBufferBuilder builder, int itemCount1) { builder.AddInt(17, itemCount1, 0); }
        public static void AddItemParameter1(FlatBufferBuilder builder, int itemParameter1) { builder.AddInt(18, itemParameter1, 0); }
        public static void AddItemId2(FlatBufferBuilder builder, int itemId2) { builder.AddInt(19, itemId2, 0); }
        public static void AddItemCount2(FlatBufferBuilder builder, int itemCount2) { builder.AddInt(20, itemCount2, 0); }
        public static void AddItemParameter2(FlatBufferBuilder builder, int itemParameter2) { builder.AddInt(21, itemParameter2, 0); }
        /// <summary>
        /// Finishes the open table, writes its vtable and returns the table's offset for a parent
        /// vector or the root.
        /// </summary>
        public static int EndMission(FlatBufferBuilder builder) {
            int o = builder.EndObject();
            return o;
        }
    };
}
