/*
 * Plays a timed special-move appeal for one of up to five player slots, showing a character model,
 * its instrument, camera work, UI objects and 3D effects on a stage placed 1000 units above the
 * normal scene. ReadData loads the slot's master data and resources and calls CreateModel, which
 * builds the model and instrument, the UI objects, and (through a coroutine) the 3D effects;
 * CreateStageWazaBg builds the shared backgrounds. The caller then sets the Init state with
 * SetState and calls UpdateAppealWaza every frame. That method moves the state from Init to After
 * to End, drives the camera either by an Animator or by keyframe pairs, and shows or hides objects
 * by elapsed time. When time runs out it calls EndAppeal, which keeps the objects, or
 * EndAppealViewer, which destroys them; all slots share the one camera, timer and state fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class AppealWazaController : MonoBehaviour
{
    // アピールUI用カメラ
    [SerializeField]
    private Camera AppealWazaUICamera = null;
    /// <summary>
    /// Index into the slot's AppealCameraDataList of the current start keyframe. It advances by two
    /// because entries n and n+1 form the start and end of one camera segment.
    /// </summary>
    private int CurrentCameraNumber = 0;
    /// <summary>
    /// Seconds elapsed inside the current camera segment. When the segment changes, the overshoot
    /// past its length is carried into the next segment rather than dropped.
    /// </summary>
    private float CurrentCameraTime = 0;
    /// <summary>
    /// Index into the shake coefficient list. It moves on only after a segment that actually
    /// applied a shake ends, which ShakeFlg records.
    /// </summary>
    private int CurrentShakeNumber = 0;
    private bool ShakeFlg = false;
    /// <summary>
    /// Interpolation factor for the current segment, read from a curve at the segment's normalized
    /// time and used for both the camera position and its rotation.
    /// </summary>
    private float PosCoefficient = 0;

    // アピールUI用キャンバス
    [SerializeField]
    private Canvas AppealUICanvas = null;

    /// <summary>
    /// One flag per camanim entry of the current segment, so each character-animation trigger fires
    /// once; the array is rebuilt whenever the segment changes.
    /// </summary>
    private bool[] AnimationStartFlgList = null;
    private int AnimationLength = 0;
    [SerializeField]
    private CameraLoader CameraDataLoader = null;

    // アピールオブジェクト読み込みデータ
    [SerializeField]
    private AppealObjctLoader AppealObjDataLoader = null;

    // Cameraアニメーション
    [SerializeField]
    private GameObject AppealCameraRoot = null;
    [SerializeField]
    private Camera AppealCamera = null;
    [SerializeField]
    private Animator AppealCameraAnimator = null;

    // アピールエフェクト
    [SerializeField]
    protected GameObject[] ExAppealObjcts = null;

    /// <summary>
    /// Per-slot readiness flag: UpdateAppealWaza does nothing for a slot until its 3D effects are
    /// built or it has none. Its size of five, like AppealWazaDataList, bounds the valid player
    /// indices.
    /// </summary>
    bool[] IsCreateAppealEffects = new bool[5];

    // アピールする技アニメーション名
    private string[] TrickClipNames = new string[] {
        "guitar_trickA",
        "drum_trickA",
        "keyboard_trickA",
        "saxophone_trickA",
        "djset_trickA",
        "accordion_trickA",
        "bass_trickA"
    };

    /// <summary>
    /// Resource paths join a base path, the appeal's folder name from master data and one of these
    /// suffixes with no separator added. For a folder F, the animator loads from
    /// Prefabs/Camera/Appeal/ + F + CameraAnimation.
    /// </summary>
    readonly string YoukaiApeealDataPath = "Csv/Appeal/";
    readonly string PrefabDataPath = "Prefabs/Camera/Appeal/";
    readonly string PosCoefficientName = "CameraPosCoefficient";
    readonly string ShakeCoefficientName = "ShakeCoefficient";
    readonly string CameraAnimationName = "CameraAnimation";

    // アピールする技データ
    private AppealWazaListData[] AppealWazaDataList = new AppealWazaListData[5];

    // アピールでのシーン用変数
    [SerializeField]
    private Image WazaNameImage = null;
    /// <summary>
    /// Fog setting saved when an appeal starts and restored by both end methods, because the appeal
    /// switches fog off while it runs.
    /// </summary>
    private bool IsFog = true;

    private bool IsCameraAnimation = false;

    /// <summary>
    /// Seconds since the appeal started. It drives the callback time, the end time, UI and 3D
    /// object timing and the trick animation offset, and both end methods reset it to 0.
    /// </summary>
    float CurrentAppealTime = 0;
    /// <summary>
    /// Once the state reaches After, the callback fires when CurrentAppealTime reaches
    /// AppealItemWaitTime (1.2 s), and the End state finishes the appeal at 4.2 s.
    /// </summary>
    readonly float AppealWazaTime = 4.2f;
    readonly float AppealItemWaitTime = 1.2f;

    private AppealCameraState cameraAppealState = AppealCameraState.None;

    /// <summary>
    /// IsAppealStart turns on in the Init state and gates the per-frame timer and object updates.
    /// IsInitAppealChara makes the character and camera animators start only on the first updating
    /// frame.
    /// </summary>
    private bool IsAppealStart = false;
    private bool IsInitAppealChara = false;

    /// <summary>
    /// Indexed by WazaBgType, so entry 0 is the Japan background and entry 1 the Meriken one. Each
    /// name serves as both the folder name and the prefab name.
    /// </summary>
    readonly string[] WazaBgNames = new string[]
    {
        "Appeal_japan",
        "Appeal_meriken"
    };

    // フィールドアピール背景
    [SerializeField]
    private GameObject AppealWazaCloudOld = null;

    /// <summary>
    /// Background instances shared by all slots. CreateStageWazaBg creates them once, and each
    /// slot's AppealBgNumber chooses which one is switched on.
    /// </summary>
    GameObject[] WazaBgList = new GameObject[(int)WazaBgType.Max];

    /// <summary>
    /// Vertical offset added to the model, instrument, backgrounds and 3D data, so the whole appeal
    /// stage sits 1000 units above its authored positions.
    /// </summary>
    readonly float AppealStagePosY = 1000.0f;
    readonly float StartCameraFov = 35;

    /// <summary>
    /// CallbackEvent is set together with the state in SetState and is invoked once in the After
    /// state. IsViewer selects the destroying end path, IsInit blocks the end methods until
    /// ReadData has run, and IsAttackMode chooses the voice variant.
    /// </summary>
    AddPointEvent CallbackEvent = null;
    bool IsViewer = false;
    bool IsInit = false;
    bool IsAttackMode = false;
    // 利用Enum------------------------------------------------------------------

    private enum WazaBgType
    {
        /// <summary>
        /// Only Japan and Meriken are real backgrounds. Max sizes the background arrays and loops,
        /// and None mirrors the -1 "no background" value used in AppealBgNumber.
        /// </summary>
        None = -1,
        Japan,
        Meriken,
        Max,
    }

    /// <summary>
    /// Set from outside through SetState and advanced inside UpdateAppealWaza. Disp has no case in
    /// that switch, so it reaches the default branch, which only logs a warning.
    /// </summary>
    public enum AppealCameraState
    {
        None,     // 無し
        Init,     // 初期状態
        Disp,
        After,
        End,
    }

    /// <summary>
    /// Signature of the callback passed to SetState; it runs once per appeal when the After state's
    /// wait time has passed.
    /// </summary>
    public delegate void AddPointEvent();


    //---------------------------------------------------------------------------
    #region Initializeメソッド

    void Awake()
    {
        // StartCoroutine runs Init up to its yield break at once, so both cameras are already
        // hidden when Awake returns.
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        AppealCamera.gameObject.SetActive(false);
        AppealWazaUICamera.gameObject.SetActive(false);

        yield break;
    }
    #endregion

    //---------------------------------------------------------------------------
    #region 　設定メソッド

    /// <summary>
    /// アピールする技情報を設定する
    /// </summary>
    /// <param name="number">プレイヤーインデックス</param>
    /// <param name="isAttackMode">アタック時の楽器かどうか</param>
    internal void ReadData(int number, int youkaiID, int instrument, bool isAttackMode, bool isViewer = false, bool isLoadSound = false)
    {
        // Clearing the flag first makes UpdateAppealWaza ignore this slot until the new model and
        // effects are ready.
        IsCreateAppealEffects[number] = false;

        IsAttackMode = isAttackMode;

        // The slot's data object is replaced on every call, so per-slot data from an earlier
        // appeal in this slot is not carried over; only the shared fields keep their values.
        AppealWazaDataList[number] = new AppealWazaListData();
        MasterData.Youkai masterDataYoukai = Database<MasterData.Youkai>.Get(youkaiID);
        MasterData.YoukaiModel masterYoukaiModel = Database<MasterData.YoukaiModel>.Get(masterDataYoukai.YoukaiModelId());

        MasterData.YoukaiAppeal masterDataAppeal = Database<MasterData.YoukaiAppeal>.Get(masterDataYoukai.YoukaiAppealId());
        MasterData.InstrumentModel masterInstrumentModel = Database<MasterData.InstrumentModel>.Get(masterDataYoukai.InstrumentModelId());

        // One uniform scale from master data. It is later copied to the instrument (when it has an
        // Animator) and to the camera root.
        Vector3 appealYokaiScale = new Vector3(masterYoukaiModel.AppealScale(), masterYoukaiModel.AppealScale(), masterYoukaiModel.AppealScale());

        // 技名画像名
        string nameSpritePath = masterDataAppeal.PngName();
        AppealWazaDataList[number].WazaNamepath = nameSpritePath;

        // アニメーションコントローラがあるかどうか
        RuntimeAnimatorController controller = Resources.Load<RuntimeAnimatorController>(PrefabDataPath + masterDataAppeal.AppealFolderName() + CameraAnimationName);
        // アニメーションコントローラがある場合
        if (controller != null)
        {
            // A camera animator under the appeal's folder selects the animated-camera path.
            // Without one, the position and shake coefficient prefabs are loaded instead and feed
            // the keyframe camera in UpdateAppealWazaCamera.
            AppealWazaDataList[number].CameraAnimatorController = controller;
        }
        else
        {
            // Cameraのオブジェクトを読みこむ
            GameObject CameraCoefficient = (GameObject)Resources.Load(PrefabDataPath + masterDataAppeal.AppealFolderName() + PosCoefficientName);
            AppealWazaDataList[number].AppealWazaCoefficientList = CameraCoefficient.GetComponent<PosCoefficientController>().GetAllCoefficientList();
            // Cameraの震度オブジェクトを読みこむ
            CameraCoefficient = (GameObject)Resources.Load(PrefabDataPath + masterDataAppeal.AppealFolderName() + ShakeCoefficientName);
            AppealWazaDataList[number].AppealWazaShakeCoefficientList = CameraCoefficient.GetComponent<ShakeController>().GetAllCoefficientList();
        }
        // アピールUI
        AppealWazaDataList[number].AppealUICsv = Resources.Load(YoukaiApeealDataPath + masterDataAppeal.AppealFolderName() + masterDataAppeal.AppealUiPath()) as TextAsset;
        // アピール3D
        AppealWazaDataList[number].Appeal3DCsv = Resources.Load(YoukaiApeealDataPath + masterDataAppeal.AppealFolderName() + masterDataAppeal.Appeal3dPath()) as TextAsset;


        // The name sprite loads through a coroutine. Until its callback runs, WazaNameSprite is
        // not set, and the Init state hides the name image if the sprite is still null.
        if (!string.IsNullOrEmpty(masterDataAppeal.PngName()))
        {
            StartCoroutine(CoLoadAppealText(number, masterDataAppeal.PngName()));
        }
        else
        {
            AppealWazaDataList[number].WazaNameSprite = null;
        }

        // Category is 1-based, so subtracting one gives the TrickClipNames index: category 3
        // becomes 2, which is keyboard_trickA. It must be set before CreateModel, whose callback
        // uses it to find the clip length.
        AppealWazaDataList[number].InstrumentCategory = masterInstrumentModel.Category() - 1;

        // アピールボイスキー
        AppealWazaDataList[number].AppealWazaVoiceSeName = masterDataAppeal.AppealVoiceCueName();
        AppealWazaDataList[number].AppealWazaVoiceSeFile = masterDataAppeal.AppealVoiceFileName();
        // デバッグ用---------------

        if (isViewer || isLoadSound)
        {
            // Sound data is created here only for viewer or isLoadSound calls. LoadVoice performs
            // the same step on its own.
            Singleton<SoundManager>.Instance.DebugCreateAtomSource(masterDataAppeal.AppealVoiceCueName(), masterDataAppeal.AppealVoiceFileName(), false);
        }


        // Master value v becomes background index v−1, so 1 gives Japan and 2 gives Meriken. A
        // value of −1 marks the background disabled and keeps the index at −1; 0 also gives −1, so
        // no background is shown in either case.
        AppealWazaDataList[number].AppealBgNumber = masterDataAppeal.IsDisableAppealBg() - 1;
        if (masterDataAppeal.IsDisableAppealBg() == -1)
        {
            AppealWazaDataList[number].AppealBgNumber = -1;
            AppealWazaDataList[number].IsDisableAppealBg = true;
        }
        else
        {
            AppealWazaDataList[number].IsDisableAppealBg = false;
        }


        // 年少モンスターを取得
        int youkaiIDMostYounger = YoukaiDatabase.GetYoukaiIdMostYounger(youkaiID);
        // 楽器タイプの楽器Idを取得
        int instrumentModelId = YoukaiDatabase.GetInstrumentModelIDFromYoukaiIDAndInstrument(youkaiIDMostYounger, instrument);
        // The instrument model is chosen from the youngest form's ID paired with the chosen
        // instrument, while the character model itself is still created from youkaiID.
        CreateModel(number, youkaiID, instrumentModelId, appealYokaiScale);

        // IsViewer and IsInit are shared by all slots, so the latest ReadData call decides the end
        // path for every slot.
        IsViewer = isViewer;

        IsInit = true;
    }
    /// <summary>
    /// Creates the appeal voice's sound data without loading any model, using the same master-data
    /// lookups as ReadData.
    /// </summary>
    internal void LoadVoice(int youkaiID)
    {
        MasterData.Youkai masterDataYoukai = Database<MasterData.Youkai>.Get(youkaiID);
        MasterData.YoukaiAppeal masterDataAppeal = Database<MasterData.YoukaiAppeal>.Get(masterDataYoukai.YoukaiAppealId());
        Singleton<SoundManager>.Instance.DebugCreateAtomSource(masterDataAppeal.AppealVoiceCueName(), masterDataAppeal.AppealVoiceFileName(), false);
    }

    /// <summary>
    /// モデルを生成
    /// </summary>
    /// <param name="number">プレイヤーインデックス</param>
    /// <param name="youkaiID">妖怪ID</param>
    /// <param name="instrumentModelID">楽器モデルのID</param>
    /// <param name="appealScale">アピールスケール</param>
    private void CreateModel(int number, int youkaiID, int instrumentModelID, Vector3 appealScale)
    {
        // Everything below runs in the callback given to CharacterCreateController.SetReq, which
        // receives the character model, the instrument object and the instrument Animator.
        CharacterCreateController.SetReq(youkaiID, null, (GameObject model, GameObject instrument, Animator animator) =>
        {
            // 妖怪のモデルをセット
            AppealWazaDataList[number].AppealYoukai = model;
            // Placed at a fixed local spot before the 1000-unit lift, so its final local Y is
            // AppealStagePosY − 0.3, which is 999.7.
            AppealWazaDataList[number].AppealYoukai.transform.localPosition = new Vector3(0, -0.3f, -11);
            AppealWazaDataList[number].AppealYoukai.transform.localEulerAngles = Vector3.zero;
            AppealWazaDataList[number].AppealYoukai.transform.localScale = appealScale;
            AppealWazaDataList[number].AppealYoukaiAnim = AppealWazaDataList[number].AppealYoukai.GetComponent<Animator>();
            // Needs InstrumentCategory (set in ReadData) and the Animator fetched on the line
            // above. If no trick clip has that name, the stored length is 0.
            AppealWazaDataList[number].TrickAnimLength = GetAnimationClipLength(number);
            // Hidden until SetAppealCharaAnim activates it on the first updating frame of an
            // appeal.
            AppealWazaDataList[number].AppealYoukai.SetActive(false);
            AddGameObjectPosY(ref AppealWazaDataList[number].AppealYoukai, AppealStagePosY);
            SetActiveShadow(ref AppealWazaDataList[number].AppealYoukai, false);

            //------楽器-------//
            AppealWazaDataList[number].AppealInstrument = instrument;
            AppealWazaDataList[number].AppealInstrumentAnim = animator;
            // 楽器アニメーションがある場合
            if (AppealWazaDataList[number].AppealInstrumentAnim != null)
            {
                // With an instrument Animator, the instrument takes the same scale, spot and
                // 1000-unit lift as the character.
                AppealWazaDataList[number].AppealInstrument.transform.localScale = AppealWazaDataList[number].AppealYoukai.transform.localScale;
                AppealWazaDataList[number].AppealInstrument.transform.localPosition = new Vector3(0, -0.3f, -11);
                AppealWazaDataList[number].AppealInstrument.transform.localEulerAngles = Vector3.zero;
                AddGameObjectPosY(ref AppealWazaDataList[number].AppealInstrument, AppealStagePosY);
            }
            else
            {
                // Without an Animator, only the instrument's local transform is reset to identity,
                // and no lift is added.
                if (AppealWazaDataList[number].AppealYoukai != null)
                {
                    AppealWazaDataList[number].AppealInstrument.transform.localPosition = Vector3.zero;
                    AppealWazaDataList[number].AppealInstrument.transform.localEulerAngles = Vector3.zero;
                    AppealWazaDataList[number].AppealInstrument.transform.localScale = Vector3.one;
                }
            }
            AppealWazaDataList[number].AppealInstrument.SetActive(false);


            //カメラーデータ
            if (AppealWazaDataList[number].AppealCameraDataList.Count <= 0)
            {

                // Built only while the slot has no camera data. EndAppealViewer clears that list,
                // but EndAppeal leaves it as it is.
                float targetPosY = AppealStagePosY;
                AppealWazaDataList[number].AppealCameraDataList = new List<MusicGameDefine.CameraData>();
                // Either CSV asset may be null. A missing UI CSV creates no UI objects, and a
                // missing 3D CSV marks the slot ready at once.
                if (AppealWazaDataList[number].AppealUICsv != null)
                {
                    // AppealUIオブジェクトを読み込む
                    AppealWazaDataList[number].AppealUIDataList = AppealObjDataLoader.ReadAppealUI(AppealWazaDataList[number].AppealUICsv);
                    // UI objects are instantiated now and kept hidden; UpdateAppealWazaObject
                    // shows them by time.
                    CreateAppealUI(number);
                }
                if (AppealWazaDataList[number].Appeal3DCsv != null)
                {
                    AppealWazaDataList[number].Appeal3DDataList = AppealObjDataLoader.ReadAppeal3D(AppealWazaDataList[number].Appeal3DCsv, targetPosY);
                    // 3D effects are created one at a time by a coroutine, which sets the
                    // readiness flag when it finishes.
                    StartCoroutine(CoCreateAppeal3D(number));
                }
                else
                {
                    IsCreateAppealEffects[number] = true;
                }
                if (AppealWazaDataList[number].AppealCameraCsv != null)
                {
                    // Keyframe data is built by CameraDataLoader with the same Y lift as the 3D
                    // objects.
                    AppealWazaDataList[number].AppealCameraDataList = CameraDataLoader.CreateCamera(AppealWazaDataList[number].AppealCameraCsv, targetPosY);
                }
            }
            // 楽器モデルのバウンドサイズを拡張する処理
            var musicalInstrumentExportObject = AppealWazaDataList[number].AppealInstrument.GetComponent<EnlargementMeshBounds>();
            // Applied only when the instrument carries an EnlargementMeshBounds component.
            if (musicalInstrumentExportObject != null) { musicalInstrumentExportObject.SetBoundsSize(); }
        }, true, false, false, instrumentModelID, true);
    }

    /// <summary>
    /// ステージ背景を作る
    /// </summary>
    internal void CreateStageWazaBg()
    {
        // Element 0 acts as the "already built" marker, so the backgrounds are instantiated once
        // and shared across all slots and appeals.
        if (WazaBgList[0] == null)
        {
            for (int i = 0; i < (int)WazaBgType.Max; i++)
            {
                // For Japan this loads 3D/Bg/Stage/Appeal_japan/Appeal_japan. Each instance starts
                // hidden and lifted by 1000 units.
                WazaBgList[i] = Instantiate(Resources.Load<GameObject>("3D/Bg/Stage/" + WazaBgNames[i] + "/" + WazaBgNames[i]));
                WazaBgList[i].SetActive(false);
                AddGameObjectPosY(ref WazaBgList[i], AppealStagePosY);
            }
        }
    }

    /// <summary>
    /// ゲームオブジェクトのPosYを足す
    /// </summary>
    /// <param name="go"></param>
    /// <param name="posY"></param>
    private void AddGameObjectPosY(ref GameObject go, float posY)
    {
        // Adds to the local Y rather than replacing it: a local Y of −0.3 becomes 999.7. The ref
        // parameter itself is never reassigned.
        Vector3 pos = go.transform.localPosition;
        pos.y += posY;
        go.transform.localPosition = pos;
    }

    /// <summary>
    /// 利用するか
    /// </summary>
    /// <param name="isDisableShadow">影を利用するか</param>
    protected void SetActiveShadow(ref GameObject go, bool isDisableShadow)
    {
        // A ShadowController receives the flag as given. Otherwise a child named character_shadow
        // is shrunk to 0.01 scale regardless of the flag. Nothing happens when go is null or when
        // neither exists.
        if (go != null)
        {
            if (go.GetComponent<ShadowController>() != null)
            {
                go.GetComponent<ShadowController>().SetActiveShadow(isDisableShadow);
            }
            else if (go != null && go.transform.Find("character_shadow") != null)
            {
                go.transform.Find("character_shadow").gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            }
        }
    }
    #endregion

    //---------------------------------------------------------------------------
    #region Coroutine
    /// <summary>
    /// アピールの文字画像をロードするコルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator CoLoadAppealText(int number, string spriteName)
    {
        // The load callback clears this flag. The coroutine yields one frame at a time until then,
        // so the load has finished once WazaNameSprite is set.
        bool isLoop = true;

        Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.AppealText, spriteName,
            (Sprite sprite) =>
            {
                AppealWazaDataList[number].WazaNameSprite = sprite;
                isLoop = false;
            }
        );
        // 読み込みでループさせる
        while (isLoop)
        {
            yield return 0;
        }

        yield break;
    }
    #endregion

    //---------------------------------------------------------------------------
    #region アピール更新メソッド

    /// <summary>
    /// アピール更新処理
    /// </summary>
    /// <returns>アピールが終了しているかどうか</returns>
    internal bool UpdateAppealWaza(int number)
    {
        // A slot returns false and is skipped until its model exists and its effects are marked
        // ready, so calls made during loading change nothing.
        if (AppealWazaDataList[number].AppealYoukai == null || !IsCreateAppealEffects[number])
            return false;

        switch (cameraAppealState)
        {
            case AppealCameraState.None:
                break;

            // Init lasts one frame. It prepares the cameras, effects, name image, background and
            // fog, resets the camera counters, starts the voice and moves straight to After.
            case AppealCameraState.Init:

                AppealCamera.fieldOfView = StartCameraFov;

                if (AppealWazaDataList[number].CameraAnimatorController != null)
                {
                    IsCameraAnimation = true;
                }

                // アピールのエフェクト
                for (int i = 0; i < ExAppealObjcts.Length - 1; i++)
                {
                    // Every effect object except the last is switched on here, while the end
                    // methods switch all of them off.
                    ExAppealObjcts[i].SetActive(true);
                }
                AppealWazaUICamera.gameObject.SetActive(true);

                if (AppealWazaDataList[number].WazaNameSprite != null)
                {
                    WazaNameImage.sprite = AppealWazaDataList[number].WazaNameSprite;
                    WazaNameImage.SetNativeSize();
                }
                else
                {
                    WazaNameImage.gameObject.SetActive(false);
                }

                // カメラアニメーションじゃない場合
                if (!IsCameraAnimation)
                {
                    // Without a camera animator the keyframe camera path is used, and effect 1 is
                    // swapped for the old cloud object.
                    ExAppealObjcts[1].SetActive(false);
                    AppealWazaCloudOld.SetActive(true);
                }

                // AppealBgNumber −1 means no background. Otherwise the background is shown unless
                // the appeal marks it disabled.
                if (AppealWazaDataList[number].AppealBgNumber != -1)
                {
                    WazaBgList[AppealWazaDataList[number].AppealBgNumber].SetActive(!AppealWazaDataList[number].IsDisableAppealBg);
                }

                IsFog = RenderSettings.fog;
                RenderSettings.fog = false;

                IsAppealStart = true;

                CurrentCameraNumber = 0;
                CurrentCameraTime = 0;
                // The voice starts through a coroutine one frame later.
                StartCoroutine(PlayAppealVoiceDelay(number));

                // アピール時間アップデート開始
                cameraAppealState = AppealCameraState.After;

                break;

            // Waits until the appeal timer reaches 1.2 s, fires the callback once and moves to
            // End.
            case AppealCameraState.After:
                if (CurrentAppealTime >= AppealItemWaitTime)
                {
                    if (CallbackEvent != null)
                    {
                        CallbackEvent();
                    }

                    // アピール終了
                    cameraAppealState = AppealCameraState.End;
                }

                break;

            // Ends once 4.2 s have passed. IsViewer chooses the end method and is then cleared,
            // and the true return value tells the caller the appeal is over. The keyframe camera
            // can also switch to End early when it runs out of segments.
            case AppealCameraState.End:
                if (CurrentAppealTime < AppealWazaTime)
                {
                }
                else
                {
                    if (IsViewer)
                    {
                        EndAppealViewer(number);
                    }
                    else
                    {
                        EndAppeal(number);
                    }

                    // フラグを解除する
                    IsViewer = false;

                    return true;
                }

                break;
            default:
                Debug.LogWarning("Invalid state=" + cameraAppealState);
                break;
        }

        // アピール中の場合
        if (IsAppealStart)
        {
            //---------- アピールの更新 ----------//
            CurrentAppealTime += Time.deltaTime;

            // This block runs after the switch, so on the Init frame the timer already advances.
            // The character and camera animators start on that same frame, offset to the time
            // already elapsed.
            if (!IsInitAppealChara)
            {
                SetAppealCharaAnim(number);
                if (IsCameraAnimation)
                {
                    SetAppealCameraAnim(number);
                }
                IsInitAppealChara = true;
            }
            UpdateAppealWazaCamera(number);
            UpdateAppealWazaObject(number);
        }

        return false;
    }

    /// <summary>
    /// アピールボイスを遅らせて再生する
    /// </summary>
    /// <param name="number">プレイヤー番号</param>
    /// <returns></returns>
    IEnumerator PlayAppealVoiceDelay(int number)
    {
        // Waits one frame before playing.
        yield return null;

        string seName = AppealWazaDataList[number].AppealWazaVoiceSeName;
        // アタックモードでない場合
        if (!IsAttackMode)
        {
            // 高音ボイスに変更
            seName = seName.Replace("_1", "_2");
        }
        // In non-attack mode, every "_1" in the cue name has been replaced with "_2"; the file
        // name is passed unchanged.
        Singleton<SoundManager>.Instance.PlayVoiceFromSeName(seName, AppealWazaDataList[number].AppealWazaVoiceSeFile);
    }


    /// <summary>
    /// アピールの更新
    /// </summary>
    private void SetAppealCameraAnim(int number)
    {
        // Relies on CameraAnimatorController being set, which holds because Init turns
        // IsCameraAnimation on only in that case.
        AppealCamera.gameObject.SetActive(true);
        AppealCameraAnimator.runtimeAnimatorController = AppealWazaDataList[number].CameraAnimatorController;

        // The camera root copies the character's scale, so the animated camera moves at the
        // character's size.
        AppealCameraRoot.transform.localScale = AppealWazaDataList[number].AppealYoukai.transform.localScale;
        // The clip length comes from the controller's first clip. The cross-fade then jumps the
        // current state to elapsed/length with zero fade time; for example, 0.02 s into a 4 s clip
        // gives 0.005.
        AppealWazaDataList[number].CameraClipLength = AppealCameraAnimator.runtimeAnimatorController.animationClips[0].length;
        float normalizedTime = CurrentAppealTime / AppealWazaDataList[number].CameraClipLength;
        AppealCameraAnimator.CrossFade(AppealCameraAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 0, normalizedTime);
    }

    /// <summary>
    /// Shows the character and instrument and starts the trick clip for the slot's instrument
    /// category at the normalized time matching the appeal timer. Layer −1 lets the Animator use
    /// the first state with that name.
    /// </summary>
    private void SetAppealCharaAnim(int number)
    {
        AppealWazaDataList[number].AppealYoukai.SetActive(true);
        if (AppealWazaDataList[number].AppealInstrument != null)
        {
            AppealWazaDataList[number].AppealInstrument.SetActive(true);
        }

        float normalizedTime = GetClipNormalizedTimeFromCurrentCameraTime(number);
        if (AppealWazaDataList[number].AppealYoukai != null)
        {
            AppealWazaDataList[number].AppealYoukaiAnim.CrossFade(TrickClipNames[AppealWazaDataList[number].InstrumentCategory], 0, -1, normalizedTime);
        }
        if (AppealWazaDataList[number].AppealInstrumentAnim != null)
        {
            AppealWazaDataList[number].AppealInstrumentAnim.CrossFade(TrickClipNames[AppealWazaDataList[number].InstrumentCategory], 0, -1, normalizedTime);
        }
    }


    /// <summary>
    /// アピールのカメラワークを撮る
    /// </summary>
    private void UpdateAppealWazaCamera(int number)
    {
        // Cameraのアニメーションがあるか、ないか
        if (IsCameraAnimation)
        {
            // With an animated camera, this method only restarts the trick clips from 0, and only
            // while no appeal time has accumulated.
            if (CurrentAppealTime == 0)
            {
                if (AppealWazaDataList[number].AppealYoukai != null)
                {
                    AppealWazaDataList[number].AppealYoukaiAnim.CrossFade(TrickClipNames[AppealWazaDataList[number].InstrumentCategory], 0, -1, 0);
                }
                if (AppealWazaDataList[number].AppealInstrumentAnim != null)
                {
                    AppealWazaDataList[number].AppealInstrumentAnim.CrossFade(TrickClipNames[AppealWazaDataList[number].InstrumentCategory], 0, -1, 0);
                }
            }
        }
        else if (CurrentCameraNumber != -1)
        {
            // アピール開始
            if (CurrentCameraNumber == 0 && CurrentCameraTime == 0)
            {
                // Camera初期化
                AppealCamera.fieldOfView = AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].view;
                // On the very first frame of the first segment, the camera's field of view comes
                // from that entry and the trigger flags are sized to its camanim list.
                AnimationStartFlgList = new bool[AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].camanim.Count];
            }

            // Keyframe path: entry n holds a segment's field of view, start position and angle,
            // length (speed), target and triggers, and entry n+1 holds its end position and angle.
            AnimationLength = AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].camanim.Count;

            CurrentCameraTime += Time.deltaTime;

            // 所持時間より経過時間が過ぎた場合
            if (CurrentCameraTime >= AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].speed)
            {
                // When the segment's length is reached, the overshoot carries over: with speed 1.5
                // and time 1.6, the next segment starts at 0.1.
                CurrentCameraTime = CurrentCameraTime - AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].speed;
                // With six entries the segments start at 0, 2 and 4. At 4, 4+2 is not below 6, so
                // the state becomes End and no camera pose is set on this frame.
                if (CurrentCameraNumber + 2 < AppealWazaDataList[number].AppealCameraDataList.Count)
                {
                    CurrentCameraNumber += 2;
                    AnimationStartFlgList = new bool[AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].camanim.Count];

                    // The shake index advances only if a shake was applied during the segment that
                    // just finished.
                    if (ShakeFlg)
                    {
                        CurrentShakeNumber++;

                        ShakeFlg = false;
                    }
                }
                else
                {
                    // アピール終了
                    cameraAppealState = AppealCameraState.End;
                    return;
                }
            }

            // キャラクターのアニメーション
            for (int i = 0; i < AnimationLength; i++)
            {
                // Each trigger fires once, when the segment time passes its anim_borntime. It
                // re-seeks the trick clips to the position matching the appeal time instead of
                // restarting them.
                if (AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].camanim.Count != 0 && AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].camanim[i].anim_borntime <= CurrentCameraTime && !AnimationStartFlgList[i])
                {
                    float normalizedTime = GetClipNormalizedTimeFromCurrentCameraTime(number);
                    if (AppealWazaDataList[number].AppealYoukai != null)
                    {
                        AppealWazaDataList[number].AppealYoukaiAnim.CrossFade(TrickClipNames[AppealWazaDataList[number].InstrumentCategory], 0, -1, normalizedTime);
                    }
                    if (AppealWazaDataList[number].AppealInstrumentAnim != null)
                    {
                        AppealWazaDataList[number].AppealInstrumentAnim.CrossFade(TrickClipNames[AppealWazaDataList[number].InstrumentCategory], 0, -1, normalizedTime);
                    }
                    AnimationStartFlgList[i] = true;
                }
            }


            // カメラのポジションの補完結果を取得
            if (AppealWazaDataList[number].AppealWazaCoefficientList != null)
            {
                // The coefficient prefab list holds one curve per segment, hence the index
                // CurrentCameraNumber/2; otherwise the entry's own curve is used. Both are read at
                // segment time divided by segment length, which runs from 0 to 1.
                PosCoefficient = AppealWazaDataList[number].AppealWazaCoefficientList[(CurrentCameraNumber / 2)].PosCoefficientCurve.Evaluate(CurrentCameraTime / AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].speed);
            }
            else
            {
                PosCoefficient = AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].PosCoefficient.Evaluate(CurrentCameraTime / AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].speed);
            }

            // A target of −1 leaves the main camera's pose untouched for this segment.
            if (AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].target != -1)
            {
                Vector3 pos = AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].pos;
                Vector3 nextPos = AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber + 1].pos;
                // Position moves linearly and rotation by slerp, both with the same factor: a
                // factor of 0.25 puts the camera a quarter of the way from entry n to entry n+1.
                // This moves Camera.main, not AppealCamera.
                Camera.main.transform.localPosition = pos + Vector3.Scale(nextPos - pos, new Vector3(PosCoefficient, PosCoefficient, PosCoefficient));
                Camera.main.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].angle),
                    Quaternion.Euler(AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber + 1].angle),
                    PosCoefficient);

                // A shake applies only while a shake entry remains and its CameraID equals the
                // segment's ID. int.Parse throws if that ID text is not an integer.
                if (AppealWazaDataList[number].AppealWazaShakeCoefficientList != null &&
                    CurrentShakeNumber < AppealWazaDataList[number].AppealWazaShakeCoefficientList.Count &&
                    AppealWazaDataList[number].AppealWazaShakeCoefficientList[CurrentShakeNumber].CameraID == int.Parse(AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].ID))
                {
                    ShakeFlg = true;
                    //カメラの震度
                    Vector3 camerashake;
                    camerashake.x = AppealWazaDataList[number].AppealWazaShakeCoefficientList[CurrentShakeNumber].CameraShakePosX.Evaluate(CurrentCameraTime / AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].speed);
                    camerashake.y = AppealWazaDataList[number].AppealWazaShakeCoefficientList[CurrentShakeNumber].CameraShakePosY.Evaluate(CurrentCameraTime / AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].speed);
                    camerashake.z = AppealWazaDataList[number].AppealWazaShakeCoefficientList[CurrentShakeNumber].CameraShakePosZ.Evaluate(CurrentCameraTime / AppealWazaDataList[number].AppealCameraDataList[CurrentCameraNumber].speed);

                    // The shake curves give offsets in camera space, with x along its right, y
                    // along its up and z along its forward. They are added on top of the
                    // interpolated position.
                    Vector3 cameraForward = Vector3.Normalize(Camera.main.transform.forward);
                    Vector3 cameraRight = Vector3.Normalize(Camera.main.transform.right);
                    Vector3 cameraUp = Vector3.Normalize(Camera.main.transform.up);
                    Vector3 cameraMove = cameraRight * camerashake.x + cameraUp * camerashake.y + cameraForward * camerashake.z;
                    Camera.main.transform.localPosition += cameraMove;

                }
            }
        }
    }

    /// <summary>
    /// アピールのエフェクトのアップデート
    /// </summary>
    private void UpdateAppealWazaObject(int number)
    {
        // UIオブジェクトの生成、破壊処理
        if (AppealWazaDataList[number].AppealUIWatchList != null)
        {
            // Each UI object is shown on the first frame at or after its CreateTime and hidden on
            // a later frame once DeleteTime is reached; for example, 0.5 and 2.0 show it from 0.5
            // s to 2.0 s. The created flag keeps a hidden object from showing again.
            for (int i = 0; i < AppealWazaDataList[number].AppealUIWatchList.Count; i++)
            {
                // 生成チェック
                if (AppealWazaDataList[number].AppealUIWatchList[i].CreateTime <= CurrentAppealTime && !AppealWazaDataList[number].IsCreatedAppealUIList[i])
                {
                    AppealWazaDataList[number].AppealUIWatchList[i].Obj.SetActive(true);
                    AppealWazaDataList[number].IsCreatedAppealUIList[i] = true;
                }
                // 削除チェック
                else if (AppealWazaDataList[number].AppealUIWatchList[i].DeleteTime <= CurrentAppealTime && AppealWazaDataList[number].IsCreatedAppealUIList[i] && AppealWazaDataList[number].AppealUIWatchList[i].Obj.activeSelf)
                {
                    // Because this is an else-if, an object is never shown and hidden in the same
                    // frame, even when DeleteTime is not after CreateTime.
                    AppealWazaDataList[number].AppealUIWatchList[i].Obj.SetActive(false);
                }
            }
        }

        if (AppealWazaDataList[number].Appeal3DWatchList != null)
        {
            for (int i = 0; i < AppealWazaDataList[number].Appeal3DWatchList.Count; i++)
            {
                // 生成チェック
                if (AppealWazaDataList[number].Appeal3DWatchList[i].CreateTime <= CurrentAppealTime && !AppealWazaDataList[number].IsCreatedAppeal3DList[i])
                {
                    AppealWazaDataList[number].Appeal3DWatchList[i].Obj.SetActive(true);
                    AppealWazaDataList[number].IsCreatedAppeal3DList[i] = true;

                    // エフェクトを途中から表示したものを修正
                    if (AppealWazaDataList[number].Appeal3DWatchList[i].PlayTimeFixController != null)
                    {
                        // Receives the current appeal time when it is activated; its scheduled
                        // start was given through SetCreateTime when it was built.
                        AppealWazaDataList[number].Appeal3DWatchList[i].PlayTimeFixController.SetClipNormalizedTimeFromCurrentCameraTime(CurrentAppealTime);
                    }
                }
                // 削除チェック
                else if (AppealWazaDataList[number].Appeal3DWatchList[i].DeleteTime <= CurrentAppealTime && AppealWazaDataList[number].IsCreatedAppeal3DList[i] && AppealWazaDataList[number].Appeal3DWatchList[i].Obj.activeSelf)
                {
                    AppealWazaDataList[number].Appeal3DWatchList[i].Obj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// アピール終了(IsViewerの状態に関係なく削除を行う)
    /// </summary>
    /// <param name="number">プレイヤー番号</param>
    internal void EndAppealViewerForce(int number)
    {
        // Forcing IsViewer makes EndAppealViewer destroy the character and instrument instead of
        // hiding them.
        IsViewer = true;
        EndAppealViewer(number);
    }

    /// <summary>
    /// アピール終了
    /// </summary>
    /// <param name="number">プレイヤー番号</param>
    internal void EndAppealViewer(int number)
    {
        // Does nothing before the first ReadData. It destroys this slot's UI and 3D objects,
        // clears their lists, the camera data and the camera animator reference, so a new ReadData
        // is needed before the slot can play again.
        if (!IsInit)
            return;

        IsAppealStart = false;
        CurrentAppealTime = 0;
        AppealWazaUICamera.gameObject.SetActive(false);
        RenderSettings.fog = IsFog;

        // 変数初期化
        CurrentShakeNumber = 0;
        ShakeFlg = false;
        IsInitAppealChara = false;

        // アニメーションがある場合は、アニメーション終了
        if (IsCameraAnimation)
        {
            AppealCamera.gameObject.SetActive(false);
            IsCameraAnimation = false;
            AppealWazaDataList[number].CameraAnimatorController = null;
        }
        else
        {
            AppealWazaCloudOld.SetActive(false);
        }

        if (AppealWazaDataList[number].AppealUIWatchList.Count > 0)
        {
            for (int i = 0; i < AppealWazaDataList[number].AppealUIWatchList.Count; i++)
            {
                Destroy(AppealWazaDataList[number].AppealUIWatchList[i].Obj);
            }
            AppealWazaDataList[number].AppealUIDataList.Clear();
            AppealWazaDataList[number].AppealUIWatchList.Clear();
            AppealWazaDataList[number].IsCreatedAppealUIList.Clear();
        }
        if (AppealWazaDataList[number].Appeal3DWatchList.Count > 0)
        {
            for (int i = 0; i < AppealWazaDataList[number].Appeal3DWatchList.Count; i++)
            {
                Destroy(AppealWazaDataList[number].Appeal3DWatchList[i].Obj);
            }
            AppealWazaDataList[number].Appeal3DDataList.Clear();
            AppealWazaDataList[number].Appeal3DWatchList.Clear();
            AppealWazaDataList[number].IsCreatedAppeal3DList.Clear();
        }

        // アピールのエフェクト
        for (int i = 0; i < ExAppealObjcts.Length; i++)
        {
            ExAppealObjcts[i].SetActive(false);
        }

        if (IsViewer)
        {
            Destroy(AppealWazaDataList[number].AppealYoukai);
        }
        else
        {
            if (AppealWazaDataList[number].AppealYoukai != null)
            {
                AppealWazaDataList[number].AppealYoukai.SetActive(false);
            }
        }
        if (AppealWazaDataList[number].AppealInstrument != null)
        {
            if (IsViewer)
            {
                Destroy(AppealWazaDataList[number].AppealInstrument);
            }
            else
            {
                AppealWazaDataList[number].AppealInstrument.SetActive(false);
            }
        }
        AppealWazaDataList[number].AppealCameraDataList.Clear();

        if (AppealWazaDataList[number].AppealBgNumber != -1)
        {
            WazaBgList[AppealWazaDataList[number].AppealBgNumber].SetActive(false);
        }

        // アニメーションを初期化
        AppealCameraAnimator.runtimeAnimatorController = null;
    }

    /// <summary>
    /// アピール終了
    /// </summary>
    /// <param name="number">プレイヤー番号</param>
    internal void EndAppeal(int number)
    {
        // Works like EndAppealViewer, except the slot's UI and 3D objects, camera data and camera
        // controller stay. They are only hidden and their created flags reset, so the same objects
        // can play again.
        if (!IsInit)
            return;

        IsAppealStart = false;
        CurrentAppealTime = 0;
        AppealWazaUICamera.gameObject.SetActive(false);
        RenderSettings.fog = IsFog;

        // 変数初期化
        CurrentShakeNumber = 0;
        ShakeFlg = false;
        IsInitAppealChara = false;

        // アニメーションがある場合は、アニメーション終了
        if (IsCameraAnimation)
        {
            AppealCamera.gameObject.SetActive(false);
            IsCameraAnimation = false;
        }
        else
        {
            AppealWazaCloudOld.SetActive(false);
        }

        if (AppealWazaDataList[number].AppealUIWatchList.Count > 0)
        {
            for (int i = 0; i < AppealWazaDataList[number].AppealUIWatchList.Count; i++)
            {
                AppealWazaDataList[number].AppealUIWatchList[i].Obj.SetActive(false);
            }
            for (int i = 0; i < AppealWazaDataList[number].IsCreatedAppealUIList.Count; i++)
            {
                AppealWazaDataList[number].IsCreatedAppealUIList[i] = false;
            }
        }
        if (AppealWazaDataList[number].Appeal3DWatchList.Count > 0)
        {
            for (int i = 0; i < AppealWazaDataList[number].Appeal3DWatchList.Count; i++)
            {
                AppealWazaDataList[number].Appeal3DWatchList[i].Obj.SetActive(false);
            }
            for (int i = 0; i < AppealWazaDataList[number].IsCreatedAppeal3DList.Count; i++)
            {
                AppealWazaDataList[number].IsCreatedAppeal3DList[i] = false;
            }
        }

        // アピールのエフェクト
        for (int i = 0; i < ExAppealObjcts.Length; i++)
        {
            ExAppealObjcts[i].SetActive(false);
        }

        if (IsViewer)
        {
            Destroy(AppealWazaDataList[number].AppealYoukai);
        }
        else
        {
            if (AppealWazaDataList[number].AppealYoukai != null)
            {
                AppealWazaDataList[number].AppealYoukai.SetActive(false);
            }
        }
        if (AppealWazaDataList[number].AppealInstrument != null)
        {
            if (IsViewer)
            {
                Destroy(AppealWazaDataList[number].AppealInstrument);
            }
            else
            {
                AppealWazaDataList[number].AppealInstrument.SetActive(false);
            }
        }

        if (AppealWazaDataList[number].AppealBgNumber != -1)
        {
            WazaBgList[AppealWazaDataList[number].AppealBgNumber].SetActive(false);
        }

        // アニメーションを初期化
        AppealCameraAnimator.runtimeAnimatorController = null;
    }
    #endregion

    #region Set・Getメソッド
    /// <summary>
    /// 状態を設定する
    /// </summary>
    internal void SetState(AppealCameraState state, AddPointEvent callback = null)
    {
        // Setting Init starts an appeal on the next UpdateAppealWaza call. The callback replaces
        // any earlier one, and null means no callback.
        cameraAppealState = state;
        CallbackEvent = callback;
    }

    /// <summary>
    /// アピール前のオブジェクトの表示を設定
    /// </summary>
    /// <param name="isActive"></param>
    internal void SetBeforeAppealEffect(int index, bool isActive)
    {
        // Toggles one effect object together with the UI camera.
        ExAppealObjcts[index].SetActive(isActive);
        AppealWazaUICamera.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 探す
    /// </summary>
    /// <param name="self"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    private static GameObject FindDeep(GameObject self, string name, bool includeInactive = false)
    {
        // GetComponentsInChildren includes the object itself, so the root can match. The first
        // Transform with the exact name wins, inactive ones are searched only when includeInactive
        // is true, and null is returned when none match.
        foreach (var s in self.GetComponentsInChildren<Transform>(includeInactive))
        {
            if (s.name == name) return s.gameObject;
        }
        return null;
    }
    #endregion

    //---------------------------------------------------------------------------
    #region オブジェクト作成処理

    /// <summary>
    /// アピールでるUIを作る
    /// </summary>
    /// <param name="number"></param>
    private void CreateAppealUI(int number)
    {
        // Each row becomes a hidden instance under the appeal canvas with its transform and timing
        // copied. The watch list and the created-flag list grow together, so they share indices.
        if (AppealWazaDataList[number].AppealUIDataList.Count > 0)
        {
            for (int i = 0; i < AppealWazaDataList[number].AppealUIDataList.Count; i++)
            {
                MusicGameDefine.AppealWazaUIObjWatch uiObj = new MusicGameDefine.AppealWazaUIObjWatch();
                uiObj.Obj = Instantiate(Resources.Load<GameObject>(AppealWazaDataList[number].AppealUIDataList[i].Path));
                uiObj.Obj.transform.SetParent(AppealUICanvas.transform);
                uiObj.Obj.transform.localPosition = AppealWazaDataList[number].AppealUIDataList[i].Pos;
                uiObj.Obj.transform.localEulerAngles = AppealWazaDataList[number].AppealUIDataList[i].Angle;
                uiObj.Obj.transform.localScale = AppealWazaDataList[number].AppealUIDataList[i].Scale;
                uiObj.CreateTime = AppealWazaDataList[number].AppealUIDataList[i].CreateTime;
                uiObj.DeleteTime = AppealWazaDataList[number].AppealUIDataList[i].DeleteTime;
                uiObj.Obj.SetActive(false);
                AppealWazaDataList[number].AppealUIWatchList.Add(uiObj);
                AppealWazaDataList[number].IsCreatedAppealUIList.Add(false);
            }
        }
    }

    /// <summary>
    /// アピールでる3Dエフェクト
    /// </summary>
    /// <param name="number"></param>
    private IEnumerator CoCreateAppeal3D(int number)
    {
        if (AppealWazaDataList[number].Appeal3DDataList.Count > 0)
        {
            for (int i = 0; i < AppealWazaDataList[number].Appeal3DDataList.Count; i++)
            {
                // Each effect is requested and the loop waits until its callback runs. As a
                // result, the callback sees the current i, and entries are appended in data order.
                bool isLoop = true;
                MusicGameDefine.AppealWaza3DObjWatch watchObj = new MusicGameDefine.AppealWaza3DObjWatch();
                AppealWazaCreateController.SetReq(AppealWazaCreateController.Category.Effect, AppealWazaDataList[number].Appeal3DDataList[i].Path, null, (GameObject obj, RuntimeAnimatorController anim) =>
                {
                    watchObj.Obj = obj;
                    // An effect with a parent is attached to a named bone of the character or
                    // instrument, or to the appeal camera, and its transform is set in that
                    // parent's space. If no parent object is found, it keeps the transform it was
                    // created with.
                    if (AppealWazaDataList[number].Appeal3DDataList[i].ParentObj != MusicGameDefine.ParentObjct.None)
                    {
                        GameObject parentObj = null;
                        switch (AppealWazaDataList[number].Appeal3DDataList[i].ParentObj)
                        {
                            case MusicGameDefine.ParentObjct.Youkai:
                                if (AppealWazaDataList[number].AppealYoukai != null)
                                {
                                    parentObj = FindDeep(AppealWazaDataList[number].AppealYoukai, AppealWazaDataList[number].Appeal3DDataList[i].ParentBoneName);
                                }
                                break;
                            case MusicGameDefine.ParentObjct.Instrument:
                                if (AppealWazaDataList[number].AppealInstrument != null)
                                {
                                    parentObj = FindDeep(AppealWazaDataList[number].AppealInstrument, AppealWazaDataList[number].Appeal3DDataList[i].ParentBoneName);
                                }
                                break;
                            case MusicGameDefine.ParentObjct.Camera:
                                parentObj = AppealCamera.gameObject;
                                break;
                        }
                        if (parentObj != null)
                        {
                            watchObj.Obj.transform.parent = parentObj.transform;
                            watchObj.Obj.transform.localPosition = AppealWazaDataList[number].Appeal3DDataList[i].Pos;
                            watchObj.Obj.transform.localEulerAngles = AppealWazaDataList[number].Appeal3DDataList[i].Angle;
                            watchObj.Obj.transform.localScale = AppealWazaDataList[number].Appeal3DDataList[i].Scale;
                        }
                    }
                    else
                    {
                        // Without a parent, the data's position is used directly; that data was
                        // read with the stage's Y offset.
                        watchObj.Obj.transform.localPosition = AppealWazaDataList[number].Appeal3DDataList[i].Pos;
                        watchObj.Obj.transform.localEulerAngles = AppealWazaDataList[number].Appeal3DDataList[i].Angle;
                        watchObj.Obj.transform.localScale = AppealWazaDataList[number].Appeal3DDataList[i].Scale;
                    }
                    watchObj.CreateTime = AppealWazaDataList[number].Appeal3DDataList[i].CreateTime;
                    watchObj.DeleteTime = AppealWazaDataList[number].Appeal3DDataList[i].DeleteTime;
                    watchObj.Obj.SetActive(false);

                    watchObj.PlayTimeFixController = watchObj.Obj.GetComponent<EffectPlayTimeFix>();
                    if (watchObj.PlayTimeFixController != null)
                    {
                        // The effect receives its scheduled CreateTime.
                        watchObj.PlayTimeFixController.SetCreateTime(watchObj.CreateTime);
                    }

                    AppealWazaDataList[number].Appeal3DWatchList.Add(watchObj);
                    AppealWazaDataList[number].IsCreatedAppeal3DList.Add(false);
                    isLoop = false;
                });

                // 読み込みでループさせる
                while (isLoop)
                {
                    yield return null;
                }
            }
        }
        // Set only after every effect has been built, which lets UpdateAppealWaza start this slot.
        IsCreateAppealEffects[number] = true;
    }

    #endregion

    /// <summary>
    /// トリックアニメーションの長さを返す
    /// </summary>
    /// <returns></returns>
    private float GetAnimationClipLength(int number)
    {
        // Looks up the trick clip by exact name among the controller's clips and returns its
        // length in seconds, or 0 when no clip matches.
        RuntimeAnimatorController aniCon = AppealWazaDataList[number].AppealYoukaiAnim.runtimeAnimatorController;
        AnimationClip clip = Array.Find(aniCon.animationClips, AnimationClip => AnimationClip.name.Equals(TrickClipNames[AppealWazaDataList[number].InstrumentCategory]));
        if(clip != null)
        {
            return clip.length;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 正規化した値を返す
    /// </summary>
    private float GetClipNormalizedTimeFromCurrentCameraTime(int number)
    {
        // Elapsed appeal time divided by the trick clip length: 1.0 s into a 2.0 s clip gives 0.5.
        // The value exceeds 1 once the appeal outlasts the clip.
        return CurrentAppealTime / AppealWazaDataList[number].TrickAnimLength;
    }
}
