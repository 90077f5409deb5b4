// Level5ID報酬データ
public class Level5IDRewardData {
  /// <summary>
  /// Rank indexes the 20-entry status name, image and color arrays, so it must be 0 through 19.
  /// </summary>
  public int Id;
  public int Rank;
  public int Item1Id;
  public int Item1Count;
  /// <summary>
  /// Item 1 is read as a youkai reward and item 2 as a consumable. The levels default to 1 until
  /// Init overwrites every field.
  /// </summary>
  public int Item1YoukaiLevel = 1;
  public int Item2Id;
  public int Item2Count;
  public int Item2YoukaiLevel = 1;
  public string TextImageFlieName = string.Empty;

  internal void Init(int id, int rank, int item1Id, int item1Count, int youkai1Level,
                    int item2Id, int item2Count, int youkai2Level, string textImageFlieName) {
    this.Id = id;
    this.Rank = rank;
    this.Item1Id = item1Id;
    this.Item1Count = item1Count;
    this.Item1YoukaiLevel = youkai1Level;
    this.Item2Id = item2Id;
    this.Item2Count = item2Count;
    this.Item2YoukaiLevel = youkai2Level;
    this.TextImageFlieName = textImageFlieName;
  }
}
