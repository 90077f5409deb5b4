using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニューのリスト中のボタン
/// View/Model型想定
/// 各Listボタン（MenuPadItemUIControllerでManage）から見た時の、
/// View＝Unityの部品、Model＝中のデータ情報部分と捉えれば良い
/// </summary>
public class MenuPadItemUIController : MonoBehaviour {

    public delegate void OnItemSelectedEvent(MenuCategory category);

    /// <summary>
    /// 上位になるリスト情報
    /// </summary>
    MenuPadListController MenuListController;

    /// <summary>
    /// 上位リストコントローラー
    /// </summary>
    public MenuPadListController ListController {
        get { return MenuListController; }
    }
    /// <summary>
    /// ボタンに押された時に動く処理（上位から受け取ってくる）
    /// </summary>
    OnItemSelectedEvent CallBackFunction;

    /// <summary>
    /// リスト中に表示するデータ
    /// </summary>
    MenuListData ListData;

    /// <summary>
    /// このオブジェクトのデータ
    /// </summary>
    public MenuListData Data {
        get { return ListData; }
    }
    /// <summary>
    /// カテゴリー（メニューの種類：音楽室とかアーティスト図鑑とか）
    /// </summary>
    public MenuCategory Category {
        // These accessors throw if they are read before Init has set ListData.
        get { return ListData.Category; }
    }
    /// <summary>
    /// リストの順番
    /// </summary>
    public int Priority {
        get { return ListData.Priority; }
    }
    /// <summary>
    /// ボタン画像ファイル名
    /// </summary>
    public string SpriteName {
        get { return ListData.SpriteName; }
    }

    MenuPadItemUIView ItemView;
    /// <summary>
    /// Model型想定で作っているので、このボタンのViewを参照する時はこの変数から
    /// </summary>
    public MenuPadItemUIView ThisView {
        get { return ItemView; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="data"></param>
    public void Init(MenuPadListController controller, MenuListData data, OnItemSelectedEvent callbackFunction) {
        MenuListController = controller;

        ListData = data;

        CallBackFunction = callbackFunction;
        // The view component is looked up once and reused when the item is initialised again.
        if (ItemView == null) {
            ItemView = this.gameObject.GetComponent<MenuPadItemUIView>();
        }
        ItemView.Init(this);
    }

    /// <summary>
    /// Buttonが押された際の処理
    /// </summary>
    public void OnClick() {
        // コレクション防止
        bool isMultiTouch = Input.touchCount > 1;
        // Ignored while more than one finger is down.
        if (isMultiTouch) {
            return;
        }
        if (CallBackFunction != null) {
            CallBackFunction(Category);
        }
    }

    /// <summary>
    /// 自分のビューが持つボタンを取得する
    /// </summary>
    /// <returns></returns>
    public Button GetButton() {
        return this.gameObject.GetComponent<Button>();
    }
}
