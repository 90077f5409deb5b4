// Level5ID連携リストデータ
public class Level5IDLinkListData {

  /// <summary>
  /// The fixed number of save slots each list item holds, whatever the length of the account list.
  /// </summary>
  public static readonly int SAVEDATA_COUNT = 3;
  /// <summary>
  /// Holds the array passed to Init as is. Its length is the caller's count, not SAVEDATA_COUNT,
  /// and it may contain null entries.
  /// </summary>
  private UserYoukai[] UserYoukaiList = null;

  // セーブデータ
  private TitleSaveDataListData[] TitleSaveDataList = new TitleSaveDataListData[SAVEDATA_COUNT];

  public string GDKey { get; set; }
  public int ID(int index) {
    // Each accessor returns 0, an empty string or false for an index past the last slot instead of
    // reading the array.
    if (index >= TitleSaveDataList.Length) {
      return 0;
    }
    return TitleSaveDataList[index].ID;
  }
  public int SaveNo(int index) {
    if (index >= TitleSaveDataList.Length) {
      return 0;
    }
    return TitleSaveDataList[index].SaveNo;
  }
  public string Name(int index) {
    if (index >= TitleSaveDataList.Length) {
      return string.Empty;
    }
    return TitleSaveDataList[index].Name;
  }
  public int LeaderYoukaiID(int index) {
    if (index >= TitleSaveDataList.Length) {
      return 0;
    }
    return TitleSaveDataList[index].LeaderYoukaiID;
  }
  public int LeaderYoukaiLevel(int index) {
    if (index >= TitleSaveDataList.Length) {
      return 0;
    }
    return TitleSaveDataList[index].LeaderYoukaiLevel;
  }
  public string DayText(int index) {
    if (index >= TitleSaveDataList.Length) {
      return string.Empty;
    }
    return TitleSaveDataList[index].DayText;
  }
  public string TimeText(int index) {
    if (index >= TitleSaveDataList.Length) {
      return string.Empty;
    }
    return TitleSaveDataList[index].TimeText;
  }
  public bool IsUse(int index) {
    if (index >= TitleSaveDataList.Length) {
      return false;
    }
    return TitleSaveDataList[index].IsUse;
  }
  internal UserYoukai LeaderYoukai(int index) {
    // Bounds against the array given to Init rather than the slot count, so a slot can be used but
    // have a null leader.
    if (index >= UserYoukaiList.Length) {
      return null;
    }
    return UserYoukaiList[index];
  }
  /// <summary>
  /// For lists built by the list controller, this is the SAVE_TYPE key, which OnClick uses as a
  /// position.
  /// </summary>
  public int Index { get; private set; }
  public bool IsLocal { get; private set; }

  /// <summary>
  /// Copies the first SAVEDATA_COUNT entries field by field into new objects and pads the rest as
  /// unused. Example: with 2 entries, slots 0 and 1 are copied and slot 2 gets IsUse false. With 5
  /// entries, only the first 3 are kept.
  /// </summary>
  internal void Init(string gdkey, TitleSaveDataListData[] saveDataList, UserYoukai[] userYoukaiList, int index, bool isLocal) {
    this.GDKey = gdkey;
    this.Index = index;
    this.IsLocal = isLocal;
    this.UserYoukaiList = userYoukaiList;
    for (int i = 0; i < this.TitleSaveDataList.Length; ++i) {
      this.TitleSaveDataList[i] = new TitleSaveDataListData();
      if (i >= saveDataList.Length) {
        this.TitleSaveDataList[i].Init(0, 0, string.Empty, 0, 0, string.Empty, string.Empty, false);
      } else {
        this.TitleSaveDataList[i].Init(
         saveDataList[i].ID,
         saveDataList[i].SaveNo,
         saveDataList[i].Name,
         saveDataList[i].LeaderYoukaiID,
         saveDataList[i].LeaderYoukaiLevel,
         saveDataList[i].DayText,
         saveDataList[i].TimeText,
         saveDataList[i].IsUse);
      }
    }
  }
}
