/*
 * Runs a horizontally scrolling stage map for the current area. Init reads the area's stage master
 * data and the user's per-stage states, binds each usable stage to the next
 * StageIcons/StageRoads/StageEffects slot, and snaps the panel to the stored current stage. Update
 * turns drags into panel movement, projects the release inertia onto the nearest icon, and glides
 * the panel there while tilting a 3D background to match. Tapping an icon runs OpenWatch, which
 * opens the detail panel leading to music select. Stages in states 3, 4 or 6 are queued during
 * Init and revealed by OpenNewStage, which then sends their new states to the server.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MasterData;

public class StageSelectPrefabBase : MonoBehaviour
{
    /// <summary>
    /// One prerequisite of a stage that has two previous stages: the prerequisite's stage ID, the
    /// icon slot where this copy of the stage appears, and whether the prerequisite is in state 1
    /// (see IsStageClear).
    /// </summary>
    public class PreStageIndex
    {
        public int StageID { get; set; }
        public int Index { get; set; }
        public bool IsClear { get; set; }
    }

    private StageSelectController StageController;
    private StageSelectDetailController DetailController;

    [SerializeField]
    private GameObject BasePanel;

    [SerializeField]
    private ScrollRect ScrollRectPanel;

    /// <summary>
    /// Stage IDs laid out on this map in icon order; entries that are skipped in Init do not use up
    /// an icon slot.
    /// </summary>
    [SerializeField]
    private List<int> CurrentStageIDs;

    [SerializeField]
    private List<int> PrevStageIDs;

    [SerializeField]
    public List<StageSelectIconController> StageIcons;

    [SerializeField]
    private List<StageSelectRoadController> StageRoads;

    [SerializeField]
    private List<StageSelectEffectIconSmoke> StageEffects;

    [SerializeField]
    private GameObject SelectEffectPanel;

    [SerializeField]
    private GameObject HardSelectEffectPanel;

    [SerializeField]
    private Transform Bg3DTransform;

    [SerializeField]
    private GameObject NextAreaPanel;

    [SerializeField]
    private GameObject BackPanel;

    [SerializeField]
    private GameObject WatchPanel;

    [SerializeField]
    private Animator WatchAnim;

    [SerializeField]
    private Camera MainCamera;

    [SerializeField]
    private float TapScrollSpeedX = 2000.0f;

    [SerializeField]
    private float ReleaseScrollSpeedX = 400.0f;

    [SerializeField]
    private float NextStageMoveSpeedX = 800.0f;

    [SerializeField]
    private float NearIconDifference = 0.5f;

    [SerializeField]
    private float LimitIconDifference = 5.0f;

    [SerializeField]
    private float Bg3DMoveSpeedX = 12000.0f;

    private bool IsInit = false;
    private bool IsTouch = false;
    private bool IsTapMove = false;
    private bool IsReleaseMove = false;
    private bool IsNewStage = false;
    private bool IsOpenNewStage = false;
    private bool IsNextStageMoving = false;
    private bool IsRootMoving = false;
    private bool IsOnClick = false;

    /// <summary>
    /// Icon slots queued for the reveal sequence, kept in the same order as NewStageIDs so
    /// OpenNewStage can pair them by position.
    /// </summary>
    private List<int> IsNewStageIndexList = new List<int>();

    /// <summary>
    /// Panel local position the automatic move in Update heads for, written by SetTarget.
    /// </summary>
    private Vector3 TargetVector;
    /// <summary>
    /// Touch position from the previous drag frame, used to get the per-frame drag delta.
    /// </summary>
    private Vector3 CurrentVector;
    /// <summary>
    /// Panel position and background rotation captured in Init; SetBg3DRotation measures the tilt
    /// from these.
    /// </summary>
    private Vector3 DefaultVector;
    private Quaternion DefaultQuaternion;

    float OldBasePanelPosX;

    // 加速度の最大値
    float AddTotalMax = 250.0f;

    // 移動スピードの最大値
    float AddSpeedMax = 1500.0f;

    // 徐々にスピードが落ちる比率
    float SpeedDecayRate = 0.95f;

    // 加速度の加算配列（加速したフレーム数分（今回は20）だけ持たせる）
    float[] AddNumList = new float[20];

    /// <summary>
    /// Extra release speed in units per second, taken from the summed drag deltas and decayed each
    /// frame in Update.
    /// </summary>
    float AddSpeedX;
    /// <summary>
    /// Icon slot of the last tap, passed on to music select as StageIconIndex.
    /// </summary>
    int CurrentIconIndex = -1;

    /// <summary>
    /// Stage IDs and states collected during the reveal sequence and sent as parallel arrays by
    /// RunSetStageStates.
    /// </summary>
    List<int> NewStageIDs = new List<int>();
    List<int> StageIDs = new List<int>();
    List<int> StageStates = new List<int>();

    [SerializeField]
    private Image[] GrayOutImageListForTutorialList;
    private readonly Color32 GrayOutColor = new Color32(166, 166, 166, 255);

    [SerializeField]
    private StageSelectEffectIconSmoke NextAreaPanelEffect;

    private readonly string DetailPrefabPath = "Prefabs/StageSelect/DetailPanel";
    /// <summary>
    /// Compared with a strict greater-than in SetActiveSelect, so the hard selection effect starts
    /// at icon slot 16.
    /// </summary>
    private readonly int HardStageStartIconIndex = 15;

    public bool IsOpenWatch { get; private set; }
    public bool IsOpenWatchEnd { get; private set; }
    public bool IsOpenStageSelectDialog { get; set; }

    [SerializeField]
    private Button BackButton;

    /// <summary>
    /// Keyed by stage ID for stages that have two previous stages; slot 0 is filled on the first
    /// icon that shows the stage, slot 1 on the second.
    /// </summary>
    Dictionary<int, PreStageIndex[]> MultiLockStages = new Dictionary<int, PreStageIndex[]>();

    /// <summary>
    /// Must run before Update does any work, because IsInit gates IsTapBan. Fields are reset here
    /// because a scene reload after ChangeArea starts the map over from scratch.
    /// </summary>
    public void Init(StageSelectController controller)
    {
        StageController = controller;
        DefaultVector = BasePanel.transform.localPosition;
        DefaultQuaternion = Bg3DTransform.rotation;

        IsNewStageIndexList.Clear();

        NewStageIDs.Clear();
        IsNewStage = false;
        IsRootMoving = false;
        IsOpenWatchEnd = false;

        IsOpenStageSelectDialog = false;

        for (int i = 0; i < AddNumList.Length; i++)
        {
            AddNumList[i] = 0.0f;
        }

        // Stage master data for the stored current area, looked up by ID for each entry of
        // CurrentStageIDs.
        List<Stage> list = StageDatabase.GetListForAreaID(Singleton<UserDataManager>.Instance.GetCurrentAreaID());

        // ステージアイコン、道、アレをセット
        int iconIndex = 0;
        int cleardStageID = 0;
        // iconIndex only advances for stages that pass every check, so the icon, road and effect
        // lists are indexed by counted position. The loop stops once StageIcons runs out.
        for (int i = 0; i < CurrentStageIDs.Count; ++i)
        {
            int stageID = CurrentStageIDs[i];

            Stage stageData = list.Find(x => x.Id() == stageID);
            if (stageData == null)
                continue;

            StageIconCategory category = (StageIconCategory)stageData.Category();
            if (category == StageIconCategory.Back || category == StageIconCategory.Next)
                continue; // ステージアイコンとして不要なカテゴリ

            UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(stageID);
            if (userStage == null)
                continue;

            if (StageIcons.Count <= iconIndex)
                break;

            // A Start-category stage clears the road-animation flag at this point; a later stage
            // in state 3 or 4 can set it again through SetEffect.
            if (category == StageIconCategory.Start)
                IsRootMoving = false;

            // アイコン
            StageIcons[iconIndex].Init(this, iconIndex, userStage);
            // 一番最後にクリアしたステージIDを取得
            if (userStage.state == 3 || userStage.state == 4 || userStage.state == 5 || userStage.state == 6 || userStage.state == 0)
            {
                if (cleardStageID < stageID)
                {
                    cleardStageID = stageID;
                }
            }
            Debug.Log("stageID: " + stageID + ", index: " + iconIndex + ", state: " + userStage.state);

            // ボス戦前の3ステージ用
            if (IsStageMultiLock(stageData))
            {
                // Must come before SetRoad and SetEffect, which read MultiLockStages for this
                // stage.
                CreatePreStageIndex(stageData, iconIndex);
            }

            // 道
            SetRoad(stageData, userStage, iconIndex);

            // アレ
            SetEffect(stageData, userStage, iconIndex);

            iconIndex++;

        }

        // 次のエリアへを押していいかの確認
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Category() == 2) //2がエリア移動画面
            {
                UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(list[i].Id());
                if (userStage != null)
                {
                    if (userStage.state == 1)
                    {
                        if (NextAreaPanel != null)
                        {
                            //次エリアボタン解放
                            NextAreaPanel.SetActive(true);
                        }
                    }
                }
                break;
            }
        }

        IsInit = true;
        // Kept separately from IsNewStage so Update starts the reveal coroutine only once.
        IsOpenNewStage = IsNewStage;

        Singleton<HeaderManager>.Instance.SetMask(IsOpenNewStage);

        int currentStageNumber = Singleton<UserDataManager>.Instance.GetCurrentStageNumber();
        // Passing true resets every icon's scale to 0 rather than scaling by distance.
        SetArchiveScale(true);
        SetActiveSelect(currentStageNumber);
        // SetStage picks the target and sets IsTapMove; the panel is then placed on the target
        // directly below, so no visible glide happens on entry.
        SetStage(currentStageNumber, true);

        BasePanel.transform.localPosition = TargetVector;
        OldBasePanelPosX = BasePanel.transform.localPosition.x;

        // The detail panel prefab is loaded from Resources and parented under this object at zero
        // offset and unit scale; OpenWatch shows it later.
        GameObject obj = UnityEngine.Object.Instantiate(Resources.Load(DetailPrefabPath)) as GameObject;
        obj.transform.SetParent(this.transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        DetailController = obj.GetComponent<StageSelectDetailController>();

        Singleton<HeaderManager>.Instance.SetCanvasCamera(this.MainCamera);
    }

    private void Update()
    {
        // The device back key presses BackButton only when no scene change, tap ban, script,
        // achievement dialog, stage-select dialog or area-release dialog is active.
        if (cTouchUtil.IsBackKeyDown() &&
            !Singleton<GameSceneManager>.Instance.IsChangingScene &&
            !IsTapBan() &&
            Singleton<ScriptManager>.Instance.IsFinished() &&
            !Singleton<HeaderManager>.Instance.IsShowAchieveDialog() &&
            !IsOpenStageSelectDialog &&
            !StageController.IsOpenAreaReleaseDialog)
        {
            cTouchUtil.EmulateTapButton(BackButton);
        }

        // 新しいステージの解放
        if (IsNewStage && Singleton<GameSceneManager>.Instance.IsFadeFinished())
        {
            if (0 < IsNewStageIndexList.Count)
            {
                if (IsOpenNewStage)
                {
                    IsOpenNewStage = false;
                    StartCoroutine(OpenNewStage(IsNewStageIndexList));
                }
            }
            else
                IsNewStage = false;
        }
        // パネルの移動
        else if (!IsOpenWatch && Singleton<ScriptManager>.Instance.IsFinished())
        {
            // The first frame of a touch only records the start position; movement begins on the
            // next frame.
            if (!IsTouch)
            {
                if (cTouchUtil.GetTouch())
                {
                    IsTouch = true;
                    CurrentVector = cTouchUtil.GetPos();
                }
            }
            else if (!IsNewStage && 
                     !IsTapMove && 
                     !IsReleaseMove && 
                     !IsOpenStageSelectDialog && 
                     !StageController.IsWaitAreaRelease &&
                     !Singleton<GameManager>.Instance.IsShowPurchaseConsentDialog &&
                     !Singleton<GameSceneManager>.Instance.IsChangingScene)
            {
                if (cTouchUtil.GetTouch())
                {
                    // マウスを押していたらマウスの座標に合わせて移動
                    Vector3 vec = BasePanel.transform.localPosition;

                    // Positive when the finger moves left; subtracting it moves the panel with the
                    // finger.
                    float diffXPos = CurrentVector.x - cTouchUtil.GetPos().x;
                    vec.x -= diffXPos;

                    bool isMove = true;
                    // 動かせる範囲チェック
                    // 現在表示されているStageIconの一番上の位置
                    float moveLimitPosX = StageIcons[0].transform.localPosition.x;
                    foreach (StageSelectIconController t in StageIcons)
                    {
                        if (moveLimitPosX < t.transform.localPosition.x)
                        {
                            moveLimitPosX = t.transform.localPosition.x;
                        }
                    }
                    // 一番上に戻った時の制御
                    if (vec.x > -StageIcons[0].transform.localPosition.x - 5.0f)
                    {
                        vec.x = -StageIcons[0].transform.localPosition.x - 5.0f;
                        isMove = false;
                    }
                    else if (vec.x < -moveLimitPosX - 5.0f)
                    {
                        vec.x = -moveLimitPosX - 5.0f;
                        isMove = false;
                    }

                    // Out of range, the panel keeps its previous position for this frame, but the
                    // clamped vec still drives the background rotation.
                    if (isMove)
                    {
                        BasePanel.transform.localPosition = vec;
                    }

                    CurrentVector = cTouchUtil.GetPos();
                    SetBg3DRotation(vec);

                    // Shifts the history so slot 0 holds this frame's delta and the oldest of the
                    // 20 drops off.
                    for (int i = AddNumList.Length - 1; i > 0; i--)
                    {
                        AddNumList[i] = AddNumList[i - 1];
                    }
                    AddNumList[0] = diffXPos;
                }
                else
                {
                    // マウスを離したら一番近い位置まで移動させる

                    IsTouch = false;
                    float minDistance = 100000.0f;
                    int minIndex = -1;

                    // Sums the last 20 frame deltas; for example, a fast right drag summing to
                    // -300 gives AddSpeedX 300 and an AddTotal clamped to -250.
                    float AddTotal = 0.0f;
                    // 直近数回のドラック分の加速度を見て、慣性分を平均的に算出する
                    for (int i = 0; i < AddNumList.Length; i++)
                    {
                        AddTotal += AddNumList[i];
                        AddNumList[i] = 0.0f; // 合算したらリセットする
                    }

                    AddSpeedX = Mathf.Abs(AddTotal);

                    // 加速上限制限を越えてたらリミットつける
                    if (AddTotal > AddTotalMax)
                    {
                        AddTotal = AddTotalMax;
                    }
                    else if (AddTotal < AddTotalMax * -1.0f)
                    {
                        AddTotal = AddTotalMax * -1.0f;
                    }

                    if (AddSpeedX > AddSpeedMax)
                    {
                        AddSpeedX = AddSpeedMax;
                    }

                    // 慣性分加算した最小値をとる
                    for (int i = 0; i < StageIcons.Count; i++)
                    {
                        // Compares -iconX with the panel position minus AddTotal, so the snap
                        // target is the icon nearest to where the inertia would carry the panel;
                        // in the example the projection lies 250 units to the right.
                        float tmpDistance = Mathf.Abs((-(StageIcons[i].transform.localPosition.x - AddTotal)) - BasePanel.transform.localPosition.x);

                        if (tmpDistance < minDistance)
                        {
                            minDistance = tmpDistance;
                            minIndex = i;
                        }
                    }

                    // 一番近いアイコンへ移す
                    SetStage(minIndex, false);
                }
            }
        }

        // 新しいステージ解放時は、移動をさせない
        if (IsNewStage)
        {
            IsTapMove = false;
            return;
        }

        // 新しいステージ解放時には移動処理をさせない
        if (!IsNewStage)
        {
            // タップして動かす
            if (IsTapMove || IsReleaseMove)
            {
                // The ScrollRect is turned off during the automatic move so it does not fight the
                // position writes, and it is turned back on once the target is reached.
                if (!IsOpenStageSelectDialog)
                {
                    // スクロール処理のOFF
                    ScrollRectPanel.enabled = false;

                    // まっすぐ動かす
                    Vector3 vec = BasePanel.transform.localPosition;
                    float addValue = 0.0f;
                    if (IsTapMove)
                    {
                        // フレームの遅延を考慮して動かす値を制御する
                        addValue = Time.deltaTime * TapScrollSpeedX;
                    }
                    else
                    {
                        // フレームの遅延を考慮して加速動作をMixにして動かす値を制御する
                        addValue = Time.deltaTime * (ReleaseScrollSpeedX + AddSpeedX);
                        if (AddSpeedX < 0.0f)
                        {
                            AddSpeedX = 0.0f;
                        }
                        else
                        {
                            AddSpeedX *= SpeedDecayRate;   //　最加速時：1500  徐々にスピードが落ちていく
                            if (AddSpeedX < 0.0f)
                            {
                                AddSpeedX = 0.0f;
                            }
                        }
                    }
                    // The 0.05 tolerance means a panel already at the target enters this branch
                    // and snaps on the first step; overshooting also snaps to TargetVector
                    // exactly.
                    if (BasePanel.transform.localPosition.x < TargetVector.x + 0.05f)
                    {
                        // まだ動かしている途中
                        vec.x += addValue;

                        BasePanel.transform.localPosition = vec;
                        if (BasePanel.transform.localPosition.x >= TargetVector.x - 0.05f)
                        {
                            // 行き過ぎだったら最終位置に移動完了
                            BasePanel.transform.localPosition = TargetVector;
                            SetBg3DRotation(TargetVector);

                            // スクロール処理のON
                            ScrollRectPanel.enabled = true;

                            // 移動させている状態を完了
                            IsTapMove = false;
                            IsReleaseMove = false;
                            AddSpeedX = 0.0f;
                        }
                        else
                        {
                            SetBg3DRotation(vec);
                        }
                    }
                    else if (BasePanel.transform.localPosition.x > TargetVector.x - 0.05f)
                    {
                        // まだ動かしている途中
                        vec.x -= addValue;

                        BasePanel.transform.localPosition = vec;
                        if (BasePanel.transform.localPosition.x <= TargetVector.x + 0.05f)
                        {
                            // 行き過ぎだったら最終位置に移動完了
                            BasePanel.transform.localPosition = TargetVector;
                            SetBg3DRotation(TargetVector);

                            // スクロール処理のON
                            ScrollRectPanel.enabled = true;

                            // 移動させている状態を完了
                            IsTapMove = false;
                            IsReleaseMove = false;
                        }
                        else
                        {
                            SetBg3DRotation(vec);
                        }
                    }
                }
            }
        }

        // 移動差分算出用
        OldBasePanelPosX = BasePanel.transform.localPosition.x;
    }

    // ステージを動かす
    // isTap は タップして止まった後に動かす場合に使用
    private void SetStage(int index, bool isTap)
    {
        // 一番近いアイコンへ移す
        if (0 <= index)
        {
            // With a negative index TargetVector is left as it was, but the flags below still
            // start a move toward the previous target.
            SetTarget(index, isTap);
        }

        // 動いていい状態のものをセット
        IsTapMove = isTap;
        IsReleaseMove = !isTap;
    }

    /// <summary>
    /// Tilts the background in proportion to the panel's offset from its Init position by changing
    /// the raw y component of the default quaternion; with Bg3DMoveSpeedX at 12000, a panel 1200
    /// units left of default lowers y by 0.1.
    /// </summary>
    public void SetBg3DRotation(Vector3 vec)
    {
        float deff = DefaultVector.x - vec.x;
        Quaternion q = DefaultQuaternion;
        q.y -= deff / Bg3DMoveSpeedX;

        Bg3DTransform.rotation = q;
    }

    /// <summary>
    /// Each icon's scale falls off linearly with distance from the panel's centre, measured in
    /// units of the gap to a neighbouring icon. With icons at 0, 500 and 1000 and the panel at
    /// -250, the middle icon gets val 500 and deff 250, so its scale is 0.5. At least two icons are
    /// needed, because the end cases read a neighbour.
    /// </summary>
    public void SetArchiveScale(bool isReset = false)
    {
        // 中央から離れていくとだんだん小さくなっていくようにする
        for (int i = 0; i < StageIcons.Count; i++)
        {
            float val = 0.0f;

            // 一番最初の要素だけ
            if (i == 0)
            {
                val = -StageIcons[i].transform.localPosition.x - 5.0f + StageIcons[i + 1].transform.localPosition.x;
            }
            // 一番最後の要素だけ
            else if (i == StageIcons.Count - 1)
            {
                val = -StageIcons[i].transform.localPosition.x - 5.0f + StageIcons[i - 1].transform.localPosition.x;
            }
            else
            {
                // -(-980 + 478) = 502
                val = -StageIcons[i].transform.localPosition.x + StageIcons[i + 1].transform.localPosition.x;
            }

            float deff = StageIcons[i].transform.localPosition.x - -BasePanel.transform.localPosition.x;
            // Goes negative for icons more than one gap away; the icon's own SetArchiveScale
            // decides how that is shown.
            float scale = 1.0f - Mathf.Abs(deff / val);
            scale = isReset ? 0.0f : scale;

            StageIcons[i].SetArchiveScale(scale);
        }
    }

    // タップされたとき
    public void OnClick(int index, int stageID, bool isNotOpenWatch = false)
    {
        IsOnClick = true;
        SetTarget(index, true, stageID, isNotOpenWatch);

        CurrentIconIndex = index;
    }

    /// <summary>
    /// Sets the glide target for an icon slot and, for a tap with a positive stageID, starts
    /// OpenWatch. Indexes past the end of StageIcons change nothing.
    /// </summary>
    private void SetTarget(int index, bool isTap, int stageID = -1, bool isNotOpenWatch = false)
    {
        // indexの値が異常な値の場合
        if (index < 0)
        {
            return;
        }

        // カードを出している状態だったらタップを禁止にする
        if (IsTapBan()
            && !isNotOpenWatch)
        {
            return;
        }

        if (StageIcons.Count > index)
        {
            Vector3 vec = BasePanel.transform.localPosition;

            // 次選択したいボタン(枠)の座標を取得
            if (index == 0)
            {
                // 一番最初の要素だけ先に条件確認するのはバグが出ないように
                vec.x = -StageIcons[index].transform.localPosition.x - 5.0f;
            }
            else if (index == StageIcons.Count - 1)
            {
                // 一番最後要素だけ先に条件確認するのはバグが出ないように
                vec.x = -StageIcons[index].transform.localPosition.x - 5.0f;
            }
            else
            {
                vec.x = -StageIcons[index].transform.localPosition.x;
            }

            TargetVector = vec;

            // 動いていい状態のものをセット
            IsTapMove = isTap;
            IsReleaseMove = !isTap;

            if (IsOnClick)
            {
                // ボタンをタップして当てられたとき
                if (0 < stageID)
                {
                    StartCoroutine(OpenWatch(index, stageID, isNotOpenWatch));
                }

                IsOnClick = false;
            }
        }
    }

    // ウオッチのカード開く・開始演出
    IEnumerator OpenWatch(int index, int stageID, bool isNotOpenWatch = false)
    {
        // マスク開始
        Singleton<HeaderManager>.Instance.SetMask(true);

        // 起動する
        IsOpenWatch = true;

        // 処理が終わるまで待つ
        while (IsTapMove)
        {
            yield return 0;
        }

        SetArchiveScale(false);

        Singleton<UserDataManager>.Instance.SetCurrentStageNumber(index);
        Singleton<UserDataManager>.Instance.SetCurrentStageID(stageID);
        SetActiveSelect(index);

        //短縮モード
        yield return new WaitForSeconds(0.5f);

        if (!isNotOpenWatch)
        {
            // タップできなくする
            Singleton<HeaderManager>.Instance.SetMenuButtonActive(false);

            // Backパネル
            BackPanel.SetActive(true);

            // ウォッチ表示
            WatchPanel.SetActive(true);

            PlaySe(SoundDefine.SeNumber.RadarOpen);

            yield return 0;

            // まずウォッチが開くまで
            bool loop = true;
            // Safety limit of 1800 frames, about 30 seconds at 60 fps, in case the watch_move
            // state is never reached.
            int loopEndCount = 30 * 60;
            while (loop)
            {
                AnimatorStateInfo state = WatchAnim.GetCurrentAnimatorStateInfo(0);
                if (state.nameHash == Animator.StringToHash("Base Layer.watch_move"))
                {
                    // Animator再生中
                    if (state.normalizedTime >= GameManager.AnimatorEndTime)
                    {
                        // アニメーション完了
                        loop = false;
                    }
                }

                {
                    // 強制離脱用
                    int count = --loopEndCount;
                    if (count <= 0)
                    {
                        loop = false;
                    }
                }

                yield return 0;
            }

            yield return 0;

            // With a detail controller present, the watch panel stays visible until that
            // controller reports IsInit.
            if (DetailController != null)
            {
                StartCoroutine(RunCloseYoukaiWatch());
            }
            else
            {
                WatchPanel.SetActive(false);
            }
        }

        // 詳細表示
        DetailController.gameObject.SetActive(true);
        DetailController.SetMaskObj(true);
        // The first callback moves to music select for this stage; the second closes the detail
        // and back panels, lifts the watch block and replays the stage-select music.
        DetailController.Init(this, MainCamera, stageID, () =>
        {//ボタン選択
            ChangeSceneMusicSelect(stageID);
            Singleton<HeaderManager>.Instance.SetMenuButtonActive(true);

        }, () =>
        {//戻るボタン
            DetailController.gameObject.SetActive(false);
            BackPanel.SetActive(false);

            Singleton<HeaderManager>.Instance.SetMenuButtonActive(true);
            IsOpenWatch = false;
            StageController.RePlayBgm();
        });

        IsOpenWatchEnd = true;
        Singleton<HeaderManager>.Instance.SetMask(false);
    }

    // 中所をアクティブにする
    public void SetActiveSelect(int index)
    {
        for (int i = 0; i < StageIcons.Count; i++)
        {
            StageIcons[i].SetActiveSelect(false);
        }
        SelectEffectPanel.SetActive(false);

        // セレクトエフェクトを指定位置に移動
        SelectEffectPanel.transform.localPosition = StageIcons[index].transform.localPosition;

        UserStage userStage = StageIcons[index].GetUserStage();
        Debug.Log("currentStageId: " + userStage.stage_id + ", state: " + userStage.state);

        // セレクトされたステージであれば選択エフェクトパネルを表示させる
        if (IsSelectStage(userStage.state))
        {
            StageIcons[index].SetActiveSelect(true);
            SelectEffectPanel.SetActive(true);
        }

        if (HardSelectEffectPanel != null)
        {
            HardSelectEffectPanel.SetActive((HardStageStartIconIndex < index) ? true : false);
        }
    }

    // 音楽選択画面への変更
    public void ChangeSceneMusicSelect(int stageId)
    {
        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            MusicSelectDelivery delivery = new MusicSelectDelivery();
            delivery.DeliveryType = MusicSelectDelivery.Type.LiveBattle;
            delivery.StageId = stageId;
            delivery.MusicId = Singleton<UserDataManager>.Instance.GetCurrentMusicNo();
            delivery.Difficulty = 1;
            delivery.SortNumber = Singleton<UserDataManager>.Instance.GetCurrentMusicSort();
            delivery.YoukaiAppealActivations = null;
            delivery.StageIconIndex = CurrentIconIndex;

            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, delivery, false, true, true, false, false);
        }
    }

    // 新しいステージが開いたときの演出
    IEnumerator OpenNewStage(List<int> indexList)
    {
        Stage addStageData = null;

        // MasterDataを取得
        foreach (int newStageID in NewStageIDs)
        {
            addStageData = StageDatabase.GetDataFromID(newStageID);
        }

        // 他の演出が落ち着くまで待つ
        while (!Singleton<GameSceneManager>.Instance.IsFadeFinished())
        {
            yield return 0;
        }

        // 移動を開始
        IsNextStageMoving = true;
        yield return 0;

        // 新しいステージが出るまでポイするスキを見せないようする
        while (IsNextStageMoving)
        {
            int nextStageNum = 0;

            // index順に動かす
            if (0 < indexList.Count)
            {
                nextStageNum = indexList[indexList.Count - 1];
                if (nextStageNum == StageIcons.Count)
                {
                    // ステージ最後のアイコンまで動かしたら動くのを止める
                    IsNextStageMoving = false;
                    yield return 0;
                }
            }
            else
            {
                IsNextStageMoving = false;
                yield return 0;
            }

            Vector3 vec = BasePanel.transform.localPosition;
            float targetVectorX = -StageIcons[nextStageNum].transform.localPosition.x;
            if (IsNextStageMoving)
            {
                if ((vec.x - NearIconDifference < targetVectorX) || (targetVectorX < vec.x + NearIconDifference))
                {
                    // The panel only moves left, toward more negative x, at NextStageMoveSpeedX
                    // per second until it reaches -iconX; the last icon gets a further
                    // LimitIconDifference offset.
                    vec.x -= NextStageMoveSpeedX * Time.deltaTime;

                    BasePanel.transform.localPosition = vec;
                    SetBg3DRotation(vec);

                    // 行き過ぎtargetVectorX以下になったら
                    if (BasePanel.transform.localPosition.x <= targetVectorX)
                    {
                        vec.x = targetVectorX;

                        // 最後の場合
                        if (nextStageNum == StageIcons.Count - 1)
                        {
                            vec.x = -StageIcons[nextStageNum].transform.localPosition.x - LimitIconDifference;
                        }

                        BasePanel.transform.localPosition = vec;
                        SetBg3DRotation(vec);

                        IsNextStageMoving = false;
                    }
                }
            }
            yield return 0;
        }

        // 指定のステージに移ったら
        // 新しいステージのArchiveを出現させる
        while (StageController.IsWaitAreaRelease)
        {
            yield return null;
        }

        while (!StageController.IsReadyScene || !StageController.IsInit || !Singleton<ScriptManager>.Instance.IsFinished() || Singleton<GameSceneManager>.Instance.IsChangingScene)
        {
            yield return 0;
        }

        for (int i = 0; i < indexList.Count; ++i)
        {
            int index = indexList[i];

            // 道を遷移させるか
            if (IsRootMoving && StageRoads[index].IsPlayEnable())
            {
                StageRoads[index].Play();
                yield return 0;
                while (!StageRoads[index].IsPlayEnd)
                {
                    yield return 0;
                }
            }

            // Slots whose effect was set up through Init(false) in SetEffect (states 3 and 6) get
            // the smoke reveal and are recorded as state 0; the others, such as state 4, show the
            // medal right away and are recorded as state 5.
            if (StageEffects[index].IsInit)
            {
                // 閉じてたStageIconを演出付きで開く
                PlaySe(SoundDefine.SeNumber.NewStageSmoke);

                // アレ
                if (StageEffects[index].Play())
                {
                    // タイミングを合わせるため
                    yield return new WaitForSeconds(0.5f);

                    StageIcons[index].SetActiveMedal(false, false, true);

                    while (!StageEffects[index].IsPlayEnd())
                    {
                        yield return 0;
                    }
                }

                StageStates.Add(0);
            }
            else
            {
                StageIcons[index].SetActiveMedal(true, true, false);
                StageStates.Add(5);
            }

            StageIDs.Add(NewStageIDs[i]);

            yield return 0;
        }

        // Waits for the server to store the collected states before any dialog opens.
        yield return StartCoroutine(RunSetStageStates());

        // エリア解放後の隠しステージダイアログ
        foreach(int index in indexList)
        {
            // Opens the hidden-stage dialog, after a one-second delay, when the stored stage has
            // category 3 and its StageNumber matches a revealed slot; IsOpenStageSelectDialog
            // blocks input until the dialog's close callback runs.
            if (addStageData.Category() == 3 && index == addStageData.StageNumber())
            {
                yield return new WaitForSeconds(1.0f);

                StageSelectDialogController controller = StageSelectDialogController.StartDialog();
                IsOpenStageSelectDialog = true;
                controller.CloseCallback = () =>
                {
                    IsOpenStageSelectDialog = false;
                };

                controller.InitOpenSecretDialog(addStageData);
            }
        }

        NewStageIDs.Clear();
        IsNewStageIndexList.Clear();

        // タップ禁止を解除
        IsNewStage = false;
        IsRootMoving = false;

        // マスク終了
        Singleton<HeaderManager>.Instance.SetMask(false);
    }

    // ステージ
    public void OnAreaSelectScene()
    {
        if (IsTapBan())
        {
            return;
        }

        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            AreaSelectDelivery areaSelectDelivery = new AreaSelectDelivery();
            areaSelectDelivery.DeliveryType = AreaSelectDelivery.Type.Stage;
            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.AreaSelect, areaSelectDelivery, false, true, true, false, false);
        }
    }

    // ホームに帰る
    public void OnBackScene()
    {
        if (IsTapBan())
        {
            return;
        }

        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Home, null, false, true, true, false, false);
        }
    }

    // 次のエリアへ
    // areaID は 現在登録されてるエリアID
    public void OnNextArea(int areaID)
    {
        if (IsTapBan())
        {
            return;
        }

        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            // 現在解放できる一番高いStageNumberを取得
            int stageNumber = 0;
            foreach (KeyValuePair<int, UserStage> pair in Singleton<UserDataManager>.Instance.MyStageTable)
            {
                Stage stageData = Database<Stage>.Get(pair.Value.stage_id);
                if (areaID == stageData.AreaId() &&
                    pair.Value.state != 2 &&
                    stageData.StageNumber() > stageNumber)
                {
                    stageNumber = stageData.StageNumber();
                }
            }

            // 現在解放できる範囲内で一番高いエリアを選ぶ
            ChangeArea(areaID, stageNumber);
        }
    }

    // 戻るエリアへ
    // areaID は 現在登録されてるエリアID
    public void OnPrevArea(int areaID)
    {
        if (IsTapBan())
        {
            return;
        }

        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            // Reenters the area at its category-2 stage, or at stage number 0 if the area has
            // none.
            List<Stage> list = StageDatabase.GetListForAreaID(areaID);
            Stage stageData = list.Find(x => x.Category() == 2);
            if (stageData != null)
            {
                ChangeArea(areaID, stageData.StageNumber());
            }
            else
            {
                ChangeArea(areaID, 0);
            }
        }
    }

    // エリアを変え、ステージ選択ページを再起動し再描写する
    private void ChangeArea(int areaID, int stageNumber)
    {
        if (areaID <= 0)
            return;

        Singleton<UserDataManager>.Instance.SetCurrentAreaID(areaID);
        Singleton<UserDataManager>.Instance.SetCurrentStageNumber(stageNumber);
        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.StageSelect, null, false, true, true, false, false);
    }

    /// <summary>
    /// Gathers every condition that blocks taps and scene buttons: multi-touch, Init not yet run,
    /// an automatic glide, an open watch, a pending reveal, or the reveal glide.
    /// </summary>
    public bool IsTapBan()
    {
        if (1 < Input.touchCount)
        {
            return true;
        }

        if (!IsInit)
        {
            return true;
        }

        // タップで動いているときは
        if (IsTapMove || IsReleaseMove)
        {
            return true;
        }

        // アイコンが開いているときは
        if (IsOpenWatch)
        {
            return true;
        }

        // 新しいステージらが開いているときは
        if (IsNewStage)
        {
            return true;
        }

        // 新しいステージ解放演出動いている間は
        if (IsNextStageMoving)
        {
            return true;
        }

        return false;
    }

    internal void PlaySe(SoundDefine.SeNumber number)
    {
        StageController.PlaySe(number);
    }

    // StageStateの更新
    private IEnumerator RunSetStageStates()
    {
        MessageQuestSetStageStates msg = new MessageQuestSetStageStates(new MessageQuestSetStageStates.MessageSendData()
        {
            stage_ids = StageIDs.ToArray(),
            states = StageStates.ToArray()
        }, null);

        // 通信エラー時の再通信も行う
        msg.IsRetryWithConnectionError = true;

        yield return StartCoroutine(msg.Send());
        if (!msg.IsSuccess)
        {
            // NOTE: 詰みなのでアプリ終了
            FatalError.ReportBreak(GameErrorCode.UserStageSaveFailed, "ステージ状態情報設定失敗");
            yield break;
        }

        MessageQuestSetStageStates.MessageReceiveData data = msg.ReceiveData
            as MessageQuestSetStageStates.MessageReceiveData;

        // UserStageの状態も更新
        Singleton<UserDataManager>.Instance.UpdateUserStages(data.user_stages);

        yield break;
    }

    internal Camera GetCamera()
    {
        return MainCamera;
    }

    internal void GrayOutImageForTutorial()
    {
        for (int i = 0; i < GrayOutImageListForTutorialList.Length; ++i)
        {
            if (GrayOutImageListForTutorialList[i] != null)
            {
                GrayOutImageListForTutorialList[i].color = GrayOutColor;
            }
        }
    }

    internal void SetActiveBackPanel(bool isActive)
    {
        BackPanel.SetActive(isActive);
    }

    /// <summary>
    /// A stage counts as multi-locked only when both of its previous stage IDs are non-zero.
    /// </summary>
    private bool IsStageMultiLock(Stage stage)
    {
        if (stage.PreviousStageId1() != 0 &&
            stage.PreviousStageId2() != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The first call for a stage records previous stage 1 against this icon slot, and the second
    /// call records previous stage 2. A third call for the same stage would overwrite slot 1.
    /// </summary>
    private void CreatePreStageIndex(Stage stage, int iconIndex)
    {
        int stageId = stage.Id();
        if (!MultiLockStages.ContainsKey(stageId))
        {
            // 前のステージ分を作る
            PreStageIndex[] pre = new PreStageIndex[2];

            UserStage preMusui = Singleton<UserDataManager>.Instance.GetUserStageData(stage.PreviousStageId1());
            bool isClear = IsStageClear(preMusui.state);

            pre[0] = new PreStageIndex
            {
                StageID = preMusui.stage_id,
                Index = iconIndex,
                IsClear = isClear
            };

            MultiLockStages.Add(stageId, pre);
        }
        else
        {
            UserStage preMusui = Singleton<UserDataManager>.Instance.GetUserStageData(stage.PreviousStageId2());
            bool isClear = IsStageClear(preMusui.state);

            MultiLockStages[stageId][1] = new PreStageIndex
            {
                StageID = preMusui.stage_id,
                Index = iconIndex,
                IsClear = isClear
            };

            Debug.Log("stageID: " + stageId);
            Debug.Log("pre1: stageID: " + MultiLockStages[stageId][0].StageID + ", index: " + MultiLockStages[stageId][0].Index + ", IsClear: " + MultiLockStages[stageId][0].IsClear);
            Debug.Log("pre2: stageID: " + MultiLockStages[stageId][1].StageID + ", index: " + MultiLockStages[stageId][1].Index + ", IsClear: " + MultiLockStages[stageId][1].IsClear);
        }
    }

    /// <summary>
    /// A multi-locked stage shows its road only when its own state is unlocked and the prerequisite
    /// stored for this icon slot is cleared; any other stage uses its unlock state alone.
    /// </summary>
    private void SetRoad(Stage stage, UserStage userStage, int iconIndex)
    {
        if (IsStageMultiLock(stage))
        {
            // stateLockに対応
            if (!IsStageUnlock(userStage.state))
            {
                StageRoads[iconIndex].Init(this, false);
                return;
            }

            // Finds which of the two slots belongs to this icon by comparing the stored icon
            // index.
            int preIndex = MultiLockStages[stage.Id()][0].Index == iconIndex ? 0 : 1;
            if (true == MultiLockStages[stage.Id()][preIndex].IsClear)
            {
                // かつ前のステージがクリアされていたら
                StageRoads[iconIndex].Init(this, true);
            }
            else
            {
                StageRoads[iconIndex].Init(this, false);
            }
            return;
        }

        if (IsStageUnlock(userStage.state))
        {
            StageRoads[iconIndex].Init(this, true);
        }
        else
        {
            StageRoads[iconIndex].Init(this, false);
        }
    }

    /// <summary>
    /// Queues the icon for the reveal sequence when its state is 3, 4 or 6. Only states 3 and 4
    /// request the road animation, and state 4 leaves the smoke effect uninitialised. A
    /// multi-locked copy whose prerequisite is not cleared is never queued.
    /// </summary>
    private void SetEffect(Stage stage, UserStage userStage, int iconIndex)
    {
        int stageID = stage.Id();

        if (IsStageMultiLock(stage))
        {
            int preIndex = (MultiLockStages[stageID][0].Index == iconIndex) ? 0 : 1;

            // 前のステージがクリアされていなければスルー
            if (MultiLockStages[stageID][preIndex].IsClear == false)
            {
                return;
            }
        }

        if (userStage.state == 3)
        {
            // 表示だけのエリアステージ出現対応
            StageEffects[iconIndex].Init(false);

            // 表示だけのアレが出た場合
            IsNewStageIndexList.Add(iconIndex);
            NewStageIDs.Add(stageID);
            IsNewStage = true;
            IsRootMoving = true;
        }
        else if (userStage.state == 4)
        {
            IsNewStageIndexList.Add(iconIndex);
            NewStageIDs.Add(stageID);
            IsNewStage = true;
            IsRootMoving = true;
        }
        else if (userStage.state == 6)
        {
            // 表示だけの隠しステージ出現対応
            StageEffects[iconIndex].Init(false);

            IsNewStageIndexList.Add(iconIndex);
            NewStageIDs.Add(stageID);
            IsNewStage = true;
            IsRootMoving = false;
        }
    }

    /// <summary>
    /// Unrecognised states are logged as errors and treated as locked.
    /// </summary>
    private bool IsStageUnlock(int state)
    {
        switch (state)
        {
            case 0:
            case 1:
            case 5:
            case 6:
                return true;
            case 2:
            case 3:
            case 4:
                return false;
            default:
                Debug.LogError("Error: userStage.state = " + state);
                return false;
        }
    }

    /// <summary>
    /// Only state 1 counts as cleared, so states 0, 5 and 6, which IsStageUnlock treats as
    /// unlocked, still count as not cleared here.
    /// </summary>
    private bool IsStageClear(int state)
    {
        return (state == 1);
    }

    private bool IsSelectStage(int state)
    {
        if (state == 0 ||
            state == 1 ||
            state == 6 ||
            state == 3)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks only at the area's first category-2 stage, and acts only when that stage is in state 1
    /// and both next-area objects are assigned. Showing the panel clears
    /// StageController.IsWaitAreaRelease, but only if the smoke effect starts; hiding sets it,
    /// which stops dragging and holds OpenNewStage.
    /// </summary>
    public IEnumerator RunSetNextAreaPanel(bool isActive)
    {
        List<Stage> stageList = StageDatabase.GetListForAreaID(Singleton<UserDataManager>.Instance.GetCurrentAreaID());
        for (int i = 0; i < stageList.Count; i++)
        {
            // 2はStage.CSVからAreaのカテゴリが2のため
            if (stageList[i].Category() == 2) 
            {
                UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(stageList[i].Id());
                if (userStage != null)
                {
                    if (userStage.state == 1)
                    {
                        // ステップアップを確認して、NextAreaPanelだけが表示されている場合の演出
                        if (NextAreaPanel != null && NextAreaPanelEffect != null)
                        {
                            if (isActive)
                            {
                                if (NextAreaPanelEffect != null)
                                {
                                    NextAreaPanelEffect.gameObject.SetActive(true);
                                    NextAreaPanelEffect.Init(false);

                                    // アレ
                                    if (NextAreaPanelEffect.Play())
                                    {
                                        // タイミングを合わせるため
                                        yield return new WaitForSeconds(0.5f);

                                        PlaySe(SoundDefine.SeNumber.NewStageSmoke);
                                        NextAreaPanel.SetActive(true);
                                        StageController.IsWaitAreaRelease = false;
                                    }
                                }
                            }
                            else
                            {
                                // 無理やり止める
                                StageController.IsWaitAreaRelease = true;
                                NextAreaPanel.SetActive(false);
                            }
                        }
                    }
                }
                break;
            }
        }

        yield break;
    }

    /// <summary>
    /// Keeps the watch panel on screen until the detail controller reports IsInit, then hides it.
    /// </summary>
    private IEnumerator RunCloseYoukaiWatch()
    {
        while (!DetailController.IsInit)
        {
            yield return null;
        }

        WatchPanel.SetActive(false);
    }
}
