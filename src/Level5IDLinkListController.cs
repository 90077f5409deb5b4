/*
 * Builds a list with one item per save source, the local account list and the one read from the
 * cloud download, and reports which item the user picks. Init stores the selection callback and
 * starts LoadList. LoadList destroys earlier items, waits for login and collects the account lists
 * into a table keyed by SAVE_TYPE. It then turns each list into a Level5IDLinkListData and
 * instantiates an item for it. Each item calls OnClick with its Index, which finds the matching
 * object in SnapItems and passes that item's data to the callback. SnapItems is shared by all
 * three steps, and its order is the creation order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level5IDリスト
/// </summary>
public class Level5IDLinkListController : MonoBehaviour {
  /// <summary>
  /// Set by Init before LoadList starts, and invoked by OnClick with the chosen item's data.
  /// </summary>
  private OnItemSelectedEvent CallBackFunction;
  private readonly string PrefabPath = "Prefabs/CommonUI/";// コンポーネントのプレハブのパス
  private readonly string PrefabName = "Level5IDLinkListItem";// コンポーネントのプレハブ名
  /// <summary>
  /// Items in creation order. OnClick uses a data Index as a position here, so the order must match
  /// the loop order in LoadList.
  /// </summary>
  private List<GameObject> SnapItems = new List<GameObject>();
  public delegate void OnItemSelectedEvent(Level5IDLinkListData listData);

  [SerializeField]
  private Level5IDLinkController LinkController;
  [SerializeField]
  private RectTransform ScrollContent;
  [SerializeField]
  private UnityEngine.UI.ScrollRect ListScrollRect;
  [SerializeField]
  private GameObject ListScrollbar;

  /// <summary>
  /// 初期化
  /// </summary>
  /// <param name="callBack"></param>
  internal void Init(OnItemSelectedEvent callBack) {
    // The callback is stored before loading starts, so it is already set by the time any created
    // item can report a click.
    this.CallBackFunction = callBack;
    StartCoroutine(this.LoadList());
  }

  /// <summary>
  /// Loads the item prefab from Resources on each call and parents it under the scroll content. It
  /// resets scale to 1 and local z to 0 so the item sits flat at the UI's scale whatever its
  /// authored transform was.
  /// </summary>
  private GameObject CreateItem(Level5IDLinkListData listData, GameObject parentPage) {
    var item = Instantiate(Resources.Load(this.PrefabPath + this.PrefabName)) as GameObject;
    item.transform.SetParent(parentPage.transform);
    item.transform.localScale = Vector3.one;
    Vector3 pos = item.transform.localPosition;
    pos.z = 0;
    item.transform.localPosition = pos;
    // The item's Init coroutine runs on this controller, so Unity stops it if this object is
    // destroyed. The item is added to SnapItems before that Init finishes.
    base.StartCoroutine(item.GetComponent<Level5IDLinkListItemUIController>().Init(listData, new Level5IDLinkListItemUIController.OnItemSelectedEvent(this.OnClick)));
    this.SnapItems.Add(item);
    return item;
  }

  /// <summary>
  /// リストの読み込み
  /// </summary>
  private IEnumerator LoadList() {
    // 登録されているスナップショットの削除
    foreach (GameObject go in this.SnapItems) {
      // Clearing first means a second Init rebuilds the list instead of appending to it.
      Object.Destroy(go);
    }
    this.SnapItems.Clear();

    // Everything below runs only after the StartLogin coroutine has finished.
    yield return base.StartCoroutine(Singleton<GameManager>.Instance.StartLogin());

    bool isLoop = true;
    // Keys are SAVE_TYPE values cast to int, one entry each for LOCAL and CLOUD.
    Dictionary<int, List<AccountUser>> accountUserTable = new Dictionary<int, List<AccountUser>>();

    // セーブデータ
    accountUserTable.Add((int)GameDataManager.SAVE_TYPE.LOCAL, Singleton<AccountDataManager>.Instance.GetAccountUserList());

    // クラウドデータ
    {
      string udkey = Singleton<GameManager>.Instance.GetUdkey();
      // The lambda adds the CLOUD entry whatever isSuccess is, storing whatever
      // GetAccountUserListFromJson returns for the JSON, and then clears isLoop.
      yield return base.StartCoroutine(Singleton<GameDataManager>.Instance.DownloadMELMEZOCloud(udkey, (string json, bool isSuccess) => {
        var userData = Singleton<GameDataManager>.Instance.GetAccountUserListFromJson(json);
        accountUserTable.Add((int)GameDataManager.SAVE_TYPE.CLOUD, userData);
        isLoop = false;
      }));
    }

    // Waits until the cloud callback has run, in case DownloadMELMEZOCloud returns before calling it.
    while (isLoop) { yield return 0; }

    // Looks up keys 0 through Count-1, so it relies on LOCAL and CLOUD cast to int being exactly
    // those keys. Item i is therefore created for key i, and that is also its Index and its
    // SnapItems position.
    for (int i = 0; i < accountUserTable.Count; ++i) {
      List<TitleSaveDataListData> titleList = new List<TitleSaveDataListData>();
      List<UserYoukai> userYoukaiList = new List<UserYoukai>();

      var accountUsers = accountUserTable[i];

      // A null list leaves both arrays empty. Level5IDLinkListData.Init then fills every slot as
      // unused.
      if (accountUsers != null) {
        for (int j = 0; j < accountUsers.Count; ++j) {
          var val = new TitleSaveDataListData();
          if (j < accountUsers.Count) {
            // last_played_at is Unix time. It is shown in local time as "yyyy/MM/dd" for the day
            // and "HH:mm" for the time.
            var time = Utility.UnixTimeToDateTime(accountUsers[j].last_played_at);
            int youkaiId = 0;
            int youkaiLevel = 0;
            if (accountUsers[j].user_youkai != null) {
              youkaiId = accountUsers[j].user_youkai.youkai_id;
              youkaiLevel = accountUsers[j].user_youkai.level;
            }
            // The slot ID is the position j in the account list, not save_no.
            val.Init(j,
                     accountUsers[j].save_no,
                     accountUsers[j].nickname,
                     youkaiId,
                     youkaiLevel,
                     time.ToLocalTime().ToString("yyyy/MM/dd"),
                     time.ToLocalTime().ToString("HH:mm"),
                     true);
          } else {
            // 未使用データ
            val.Init(j, 0, string.Empty, 0, 0, string.Empty, string.Empty, false);
          }

          titleList.Add(val);
          // Added even when null, so userYoukaiList stays parallel to titleList by position.
          userYoukaiList.Add(accountUsers[j].user_youkai);
        }
      }

      Level5IDLinkListData listData = new Level5IDLinkListData();
      bool isLocal = false;
      if (i == (int)GameDataManager.SAVE_TYPE.LOCAL) {
        isLocal = true;
      }
      // Both items get the same GD key. Only the LOCAL key is marked local.
      listData.Init(Singleton<GameManager>.Instance.GetGdkey(), titleList.ToArray(), userYoukaiList.ToArray(), i, isLocal);
      this.CreateItem(listData, this.ScrollContent.gameObject);
    }
    yield break;
  }

  /// <summary>
  /// 一覧を選択した時
  /// </summary>
  /// <param name="index"></param>
  private void OnClick(int index) {
    // Index is the loop key from LoadList, which equals the item's position in SnapItems.
    if (index < this.SnapItems.Count) {
      var item = this.SnapItems[index].GetComponent<Level5IDLinkListItemUIController>();
      this.CallBackFunction(item.Data);
    }
  }

  /// <summary>
  /// IDを選択した時
  /// </summary>
  public void OnID() {
    DialogController dialog = null;
    // Shows a fixed notice. Its button only closes the dialog; dialog is captured by the lambda
    // and is assigned before the button can be pressed.
    dialog = DialogController.StartDialog("ID連携機能が実装されるのは\n１２月以降予定です", () => {
      dialog.CloseDialog();
    }, true);
  }
}
