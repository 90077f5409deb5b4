/*
 * Builds a model viewer from master data and lets the user inspect characters, their instruments
 * and stages. At start it groups every Youkai record by name into ViewerCharaData entries, fills
 * the character, instrument and stage dropdowns, and loads the first character and stage. Dropdown
 * callbacks lead to ChangeChara, ChangeInstrument and ChangeStage. These start coroutines that
 * request objects from creation controllers and wait until the load callbacks clear IsCreateModel
 * or IsCreateStage. Update either runs an appeal performance on the appeal camera until the
 * controller reports it finished, or turns drags into rotation of this object and two-finger
 * pinches into camera z movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using System;
using MasterData;
using System.IO;
using UnityEngine.EventSystems;

/// <summary>
/// モデルビューワーユースシーン
/// </summary>
class ModelViewerApk : UseSceneBase
{
    /// <summary>キャラ</summary>
    private GameObject Chara;
    /// <summary>楽器</summary>
    private GameObject Instrument;
    /// <summary>キャラアニメーション</summary>
    private static Animator AnimChara = null;
    /// <summary>楽器アニメーション</summary>
    private static Animator AnimInstrument = null;
    /// <summary>ステージ</summary>
    private GameObject Stage;

    /// <summary>キャラ表示番号</summary>
    private int Number = 0;
    /// <summary>楽器表示番号</summary>
    private int InstNumber = 0;
    /// <summary>ステージ表示番号</summary>
    private int StageNumber = 0;

    /// <summary>メインカメラ</summary>
    [SerializeField]
    private Camera ViewCamera;
    /// <summary>メインキャンパス</summary>
    [SerializeField]
    private Canvas ViewCanvas;
    /// <summary>演出キャメラ</summary>
    [SerializeField]
    private Camera AppealCamera;

    // カメラ操作用に記録するマウスの情報
    private Vector3 BaseMousePos, BaseCameraPos;
    private float BasePinchZoomDistanceX, BasePinchZoomDistanceY;
    /// <summary>
    /// Pinch distance and camera position captured when a pinch starts; each zoom frame is measured
    /// against this baseline, not against the previous frame.
    /// </summary>
    private float BasePinchDistance;
    private bool IsMouseDown;
    /// <summary>
    /// While true, the next two-finger move records a new baseline; it is set back to true when
    /// either finger lifts.
    /// </summary>
    private bool IsPinchStart = true;

    /// <summary>カメラのX軸 回転最小値</summary>
    [SerializeField]
    private float MinCameraAngleX = 350;
    /// <summary>カメラのX軸 回転最大値</summary>
    [SerializeField]
    private float MaxCameraAngleX = 20;
    /// <summary>カメラのX軸 画面スワイプ移動速度</summary>
    [SerializeField]
    private float SwipeTurnSpeed = 25;
    /// <summary>カメラのX軸 ピンチズーム移動速度</summary>
    [SerializeField]
    private float PinchZoomSpeed = 0.3f;

    private static TextAsset Text;
    [SerializeField]
    private GameObject CameraFixObject;
    [SerializeField]
    private AppealWazaController AppealController;
    /// <summary>
    /// While true, Update only advances the appeal performance and ignores all camera input;
    /// OnStartAppeal sets it and Update clears it when the performance ends.
    /// </summary>
    private bool IsUpdateAppeal = false;

    private string[] ApkInst_path_text;
    private string[] ApkCon_path_text;

    //ui表示非表示
    [SerializeField]
    private GameObject[] Mode;
    /// <summary>
    /// Index into Mode of the panel currently shown; ChangeCanvas sets it and HideUI toggles that
    /// panel.
    /// </summary>
    private int Hide = 0;
    [SerializeField]
    private Text HideText;

    [SerializeField]
    private Dropdown CharaListDropdown;
    [SerializeField]
    private Dropdown InstrumentListDropdown;
    [SerializeField]
    private Dropdown StageDropdown;
    /// <summary>
    /// True from a model request until its load callback runs; instrument changes are ignored while
    /// it is set, but character changes are not.
    /// </summary>
    private bool IsCreateModel;
    /// <summary>
    /// True from a stage request until its callback stores the stage; ChangeStage ignores requests
    /// while it is set.
    /// </summary>
    private bool IsCreateStage;
    /// <summary>
    /// Flipped by OnAssetBundleLoad, which also updates the button label to match.
    /// </summary>
    private bool IsAssetBundleLoad;
    [SerializeField]
    private Text AssetBundleLoadButtonText;

    /// <summary>
    /// Parallel to LiveStageIDList, so dropdown index i shows StageNameList[i] and loads stage ID
    /// LiveStageIDList[i]; for example, index 2 loads stage ID 8. Both arrays have 11 entries.
    /// </summary>
    private readonly string[] StageNameList =
    {
        "ライブステージ",
        "ゲラゲランド野外ステージ",
        "ニュー妖魔シティ",
        "TVスタジオ",
        "妖怪紅白",
        "ひょうたん池",
        "さくら住宅街",
        "アオバハラ：アニメ堂前",
        "さくら中央シティ：ドルフィンカフェ",
        "ノースピスタ地区サーカス前",
        "ウォルナービレッジ",
    };

    private readonly int[] LiveStageIDList =
    {
        2,
        3,
        8,
        4,
        1,
        7,
        10,
        5,
        6,
        9,
        11,
    };

    /// <summary>ビューワーキャラに関するデータ別途
    /// </summary>
    private List<ViewerCharaData> CharaDataList = new List<ViewerCharaData>() { };

    //カメラ位置
    private Vector3[] CameraPositionFixList =
    {
        new Vector3 (0f, 0.5f, -2f),
        new Vector3 (0f, 0.7f, -2f),
        new Vector3 (0f, 0.8f, -2.5f),
        new Vector3 (0f, 1.1f, -3f),
    };

    /// <summary>
    /// 再開
    /// </summary>
    /// <returns></returns>
    public override IEnumerator RestartScene()
    {
        // Recreates the appeal voice source with the default cue (youkaiID 0) before the scene
        // reports ready.
        Debug.Log("TestResult.RestartScene!");

        // アピールボイス音
        CreateAppealVoeceSource();

        IsReadyScene = true;
        yield break;
    }
    /// <summary>
    /// スタート
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator OnStart()
    {
        // Only marks the scene ready; the viewer is set up in Init, which Awake starts.
        Debug.Log("TestResult.OnStart!");

        IsReadyScene = true;
        yield break;
    }

    /// <summary>
    /// 生成時処理
    /// </summary>
    private void Awake()
    {
        // Init contains no waiting yield, so it runs to completion inside this StartCoroutine
        // call.
        StartCoroutine(Init());
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns></returns>
    private IEnumerator Init()
    {
        // LoadList must come first, because every later step indexes CharaDataList[Number]; with
        // no Youkai records, CharaDataList[0] would throw.
        LoadList();

        SetCharaPullDown();
        SetInstrumentPullDown();
        SetStagePullDown();

        ChangeCameraFixPos();
        ChangeChara(0);
        ChangeStage(0);
        AppealController.CreateStageWazaBg();
        yield break;
    }

    /// <summary>
    /// Listデータの取得
    /// </summary>
    private void LoadList()
    {
        // Records that share a Name merge into one entry. The first record of a name sets
        // attribute, instrument type and size, and each record appends its ID and instrument model
        // path at the same index. IDList[k] and InstrumentNameList[k] therefore describe the same
        // variant.
        List<Youkai> YoukaiList = new List<Youkai>(Database<Youkai>.GetAllList().Values);
        IDictionary<string, ViewerCharaData> charaListDictionary = new Dictionary<string, ViewerCharaData>();

        // 妖怪リストを走査して ViewChara にデータを登録する
        for (int i = 0; i < YoukaiList.Count; i++)
        {
            YoukaiModel YModel = Database<YoukaiModel>.Get(YoukaiList[i].YoukaiModelId());
            InstrumentModel iModel = Database<InstrumentModel>.Get(YoukaiList[i].InstrumentModelId());
            string name = YoukaiList[i].Name();
            if (!charaListDictionary.ContainsKey(name))
            {
                ViewerCharaData data = new ViewerCharaData();
                data.IDList = new List<int>();
                data.InstrumentNameList = new List<string>();
                data.CharaName = name;
                // The master attribute value is shifted down by one, so master value 1 becomes
                // enum value 0.
                data.Attribute = (MusicGameDefine.Attribute)(YoukaiList[i].YoukaiAttribute() - 1);
                data.InstrumentType = iModel.Category();
                // Size is shifted to a 0-based index into CameraPositionFixList, so size 1 selects
                // entry 0.
                data.CharaSize = (int)YModel.Size() - 1;
                charaListDictionary.Add(name, data);
            }
            charaListDictionary[name].IDList.Add(YoukaiList[i].Id());
            charaListDictionary[name].InstrumentNameList.Add(iModel.Model());
        }

        // The character dropdown order follows the dictionary's enumeration order.
        foreach (ViewerCharaData value in charaListDictionary.Values)
        {
            CharaDataList.Add(value);
        }
    }
    
    /// <summary>
    /// カスタム操作
    /// </summary>
    void Update()
    {
        if (IsUpdateAppeal)
        {
            // 演出起動
            if (AppealController.UpdateAppealWaza(0))
            {
                ViewCamera.gameObject.SetActive(true);
                ViewCanvas.gameObject.SetActive(true);
                AppealCamera.gameObject.SetActive(false);

                IsUpdateAppeal = false;
                AppealController.ReadData(0, CharaDataList[Number].IDList[InstNumber], 0, true);
            }
            // Returning here keeps camera input from acting during the performance.
            return;
        }

        // Input is ignored while the pointer or any touch is over UI, so dropdowns and buttons do
        // not also rotate the view.
        if (!IsPointerOverGameObject())
        {
            // マウス左クリック
            if (Input.touchCount == 1 && !IsMouseDown || Input.GetMouseButtonDown(0))
            {
                // 画面をタップした瞬間の情報を記録
                BaseMousePos = Input.mousePosition;
                // Because && binds tighter than ||, a single touch starts a drag only when none is
                // active, while a mouse press always restarts it at the current position.
                IsMouseDown = true;
            }

            // マウス 2点入力（ピンチ）
            else if (Input.touchCount == 2)
            {
                // 終了直後
                if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[1].phase == TouchPhase.Ended)
                {
                    // Lifting either finger re-arms baseline capture for the next pinch.
                    IsPinchStart = true;
                }

                // 移動中
                else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved)
                {
                    // ピンチ開始直後
                    if (IsPinchStart)
                    {
                        // ピンチ開始フラグ
                        IsPinchStart = false;
                        // ピンチ距離の記録
                        BasePinchDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                        // カメラ位置の記録
                        BaseCameraPos = ViewCamera.transform.localPosition;
                    }
                    // ピンチ中の処理
                    float pinchDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    // ズーム量を計算
                    float zu = (BasePinchDistance - pinchDistance) * PinchZoomSpeed * 0.05f;
                    // Example with the default PinchZoomSpeed 0.3: fingers spreading from 200 px
                    // to 300 px give zu = -100 * 0.3 * 0.05 = -1.5, so z becomes the baseline z
                    // plus 1.5.
                    float ZoomDistance = (BaseCameraPos.z - zu);
                    ViewCamera.transform.localPosition = new Vector3(ViewCamera.transform.localPosition.x, ViewCamera.transform.localPosition.y, ZoomDistance);
                }
                //タップ検出誤作動を防ぐ
                IsMouseDown = false;
            }

            // マウスの左クリック解除
            if (Input.GetMouseButtonUp(0))
            {
                // Releasing the mouse ends the drag and clears the accumulated drag deltas.
                IsMouseDown = false;
                BasePinchZoomDistanceX = 0;
                BasePinchZoomDistanceY = 0;
            }

            // ドラッグ中の処理
            if (IsMouseDown)
            {
                // BaseMousePos is reset to the new position at the end of each frame, so dist is
                // the movement since the last frame. With the default SwipeTurnSpeed 25, moving 40
                // px right adds 40 * 25 * 0.01 = 10 degrees of yaw.
                var newPos = Input.mousePosition;
                var dist = newPos - BaseMousePos;
                var newCameraAngleX = transform.eulerAngles.x - dist.y * SwipeTurnSpeed * 0.01f;
                var newCameraAngleY = transform.eulerAngles.y + dist.x * SwipeTurnSpeed * 0.01f;

                BasePinchZoomDistanceX += dist.x;
                BasePinchZoomDistanceY += dist.y;

                // 上下の回転は範囲内のときのみ適用する
                if ((newCameraAngleX >= -10f &&
                    newCameraAngleX <= MaxCameraAngleX) ||
                    (newCameraAngleX >= MinCameraAngleX &&
                    newCameraAngleX <= 370f))
                {
                    // eulerAngles.x reads back in 0 to 360, so pitch is accepted in two bands: -10
                    // to MaxCameraAngleX and MinCameraAngleX to 370. With the defaults 350 and 20,
                    // pitch stays between 350 and 20 through 0. For example, 5 dragged up 40 px
                    // gives -5, which is accepted and stored as 355. 15 dragged down 40 px gives
                    // 25, which is rejected, so only yaw changes.
                    transform.eulerAngles = new Vector3(
                    newCameraAngleX, newCameraAngleY, 0f);
                }
                // 範囲外のときは左右の回転のみ
                else
                {
                    transform.eulerAngles = new Vector3(
                    transform.eulerAngles.x, newCameraAngleY, 0f);
                }

                // 記録
                BaseMousePos = newPos;
            }
        }
    }
    
    /// <summary>
    /// キャラ切替
    /// </summary>
    /// <param name="num"></param>
    public void ChangeChara(int num)
    {
        // InstNumber returns to 0 because the new character may have fewer variants than the index
        // in use.
        Number = num;
        InstNumber = 0;
        Destroy(Chara);
        Destroy(Instrument);


        // The flag is set before the instrument dropdown is rebuilt and before the coroutine
        // starts. Any instrument change that arrives before the new model is delivered is
        // therefore ignored.
        IsCreateModel = true;
        SetInstrumentPullDown();
        ChangeCameraFixPos();
        StartCoroutine(CreateModel());
    }

    /// <summary>
    /// 楽器切替
    /// </summary>
    /// <param name="num"></param>
    public void ChangeInstrument(int num)
    {
        // InstNumber is stored even when a load is in progress and the request itself is ignored.
        InstNumber = num;
        if (!IsCreateModel)
        {
            Destroy(Chara);
            // Clearing AnimInstrument stops ChangeAnim from driving the instrument being destroyed
            // until the new one arrives.
            AnimInstrument = null;

            IsCreateModel = true;
            Destroy(Instrument);
            StartCoroutine(CreateModel());
        }
    }

    /// <summary>
    /// ステージ切替
    /// </summary>
    public void ChangeStage(int num)
    {
        if (!IsCreateStage)
        {
            // DestroyImmediate removes the old stage at once, before the new one is requested.
            DestroyImmediate(Stage);

            StageNumber = num;
            IsCreateStage = true;
            StartCoroutine(CoStageCreate());
        }
    }
    private IEnumerator CoStageCreate()
    {
        // The callback stores the delivered stage and clears the flag; the loop below polls every
        // frame until that happens.
        StageCreateController.SetReq(LiveStageIDList[StageNumber], null, delegate (GameObject asset) {
            Stage = asset;
            IsCreateStage = false;
        });
        while (IsCreateStage)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// アニメ切替
    /// </summary>
    /// <param name="trigger"></param>
    public void ChangeAnim(string trigger)
    {
        // "Reset" first clears the Play bool on both animators; any trigger, including "Reset", is
        // then fired on whichever animators exist, since a model may have no instrument animator.
        if (trigger == "Reset")
        {
            if (AnimChara != null)
            {
                AnimChara.SetBool("Play", false);
            }
            if (AnimInstrument != null)
            {
                AnimInstrument.SetBool("Play", false);
            }
        }
        if (AnimChara != null)
        {
            AnimChara.SetTrigger(trigger);
        }
        if (AnimInstrument != null)
        {
            AnimInstrument.SetTrigger(trigger);
        }
    }

    /// <summary>
    /// キャンパス切替
    /// </summary>
    public void ChangeCanvas(int number)
    {
        // Value 0 hides Mode[1]; any other value hides Mode[0]. The chosen panel is then shown and
        // remembered for HideUI.
        if(number == 0)
        {
            Mode[1].gameObject.SetActive(false);
        }
        else
        {
            Mode[0].gameObject.SetActive(false);
        }
        Mode[number].gameObject.SetActive(true);
        Hide = number;
    }

    /// <summary>
    /// モデル作成
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateModel()
    {
        //キャラ読み込み
        CharacterCreateController.SetReqFromResourcesLoad(
            CharaDataList[Number].IDList[InstNumber],
            null,
            delegate (GameObject model, GameObject instrument, Animator animator) {
                // Whatever Chara and Instrument hold when the model arrives is destroyed before
                // the new objects replace it.
                Destroy(Chara);
                Destroy(Instrument);
                Chara = model;
                // The character is placed at z 1.5 and turned 180 degrees on y.
                Chara.transform.localPosition = new Vector3(0, 0, 1.5f);
                Chara.transform.localEulerAngles = new Vector3(0, 180, 0);
                AnimChara = Chara.GetComponent<Animator>();

                Instrument = instrument;
                AnimInstrument = animator;

                // テンプレの初期座標がそれぞれ違うので、合わせる
                if (animator != null)
                {
                    Instrument.transform.localScale = Chara.transform.localScale;
                    Instrument.transform.localPosition = new Vector3(0, 0, 1.5f);
                    Instrument.transform.localEulerAngles = new Vector3(0, 180, 0);
                }

                // Clearing the flag releases the wait loop below and allows instrument changes
                // again.
                IsCreateModel = false;
            }, true
        );

        // アピールボイス音
        CreateAppealVoeceSource(CharaDataList[Number].IDList[InstNumber]);

        // At least one frame passes before polling, even if the callback has already run.
        yield return null;
        while (IsCreateModel)
        {
            yield return 0;
        }

        // キャラを初期化
        AnimChara.SetTrigger("Reset");
        // After loading, both animators are reset; the appeal viewer is then ended and data for
        // the chosen variant is read again.
        if (AnimInstrument != null)
        {
            AnimInstrument.SetTrigger("Reset");
        }

        AppealController.EndAppealViewer(0);
        AppealController.ReadData(0, CharaDataList[Number].IDList[InstNumber], 0, true);
    }

    /// <summary>
    /// ホームに戻る
    /// </summary>
    public void ExitHome()
    {
        // The models and stage are destroyed before the scene change is requested.
        Destroy(Chara);
        Destroy(Instrument);
        Destroy(Stage);
        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Home);
    }

    public void HideUI()
    {
        // The label text doubles as the state: "UI非表示" means the panel is currently shown.
        // Pressing the button hides Mode[Hide] and swaps the label, so changing this text in the
        // scene changes the behaviour.
        if (HideText.text == "UI非表示")
        {
            HideText.text = "UI表示";
            Mode[Hide].gameObject.SetActive(false);
        }
        else
        {
            HideText.text = "UI非表示";
            Mode[Hide].gameObject.SetActive(true);
        }
    }

    /// <summary>キャラ切り替え用のプルダウンを生成する</summary>
    private void SetCharaPullDown()
    {
        // One option per CharaDataList entry in list order, so a dropdown index passed to
        // OnCharaChanged is an index into CharaDataList.
        CharaListDropdown.options.Clear();

        for (int i = 0; i < CharaDataList.Count; ++i)
        {
            Dropdown.OptionData optionData = new Dropdown.OptionData();
            optionData.text = CharaDataList[i].CharaName;
            CharaListDropdown.options.Add(optionData);
        }

        CharaListDropdown.RefreshShownValue();
    }

    /// <summary>楽器切り替え用のプルダウンを生成する</summary>
    private void SetInstrumentPullDown()
    {
        InstrumentListDropdown.options.Clear();
        // One option per variant of the current character, labelled with the instrument model
        // path's file name without directory or extension; for example, "a/b/c.prefab" shows as
        // "c".
        for (int i = 0; i < CharaDataList[Number].IDList.Count; ++i)
        {
            Dropdown.OptionData optionData = new Dropdown.OptionData();
            optionData.text = Path.GetFileNameWithoutExtension(CharaDataList[Number].InstrumentNameList[i]);
            InstrumentListDropdown.options.Add(optionData);
        }

        // Setting value can raise the dropdown's change event; because ChangeChara sets
        // IsCreateModel first, OnInstChanged would ignore it.
        InstrumentListDropdown.value = 0;
        InstrumentListDropdown.RefreshShownValue();
    }

    private void SetStagePullDown()
    {
        // Option order matches LiveStageIDList, which CoStageCreate indexes by the chosen
        // position.
        StageDropdown.options.Clear();
        for (int i = 0; i < StageNameList.Length; ++i)
        {
            Dropdown.OptionData optionData = new Dropdown.OptionData();
            optionData.text = StageNameList[i];
            StageDropdown.options.Add(optionData);
        }
        StageDropdown.RefreshShownValue();
    }

    /// <summary>
    /// キャラ切替プルダウン選択時
    /// </summary>
    /// <param name="result"></param>
    public void OnCharaChanged(int result)
    {
        ChangeChara(result);
    }

    /// <summary>
    /// 楽器切替プルダウン選択時
    /// </summary>
    /// <param name="result"></param>
    public void OnInstChanged(int result)
    {
        // Checks the same flag as ChangeInstrument, so a selection made during a load does
        // nothing.
        if (!IsCreateModel)
        {
            ChangeInstrument(result);
        }
    }

    /// <summary>
    /// ステージ切替プルダウン選択時
    /// </summary>
    /// <param name="result"></param>
    public void OnStageChanged(int result)
    {
        ChangeStage(result);
    }

    /// <summary>
    /// 「アセットバンドル挙動確認」ボタン押下時
    /// </summary>
    public void OnAssetBundleLoad()
    {
        IsAssetBundleLoad = !IsAssetBundleLoad;
        if (IsAssetBundleLoad)
        {
            AssetBundleLoadButtonText.text = "AssetBundle\nLoad ON";
        }
        else
        {
            AssetBundleLoadButtonText.text = "AssetBundle\nLoad OFF";
        }
    }

    /// <summary>
    /// 演出開始処理
    /// </summary>
    public void OnStartAppeal()
    {
        // The performance starts only when an instrument object exists. It swaps to the appeal
        // camera, puts the controller in its Init state and hands Update over to the appeal
        // branch.
        if (Instrument != null)
        {
            ViewCamera.gameObject.SetActive(false);
            ViewCanvas.gameObject.SetActive(false);
            AppealCamera.gameObject.SetActive(true);

            AppealController.SetState(AppealWazaController.AppealCameraState.Init);

            IsUpdateAppeal = true;
        }
    }


    /// <summary>
    /// 子孫オブジェクトから名前で検索する
    /// </summary>
    /// <param name="self"></param>
    /// <param name="name"></param>
    /// <param name="includeInactive"></param>
    /// <returns></returns>
    private static GameObject FindDeep(GameObject self, string name, bool includeInactive = false)
    {
        // GetComponentsInChildren includes self, so self and all descendants are searched and the
        // first name match in that order is returned. Inactive objects are skipped unless
        // includeInactive is set, and null is returned when nothing matches.
        Transform[] transform = self.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in transform)
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// ポインタがUI上にあるかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsPointerOverGameObject()
    {
        // Without an EventSystem the result is false. Otherwise the mouse pointer is checked
        // first, then each current touch by its fingerId; any hit returns true.
        EventSystem currentEvSys = EventSystem.current;
        if (currentEvSys != null)
        {
            if (currentEvSys.IsPointerOverGameObject())
            {
                return true;
            }

            for (int i = 0, max = Input.touches.Length; i < max; i++)
            {
                if (currentEvSys.IsPointerOverGameObject(Input.touches[i].fingerId))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 演出ボイス生成
    /// </summary>
    private void CreateAppealVoeceSource(int youkaiID = 0)
    {
        List<string> cueNameList = new List<string>();

        // An ID of 0 or less uses a fixed default cue; otherwise the Youkai record leads to its
        // YoukaiAppeal record, which gives the voice file name.
        if( youkaiID <= 0)
        {
            cueNameList.Add("external_InGame_Voice_MEM_y159000");
        }
        else
        {
            Youkai ykData = Database<Youkai>.Get(youkaiID);
            YoukaiAppeal ykApData = Database<YoukaiAppeal>.Get(ykData.YoukaiAppealId());
            cueNameList.Add(ykApData.AppealVoiceFileName());
        }
        CreateSoundSource(5, cueNameList.ToArray(), true);
    }

    /// <summary>
    /// 攻撃カメラの位置補正
    /// </summary>
    private void ChangeCameraFixPos()
    {
        // CharaSize is 0-based, so master sizes 1 to 4 select the four positions; any other size
        // throws an IndexOutOfRangeException.
        CameraFixObject.transform.localPosition = CameraPositionFixList[CharaDataList[Number].CharaSize];
    }
}

/// <summary>
/// ビューワーキャラ 一人分のデータ
/// </summary>
public class ViewerCharaData
{
    public string CharaName { get; set; }
    /// <summary>
    /// IDList and InstrumentNameList are parallel: index k of each describes the same variant, and
    /// InstNumber indexes both.
    /// </summary>
    public List<int> IDList = new List<int>() { };
    // 攻撃モーション
    public AttackModeDefine.MusicImpactType MusicImpact;
    public float MusicImpactAddPosY;
    public float MusicImpactAddPosZ;
    public string PathName { get; set; }
    public List<string> RarityList { get; set; }

    public List<string> InstrumentNameList = new List<string>() { };

    /// <summary>
    /// Set by LoadList as the master size minus one and used as an index into the viewer's camera
    /// position list.
    /// </summary>
    public int CharaSize { get; set; }
    /// <summary>攻撃モーション時の大きさ補正</summary>
    public float AttackScale { get; set; }
    /// <summary>属性</summary>
    public MusicGameDefine.Attribute Attribute { get; set; }

    /// <summary>楽器種類</summary>
    public int InstrumentType { get; set; }

    public ViewerCharaData() { }
}
