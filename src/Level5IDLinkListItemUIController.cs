using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level5ID連携リストアイテム
/// </summary>
public class Level5IDLinkListItemUIController : MonoBehaviour {
  /// <summary>
  /// Receives the list's Index, not a slot number.
  /// </summary>
  private OnItemSelectedEvent CallBackFunction;
  private Level5IDLinkListData ListData;
  private Level5IDLinkListItemUIView View;
  public delegate void OnItemSelectedEvent(int index);

  /// <summary>
  /// リストデータを返す
  /// </summary>
  public Level5IDLinkListData Data {
    get { return this.ListData; }
  }

  /// <summary>
  /// リストのインデックス
  /// </summary>
  public int Index {
    get { return this.ListData.Index; }
  }

  /// <summary>
  /// GDKey
  /// </summary>
  public string GDKey {
    get { return this.ListData.GDKey; }
  }

  /// <summary>
  /// ID
  /// </summary>
  /// <param name="index"></param>
  /// <returns></returns>
  public int ID(int index) {
    return this.ListData.ID(index);
  }

  /// <summary>
  /// セーブデータNo
  /// </summary>
  /// <param name="index"></param>
  /// <returns></returns>
  public int SaveNo(int index) {
    return this.ListData.SaveNo(index);
  }

  /// <summary>
  /// 名前
  /// </summary>
  /// <param name="index"></param>
  /// <returns></returns>
  public string Name(int index) {
    return this.ListData.Name(index);
  }

  /// <summary>
  /// リーダー妖怪ID
  /// </summary>
  /// <param name="index"></param>
  /// <returns></returns>
  public int LeaderYoukaiID(int index) {
    return this.ListData.LeaderYoukaiID(index);
  }

  /// <summary>
  /// リーダー妖怪レベル
  /// </summary>
  /// <param name="index"></param>
  /// <returns></returns>
  public int LeaderYoukaiLevel(int index) {
    return this.ListData.LeaderYoukaiLevel(index);
  }

  /// <summary>
  /// 日付
  /// </summary>
  /// <param name="index"></param>
  /// <returns></returns>
  public string DayText(int index) {
    return this.ListData.DayText(index);
  }

  /// <summary>
  /// 時間
  /// </summary>
  /// <param name="index"></param>
  /// <returns></returns>
  public string TimeText(int index) {
    return this.ListData.TimeText(index);
  }

  /// <summary>
  /// 使用中か
  /// </summary>
  /// <param name="index"></param>
  /// <returns></returns>
  public bool IsUse(int index) {
    return this.ListData.IsUse(index);
  }

  internal UserYoukai LeaderYoukai(int index) {
    return this.ListData.LeaderYoukai(index);
  }

  /// <summary>
  /// Viewを返す
  /// </summary>
  public Level5IDLinkListItemUIView ThisView {
    get { return this.View; }
  }

  /// <summary>
  /// 初期化
  /// </summary>
  /// <param name="callbackFunction">アイテム選択時のコールバック</param>
  public IEnumerator Init(Level5IDLinkListData listData, OnItemSelectedEvent callbackFunction) {
    this.ListData = listData;
    this.CallBackFunction = callbackFunction;

    // The card views need the small artist-card atlas loaded, so the view is filled in only after
    // initialisation finishes.
    Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ArtistCardS);
    while (true) {
      if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS)) {
        break;
      }
      yield return 0;
    }

    // The view is looked up once and cached, so repeat Init calls reuse it.
    if (this.View == null) {
      this.View = this.gameObject.GetComponent<Level5IDLinkListItemUIView>();
    }
    this.View.Init(this);
    yield break;
  }

  /// <summary>
  /// アイテム選択時処理
  /// </summary>
  public void OnClick() {
    // No-op before Init assigns a callback.
    if (this.CallBackFunction != null) {
      this.CallBackFunction(this.Index);
    }
  }
}
