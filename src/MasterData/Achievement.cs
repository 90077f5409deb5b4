// automatically generated, do not modify

namespace MasterData
{

using FlatBuffers;

/// <summary>
/// FlatBuffers accessor for one achievement record. It holds only a buffer reference and a table
/// position, and each getter reads its field from the buffer on every call. The static methods
/// build a record into a FlatBufferBuilder.
/// </summary>
public class Achievement : Table {
  public static Achievement GetRootAsAchievement(ByteBuffer _bb) { return GetRootAsAchievement(_bb, new Achievement()); }
  /// <summary>
  /// The int at the buffer's current position is an offset to the root table, relative to that
  /// position: position 8 holding 16 places the table at 24.
  /// </summary>
  public static Achievement GetRootAsAchievement(ByteBuffer _bb, Achievement obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
  /// <summary>
  /// Rebinding an existing accessor lets callers walk many records with one object.
  /// </summary>
  public Achievement __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// __offset looks up the field's vtable slot. Field n sits at 4 + 2n, so Id is field 0 and EndAt
  /// at offset 30 is field 13, matching the builder slot numbers below. A result of 0 means the
  /// field was not written, and the default is returned.
  /// </summary>
  public int Id() { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  /// <summary>
  /// Strings are stored as offsets into the buffer; a missing field returns null.
  /// </summary>
  public string Name() { int o = __offset(6); return o != 0 ? __string(o + bb_pos) : null; }
  public string Description() { int o = __offset(8); return o != 0 ? __string(o + bb_pos) : null; }
  public int RequireAchievementId() { int o = __offset(10); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  public int ConditionalType() { int o = __offset(12); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  public int ConditionalTarget() { int o = __offset(14); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  public int ConditionalNum() { int o = __offset(16); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  public int RewardItemId() { int o = __offset(18); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  public int RewardItemNum() { int o = __offset(20); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  /// <summary>
  /// Stored as one byte; any nonzero value reads as true.
  /// </summary>
  public bool NoLimit() { int o = __offset(22); return o != 0 ? 0!=bb.Get(o + bb_pos) : (bool)false; }
  public int Times() { int o = __offset(24); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  public int RepeatSpan() { int o = __offset(26); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  public int StartAt() { int o = __offset(28); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }
  public int EndAt() { int o = __offset(30); return o != 0 ? bb.GetInt(o + bb_pos) : (int)(0); }

  /// <summary>
  /// name and description take offsets of strings already created in the builder, since strings
  /// cannot be created while a table is open.
  /// </summary>
  public static int CreateAchievement(FlatBufferBuilder builder,
      int id = 0,
      int name = 0,
      int description = 0,
      int require_achievement_id = 0,
      int conditional_type = 0,
      int conditional_target = 0,
      int conditional_num = 0,
      int reward_item_id = 0,
      int reward_item_num = 0,
      bool no_limit = false,
      int times = 0,
      int repeat_span = 0,
      int start_at = 0,
      int end_at = 0) {
    // Fields are added with the 4-byte values first and the 1-byte bool last, which limits
    // padding. Where each getter reads depends on the slot number, not on call order.
    builder.StartObject(14);
    Achievement.AddEndAt(builder, end_at);
    Achievement.AddStartAt(builder, start_at);
    Achievement.AddRepeatSpan(builder, repeat_span);
    Achievement.AddTimes(builder, times);
    Achievement.AddRewardItemNum(builder, reward_item_num);
    Achievement.AddRewardItemId(builder, reward_item_id);
    Achievement.AddConditionalNum(builder, conditional_num);
    Achievement.AddConditionalTarget(builder, conditional_target);
    Achievement.AddConditionalType(builder, conditional_type);
    Achievement.AddRequireAchievementId(builder, require_achievement_id);
    Achievement.AddDescription(builder, description);
    Achievement.AddName(builder, name);
    Achievement.AddId(builder, id);
    Achievement.AddNoLimit(builder, no_limit);
    return Achievement.EndAchievement(builder);
  }

  public static void StartAchievement(FlatBufferBuilder builder) { builder.StartObject(14); }
  /// <summary>
  /// A value equal to the default is not written unless the builder forces defaults, and the reader
  /// then returns the same default.
  /// </summary>
  public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(0, id, 0); }
  public static void AddName(FlatBufferBuilder builder, int nameOffset) { builder.AddOffset(1, nameOffset, 0); }
  public static void AddDescription(FlatBufferBuilder builder, int descriptionOffset) { builder.AddOffset(2, descriptionOffset, 0); }
  public static void AddRequireAchievementId(FlatBufferBuilder builder, int requireAchievementId) { builder.AddInt(3, requireAchievementId, 0); }
  public static void AddConditionalType(FlatBufferBuilder builder, int conditionalType) { builder.AddInt(4, conditionalType, 0); }
  public static void AddConditionalTarget(FlatBufferBuilder builder, int conditionalTarget) { builder.AddInt(5, conditionalTarget, 0); }
  public static void AddConditionalNum(FlatBufferBuilder builder, int conditionalNum) { builder.AddInt(6, conditionalNum, 0); }
  public static void AddRewardItemId(FlatBufferBuilder builder, int rewardItemId) { builder.AddInt(7, rewardItemId, 0); }
  public static void AddRewardItemNum(FlatBufferBuilder builder, int rewardItemNum) { builder.AddInt(8, rewardItemNum, 0); }
  public static void AddNoLimit(FlatBufferBuilder builder, bool noLimit) { builder.AddBool(9, noLimit, false); }
  public static void AddTimes(FlatBufferBuilder builder, int times) { builder.AddInt(10, times, 0); }
  public static void AddRepeatSpan(FlatBufferBuilder builder, int repeatSpan) { builder.AddInt(11, repeatSpan, 0); }
  public static void AddStartAt(FlatBufferBuilder builder, int startAt) { builder.AddInt(12, startAt, 0); }
  public static void AddEndAt(FlatBufferBuilder builder, int endAt) { builder.AddInt(13, endAt, 0); }
  /// <summary>
  /// Finishes the table by writing its vtable, and returns its offset for a parent such as the
  /// Achievements list vector to refer to.
  /// </summary>
  public static int EndAchievement(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return o;
  }
};


}
