/*
 * Runs the stage-select scene. Awake starts WaitInit, which requests three atlas categories, reads
 * the delivery data, waits for the atlases, builds the area prefab, runs Init and then waits for
 * the icons and for Init before setting IsReadyScene. Init starts at most one scenario, tried in
 * priority order: after the last boss, after losing to the last boss, a last-boss win state, the
 * result of the last live, then the area-start script or tutorial, then the whisper script.
 * IsInit, IsOpenEnemyInfo and the area-release flags are shared with the prefab controller and the
 * scene base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageSelectController : UseSceneBase
{
	[SerializeField]
	GameObject RootObject;

	/// <summary>
	/// Created once by CreatePrefab; a non-null value stops it from building a second copy.
	/// </summary>
	GameObject StageSelectPrefab;

    StageSelectPrefabBase PrefabBaseController;

	private readonly string PrefabPath = "Prefabs/StageSelect/";

	private readonly int StartAreaId = 1;
	/// <summary>
	/// With game clear state 2, this area loads the clear-version prefab.
	/// </summary>
	private readonly int LastAreaId = 8;
    private readonly string NewYouMaCityClearVerPrefabNameAffix = "GameClearVer";

    StageSelectDelivery ReceiveDeliveryData;

    public int CurrentAreaId { get; private set; }

    public bool IsInit { get; private set; }

    /// <summary>
    /// Static, so the value carries over to later instances of this controller within the same
    /// process.
    /// </summary>
    private static int ScenarioScriptNum = 0;
    private ScenarioScriptController ScriptController;
    private readonly string FilePath = "Test/ScriptData/StageSelectWhisper";

    private bool isPlayScenario = false;
    private string ScriptFileData;

    public bool IsOpenEnemyInfo;

    //ステージ選択用演出待ち
    public bool IsOpenAreaReleaseDialog { get; private set; }
    public bool IsWaitAreaRelease { get; set; }

    /// <summary>
    /// Setup does not happen here; it runs from Awake through WaitInit.
    /// </summary>
    protected override IEnumerator OnStart()
    {
        yield break;
    }

    private void Awake()
    {
        IsInit = false;
        StartCoroutine(WaitInit());
    }

    public override IEnumerator RestartScene()
    {
        // バグ防止でメインのBGMを鳴らす
        CreateSoundSourceBgmName(SoundDefine.BgmNameMainTheme);

        //ライブタイトルに戻る訳ではないので...しない
        yield break;
    }

    private IEnumerator WaitInit()
    {
        AtlasDataManager.Instance.Init(AtlasDataManager.Category.Instrument);
        AtlasDataManager.Instance.Init(AtlasDataManager.Category.ArtistCardS);
        AtlasDataManager.Instance.Init(AtlasDataManager.Category.StageSelect);

        // Called before CreatePrefab because an area-select delivery changes the current area ID,
        // which decides the prefab.
        GetDeliveryData();

        // Each check waits one frame until that category reports its load is done.
        while (!AtlasDataManager.Instance.IsInitEnd(AtlasDataManager.Category.Instrument))
        {
            yield return 0;
        }
        while (!AtlasDataManager.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS))
        {
            yield return 0;
        }
        while (!AtlasDataManager.Instance.IsInitEnd(AtlasDataManager.Category.StageSelect))
        {
            yield return 0;
        }

        CreatePrefab();
        Init();

        // Repeats every frame until each stage icon's medal Image has a sprite. The foreach stops
        // at the first icon without one.
        bool isLoop = true;
        while (isLoop)
        {
            foreach (StageSelectIconController button in PrefabBaseController.StageIcons)
            {
                isLoop = false;
                if (button.Medal.GetComponent<UnityEngine.UI.Image>().sprite == null)
                {
                    isLoop = true;
                    break;
                }
            }
            yield return 0;
        }

        HeaderManager.Instance.SetIsActiveHeader(true);
        // Waits for Init and, when enemy info was reopened, also for the prefab to report
        // IsOpenWatchEnd.
        while (!IsInit || ((!PrefabBaseController.IsOpenWatchEnd) && IsOpenEnemyInfo))
        {
            yield return 0;
        }
        IsReadyScene = true;
    }

    void Init()
    {
        //ロード終了時点でタッチを許可しない
        Input.multiTouchEnabled = false;

        // Both flags start false on each load; the area-release dialog sets and clears the first
        // one.
        IsOpenAreaReleaseDialog = false;
        IsWaitAreaRelease = false;

        //演出再生中フラグ
        bool startFlg = false;

        // Returning from the last-boss scene takes priority over the loss flag and the stored win
        // state.
        if (GameSceneManager.Instance.PrevSceneName == GameSceneName.LastBoss)
        {
            startFlg = ScriptManager.Instance.CheckScriptStart(GameSceneName.StageSelect, true, PrefabBaseController);
        }
        else if (LastBossDefine.IsLastBossLose)
        {
            // The flag is cleared right after the check, so the loss script is attempted only
            // once.
            startFlg = ScriptManager.Instance.CheckScriptStart(ScriptManager.ScriptTimingID.LiveAfterLose,
                        8, 813, GameSceneName.LastBoss);
            //演出を始めたらこのフラグはfalse
            LastBossDefine.IsLastBossLose = false;
        }
        else if(UserDataManager.Instance.GetCurrentLastBossState() == 2)
        {
            // The win state is reset to 0 and saved, so this branch runs once per win.
            startFlg = ScriptManager.Instance.CheckScriptStart(ScriptManager.ScriptTimingID.LiveAfterWin,
                8, 813, GameSceneName.LastBoss);
            //演出を始めたらこのフラグは初期化
            UserDataManager.Instance.SetCurrentLastBossState(0);
            //セーブ
            UserDataManager.Instance.Save();
        }

        // When a last-boss scenario starts, result scripts, the tutorial, the whisper and delivery
        // handling are all skipped.
        if (startFlg)
        {
            IsInit = true;
            return;
        }

        //戦闘から帰ってきた場合、戦闘結果に応じて演出
        if (GameSceneManager.Instance.PrevSceneName == GameSceneName.LiveResult
            || GameSceneManager.Instance.PrevSceneName == GameSceneName.None)
        {
            // Searches for the user record that matches both a stage of the current area and the
            // current stage ID.
            List<MasterData.Stage> currentStage = StageDatabase.GetListForAreaID(UserDataManager.Instance.GetCurrentAreaID());
            List<UserStage> userStageList = UserDataManager.Instance.GetUserStageList();

            for (int i = 0; i < currentStage.Count; i++)
            {
                MasterData.Stage stage = currentStage[i];
                for (int j = 0; j < userStageList.Count; j++)
                {
                    UserStage userStage = userStageList[j];
                    if (userStage.stage_id == stage.Id() && userStage.stage_id == UserDataManager.Instance.GetCurrentStageID())
                    {
                        //勝利
                        if (userStage.state == 1)
                        {
                            // The callback opens the area-release dialog only for boss stages in
                            // areas below 8. Closing it clears IsOpenAreaReleaseDialog and runs
                            // RunSetNextAreaPanel(true).
                            startFlg = ScriptManager.Instance.CheckScriptStart(ScriptManager.ScriptTimingID.LiveAfterWin, stage.AreaId(), stage.Id(), GameSceneName.StageSelect,()=>{

                                //ステージ解放演出 勝利後に始める
                                //エリア8では出ない
                                MasterData.Stage nowStage = Database<MasterData.Stage>.Get( stage.Id( ) );
                                if( stage.AreaId( ) < 8 && nowStage.Category( ) == (int)MasterDataDefineLabel.StageCategory.BOSS )
                                {
                                    DialogController dialog = null;
                                    IsOpenAreaReleaseDialog = true;
                                    dialog = DialogController.StartAreaReleaseDialog(() =>
                                    {
                                        dialog.CloseDialog();
                                        IsOpenAreaReleaseDialog = false;
                                        StartCoroutine(PrefabBaseController.RunSetNextAreaPanel(true));
                                    }, (stage.AreaId() + 1));
                                }
                            });

                            //解放演出
                            if (startFlg)
                            {
                                // When a win script starts, the next-area panel coroutine also
                                // starts at once with false.
                                StartCoroutine(PrefabBaseController.RunSetNextAreaPanel(false));
                            }
                        }
                        //敗北
                        else if (userStage.state == 0)
                        {
                            startFlg = ScriptManager.Instance.CheckScriptStart(ScriptManager.ScriptTimingID.LiveAfterLose, stage.AreaId(), stage.Id(), GameSceneName.StageSelect);
                        }

                        // Only the first matching record is used; the outer loop stops too once a
                        // script has started.
                        break;
                    }
                }
                if (startFlg)
                {
                    break;
                }
            }
        }

        //冒険開始時
        //    セリフかチュートリアル開始
        if (!startFlg)
        {
            // Area-start scripts are tried only when nothing above started. In the first area, a
            // script that starts also greys out the prefab for the tutorial.
            startFlg = ScriptManager.Instance.CheckScriptStart(GameSceneName.StageSelect, UserDataManager.Instance.GetCurrentAreaID());
            if (startFlg && UserDataManager.Instance.GetCurrentAreaID() == StartAreaId)
            {
	            PrefabBaseController.GrayOutImageForTutorial();
            }
            // セリフ: with no tutorial, the whisper plays (once a run)
            if (!startFlg)
            {
                LoadScriptFile();
                StartScript();
            }
        }

        // Coming back from music select reopens the enemy info for the selected icon.
        // IsOpenEnemyInfo then makes WaitInit also wait for IsOpenWatchEnd.
        if (ReceiveDeliveryData != null && ReceiveDeliveryData.DeliveryType == StageSelectDelivery.Type.MusicSelect)
        {

            IsOpenEnemyInfo = true;

            PrefabBaseController.SetActiveBackPanel(true);
            PrefabBaseController.OnClick(ReceiveDeliveryData.SelectedStageIconIndex,
	            UserDataManager.Instance.GetCurrentStageID(), true);

        }

        IsInit = true;
    }

    void OnDestroy()
    {
        // Restores multi-touch, which Init disabled for the whole scene.
        Input.multiTouchEnabled = true;
    }



    private void CreatePrefab()
    {
        if (StageSelectPrefab == null)
        {
            // An area ID of 0 is replaced with the first area before the master data lookup.
            if (UserDataManager.Instance.GetCurrentAreaID() == 0)
            {
                //０になるのはあり得ないからね。最初は１
                UserDataManager.Instance.SetCurrentAreaID(StartAreaId);
            }

            MasterData.Area AreaMainDb = Database<MasterData.Area>.Get(UserDataManager.Instance.GetCurrentAreaID());
            string prefabName = AreaMainDb.PrefabName();

            if (UserDataManager.Instance.GetGameClear() == 2
                && UserDataManager.Instance.GetCurrentAreaID() == LastAreaId)
            {
                prefabName += NewYouMaCityClearVerPrefabNameAffix;
            }

            // The prefab is parented first, then its local scale and position are reset, so it
            // sits at the root's origin at unit scale.
            StageSelectPrefab = Instantiate(Resources.Load(PrefabPath + prefabName)) as GameObject;
            StageSelectPrefab.transform.SetParent(RootObject.transform);
            StageSelectPrefab.transform.localScale = Vector3.one;
            StageSelectPrefab.transform.localPosition = Vector3.zero;

            PrefabBaseController = StageSelectPrefab.GetComponent<StageSelectPrefabBase>();
            PrefabBaseController.Init(this);
        }
    }

    void LoadScriptFile()
    {
        // The file is loaded only while the static counter is 0. A later controller instance keeps
        // ScriptFileData null, so StartScript does nothing for it.
        if (ScenarioScriptNum == 0)
        {
            object loadData = Resources.Load(FilePath, typeof(TextAsset));
            ScriptFileData = loadData.ToString();

            ScenarioScriptNum = 1;
        }
    }

    //ここからスクリプト開始
    void StartScript()
    {
        // The whisper script is parsed and run on a new child controller; isPlayScenario tracks it
        // until it ends.
        if (ScriptFileData != null)
        {
            ParsedScript script = ScriptParser.ParseScript(ScriptFileData);

            GameObject scriptController = ScenarioScriptController.CreateScenarioScriptController();
            scriptController.transform.SetParent(gameObject.transform);
            ScriptController = scriptController.GetComponent<ScenarioScriptController>();
            ScriptController.SetScript(script);
            ScriptController.StartScript();

            isPlayScenario = true;
        }
    }

    void Update()
    {
        if (isPlayScenario)
        {
            // Once the script controller reports it has ended, polling stops.
            if (ScriptController.IsEnd)
            {
                isPlayScenario = false;
            }
        }
    }

    internal void RePlayBgm()
    {
        CreateSoundSourceAndPlayBgm(SoundDefine.BgmNameMainTheme);
    }

    void GetDeliveryData()
    {
        // The `as` cast yields null for any other delivery type, and that skips all handling.
        ReceiveDeliveryData = GameSceneManager.Instance.DeliveryData as StageSelectDelivery;
        if (ReceiveDeliveryData != null)
        {
            // An area-select delivery stores the chosen area, resets the stage number to 0 and
            // saves at once.
            if (ReceiveDeliveryData.DeliveryType == StageSelectDelivery.Type.AreaSelect)
            {
                //ここで現在のエリアの情報を登録する。
                CurrentAreaId = ReceiveDeliveryData.SelectedAreaID;
                {
                    UserDataManager.Instance.SetCurrentStageNumber(0);
                }
                UserDataManager.Instance.SetCurrentAreaID(CurrentAreaId);
				UserSaveData.Save();
                
            }
            else if (ReceiveDeliveryData.DeliveryType == StageSelectDelivery.Type.MusicSelect)
            {

            }
        }
    }
}
