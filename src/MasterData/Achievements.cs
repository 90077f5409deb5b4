// automatically generated, do not modify

namespace MasterData
{

using FlatBuffers;

/// <summary>
/// Root table holding a single vector of Achievement tables.
/// </summary>
public class Achievements : Table {
  public static Achievements GetRootAsAchievements(ByteBuffer _bb) { return GetRootAsAchievements(_bb, new Achievements()); }
  public static Achievements GetRootAsAchievements(ByteBuffer _bb, Achievements obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
  public Achievements __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public Achievement List(int j) { return List(new Achievement(), j); }
  /// <summary>
  /// Each vector element is a 4-byte offset: element j is read at the vector start plus j*4 and
  /// followed to its table. Returns null when the list was not written.
  /// </summary>
  public Achievement List(Achievement obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null; }
  /// <summary>
  /// Returns 0 when the list is absent, so a loop up to ListLength does nothing.
  /// </summary>
  public int ListLength() { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; }

  public static int CreateAchievements(FlatBufferBuilder builder,
      int list = 0) {
    builder.StartObject(1);
    Achievements.AddList(builder, list);
    return Achievements.EndAchievements(builder);
  }

  public static void StartAchievements(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddList(FlatBufferBuilder builder, int listOffset) { builder.AddOffset(0, listOffset, 0); }
  /// <summary>
  /// The builder writes back to front, so adding offsets in reverse leaves data[0] as element 0.
  /// </summary>
  public static int CreateListVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i]); return builder.EndVector(); }
  public static void StartListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static int EndAchievements(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return o;
  }
};


}
