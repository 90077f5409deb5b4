/*
 * Drives the unit selection screen. On Awake it reads the hand-off data left in GameSceneManager
 * and waits for the StageSelect atlas. It then switches on one of three list controllers (normal,
 * rhythm or live battle), chosen by the delivery type, and waits until that controller's page
 * matches the user's saved unit number. The active controller is given this class's callbacks for
 * saving a unit name, tapping a youkai image and the shared tap lock, so IsTapBan gates input both
 * here and inside the scroll list. The back, settings, youkai-tap and play handlers each store the
 * current page as a 1-based unit number before leaving. Play first checks the unit's members and
 * sends a begin-live request, and only after the server succeeds does it build a LiveDelivery and
 * move to the rhythm or battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ユニット選択画面のコントローラー
/// </summary>
public class UnitSelectControllerNew: UseSceneBase 
{
	/// <summary>
	/// 画面初期化完了かどうか
	/// </summary>
	public bool IsInit { get; private set; }

	/// <summary>
	/// ユニット保存通信中かどうか
	/// </summary>
	public bool IsSaveUserUnit { get; private set; }
	
    /// <summary>
    /// 受け取ったデリバリー情報
    /// </summary>
    private UnitSelectDelivery ReceiveDeliveryData;

    //デリバリーから受け取った情報
    private UnitSelectDelivery.Type CurrentType;
    /// <summary>
    /// These fields hold copies of the delivery values, filled by GetDeliveryData before anything
    /// else in Init runs; the scene-change handlers later copy them into the next scene's delivery
    /// so the values carry over.
    /// </summary>
    private int DeliveryStageCode;
    private int DeliveryStageID;
    private int DeliveryStageIconIndex;
    private int DeliveryDifficulty;
    private int DeliverySortNumber;
    private int[] DeliveryYoukaiAppealActivations;
    private int DeliveryMusicId;
    private int DeliveryMusicScoreId;

    /// <summary>
    /// このシーンを呼んだ元のシーンと、その際受け取ったデリバリー情報を取得
    /// 
    /// 受け取った情報はデリバリー情報クラスに格納する
    /// </summary>
    private void GetDeliveryData()
    {
        //ReceiveDeliveryDataからそれぞれのデリバリーシーンで必要な情報を取る
        ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as UnitSelectDelivery;
        // The `as` cast yields null when no delivery was set or when it is of another type; in
        // that case the else branch falls back to the unspecified (normal) mode.
        if (ReceiveDeliveryData != null)
        {
            //デリバリーを解析して格納
            CurrentType = ReceiveDeliveryData.DeliveryType;
            // The delivery's Code field carries the music ID; the same value is later sent onward
            // as MusicId, Code and BgmNumber.
            DeliveryMusicId = ReceiveDeliveryData.Code;
            DeliveryStageCode = ReceiveDeliveryData.StageCode;
            DeliveryStageID = ReceiveDeliveryData.StageID;
            DeliveryStageIconIndex = ReceiveDeliveryData.SelectedStageIconIndex;
            DeliveryDifficulty = ReceiveDeliveryData.Difficulty;
            DeliverySortNumber = ReceiveDeliveryData.SortNumber;
            DeliveryYoukaiAppealActivations = ReceiveDeliveryData.YoukaiAppealActivations;
            // Init reads this to pick the starting page; the rhythm list controller treats a
            // negative value as "use the saved current unit".
            DeliveryDefaultSelectUnitNunber = ReceiveDeliveryData.DefaultSelectUnitNumber;
            DeliveryMusicScoreId = ReceiveDeliveryData.MusicScoreID;

        }
        else
        {
            //デリバリーがない場合は初期値
            CurrentType = UnitSelectDelivery.Type.UnspecifiedScene;
            // The stage icon index is not assigned in this branch and keeps its field default of
            // 0.
            DeliveryStageCode = 0;
            DeliveryStageID = 0;
            DeliveryDifficulty = 0;
            DeliverySortNumber = 0;
            // Three zeroed entries, so the handlers that forward this array always have an array
            // to pass on.
            DeliveryYoukaiAppealActivations = new int[3];
            // -1 means no starting page was requested by a previous screen.
            DeliveryDefaultSelectUnitNunber = -1;
            DeliveryMusicId = 0;
            DeliveryMusicScoreId = 0;
        }

    }



    /// <summary>
    /// 遷移前のデリバリーで指定された初期選択ユニット番号
    /// </summary>
	private int DeliveryDefaultSelectUnitNunber = -1;

    /// <summary>
    /// シーン再開時の処理
    /// </summary>
    public override IEnumerator RestartScene()
    {
        //デリバリーの取得
        ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as UnitSelectDelivery;
        //BGM始動
        CreateSoundSourceAndPlayBgm(SoundDefine.BgmNameUnitFormation);

        // A restart does not rerun GetDeliveryData or Init, so the cached Delivery fields and the
        // active list controller stay as they were on first entry.
        yield break;
    }

    /// <summary>
    /// Nothing happens here; the screen's setup is driven from Awake instead.
    /// </summary>
    protected override IEnumerator OnStart()
    {
        yield break;
    }


    /// <summary>
    /// Inspector references; Init switches all of these off and then turns on only those the
    /// current mode uses.
    /// </summary>
    [SerializeField]
    private GameObject UnitSelectNormalControllerObject; //普通の(ユニットコントローラー)
    [SerializeField]
    private GameObject UnitSelectEnsouControllerObject; //演奏の(ユニットコントローラー)
    [SerializeField]
    private GameObject UnitSelectLiveBattleControllerObject; //ライブバトルの(ユニットコントローラー)
    [SerializeField]
    private GameObject PlayButtonObject; //演奏開始ボタンのオブジェクト(演奏モードで利用)
    [SerializeField]
    private GameObject UnitSelectObject; //ユニット選択
    [SerializeField]
    private GameObject StageImageObjectRoot;    //ステージ画像のルートオブジェクト
    [SerializeField]
    private Image StageImage;    //ステージ画像
    [SerializeField]
    private GameObject CurrentStageSelectAchieveController;    //ステージ情報
    [SerializeField]
    private GameObject GuestYoukaiObjectRoot;   //お客妖怪のルートオブジェクトをまとめる親オブジェクト
    /// <summary>
    /// Update emulates a tap on this button when the hardware back key is pressed.
    /// </summary>
    [SerializeField]
    private Button CommonButtonViolet;
    /// <summary>
    /// 初期化開始
    /// </summary>
    void Awake()
    {
        // IsInit stays false until the Init coroutine finishes, which keeps IsTapBan returning
        // true and blocks every input handler during loading.
        IsInit = false;
        StartCoroutine(Init());
    }
    /// <summary>
    /// インスタンスの初期化
    /// </summary>
    /// <returns>The init.</returns>
    private IEnumerator Init()
    {
        // This must run first, because every branch below switches on CurrentType and the Delivery
        // fields it fills.
        GetDeliveryData();

        //このシーンで使うアトラスの読み込み
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.StageSelect);

        // Polls once per frame until the atlas category is ready; SetStageImage later reads
        // sprites from it in the live battle branch.
        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.StageSelect))
        {
            yield return null;
        }
        
        //全部非表示で初期化
        UnitSelectNormalControllerObject.SetActive(false);
        UnitSelectEnsouControllerObject.SetActive(false);
        UnitSelectLiveBattleControllerObject.SetActive(false);
        CurrentStageSelectAchieveController.SetActive(false);
        GuestYoukaiObjectRoot.SetActive(false);
        UnitSelectObject.SetActive(false);
        StageImageObjectRoot.SetActive(false);
        
        // Saved unit numbers are 1-based and list pages are 0-based; for example, a saved unit 3
        // means the page index to wait for is 2.
        int pageNum = Singleton<UserDataManager>.Instance.GetCurrentUnitNo() - 1;
        
        // Only these three types are handled. Each branch shows the matching list controller and
        // hands it this class's callbacks.
        if(CurrentType == UnitSelectDelivery.Type.UnspecifiedScene)
        {
			//普通の
			PlayButtonObject.SetActive(false);
			UnitSelectObject.SetActive(true);
			UnitSelectNormalControllerObject.SetActive(true);
			var normalController = UnitSelectNormalControllerObject.GetComponent<UnitSelectNormalController>();
			//デリバリー情報を格納場所に渡して後で呼んでもらう形にする
            normalController.Init(DeliveryDefaultSelectUnitNunber, SaveUserUnit, OnClickYoukaiImage, IsTapBan, SetIsTap);

            // Blocks until the controller's current page equals the page derived from the saved
            // unit number.
            while (normalController.GetPageIndex() != pageNum)
            {
                yield return null;
            }
        }
        else if(CurrentType == UnitSelectDelivery.Type.Rhythm)
        {
            //演奏の　（一切戦わない）
            PlayButtonObject.SetActive(true);
            UnitSelectObject.SetActive(true);
            UnitSelectEnsouControllerObject.SetActive(true);
			var ensouController = UnitSelectEnsouControllerObject.GetComponent<UnitSelectEnsouController>();
            
            // The rhythm list also receives the music and score IDs so it can show song details
            // and highlight members whose attribute or instrument matches.
            ensouController.Init(DeliveryDefaultSelectUnitNunber, DeliveryMusicId, DeliveryMusicScoreId, SaveUserUnit, OnClickYoukaiImage, IsTapBan, SetIsTap);

            while (ensouController.GetPageIndex() != pageNum)
            {
                yield return null;
            }
        }
        else if(CurrentType == UnitSelectDelivery.Type.LiveBattle)
        {
			//ライブバトルの
			PlayButtonObject.SetActive(true);
            // Only live battle shows the stage image, the guest youkai and the stage achievement
            // panel; UnitSelectObject is not switched on in this branch.
            StageImageObjectRoot.SetActive(true);
            GuestYoukaiObjectRoot.SetActive(true);
            CurrentStageSelectAchieveController.SetActive(true);
            CurrentStageSelectAchieveController.GetComponent<StageSelectAchieveController>().Init(DeliveryStageID);
            
			UnitSelectLiveBattleControllerObject.SetActive(true);
			var liveBattleController = UnitSelectLiveBattleControllerObject.GetComponent<UnitSelectLiveBattleController>();
			// Here the stage ID is passed in place of the music and score IDs used by the rhythm
			// branch.
			liveBattleController.Init(DeliveryDefaultSelectUnitNunber, DeliveryStageID, SaveUserUnit, OnClickYoukaiImage, IsTapBan, SetIsTap);
			while (liveBattleController.GetPageIndex() != pageNum)
			{
				yield return null;
			}
			
			// Called after the page wait; the sprite comes from the atlas loaded at the start of
			// Init.
			SetStageImage();
		}
        
        //ライブバトルの場合は妖怪の読み込み完了を待ち、
        //チュートリアル中なら画面をグレーアウトする
        if (IsLiveBattle())
        {
            //ライブ開始の最初のチュートリアル中か判定
            bool isPlayTutorial = Singleton<ScriptManager>.Instance.CheckScriptStart(GameSceneName.UnitSelect, false, null, null);
		    
			// The tutorial check has already been taken; this waits until the live battle
			// controller reports its centre, left and right loads as complete.
			UnitSelectLiveBattleController liveBattleController = UnitSelectLiveBattleControllerObject.GetComponent<UnitSelectLiveBattleController>();
		    while (!liveBattleController.IsCenterLoadEnd || !liveBattleController.IsLeftLoadEnd || !liveBattleController.IsRightLoadEnd)
		    {
		        yield return 0;
		    }

		    if (isPlayTutorial)
            {
                GrayOutImageForTutorial();
            }
        }
        
        // Both flags are set last. IsInit is the one that lifts the input lock in IsTapBan.
        IsReadyScene = true;
        IsInit = true;
    }

    /// <summary>
    /// The area ID is inserted after the literal 0, so area 3 gives StageAreaTitle_03 and area 12
    /// gives StageAreaTitle_012.
    /// </summary>
    private readonly string StageSelectImagePath = "StageAreaTitle_0{0}";
    private void SetStageImage()
    {
        // The stage master row supplies the area ID used to build the sprite name.
        var stage = Database<MasterData.Stage>.Get(DeliveryStageID);
        var areaID = stage.AreaId();
        
        var spritePath = string.Format(StageSelectImagePath, areaID.ToString());
        StageImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, spritePath);
    }

    /// <summary>
    /// 戻るボタンが押された
    /// </summary>
    public void OnBackScene()
    {
        // Ignored while input is locked; see IsTapBan.
        if (IsTapBan())
        {
            return;
        }
        
        // 選択した番号を保存
        int unitNo = GetSelectPageIndex();
        // The page index is stored back as a 1-based unit number so the next visit to this screen
        // opens on the same unit.
        Singleton<UserDataManager>.Instance.SetCurrentUnitNo(unitNo + 1);
        Singleton<UserDataManager>.Instance.Save();
        
        // The unit number is saved even when a scene load is already in progress; only the
        // transition is skipped.
        if(!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            //シーン遷移中でなければ戻る
            if (CurrentType == UnitSelectDelivery.Type.UnspecifiedScene)
            {
                //前のシーンが楽曲選択ならば
                if (Singleton<GameSceneManager>.Instance.GetPrevSceneName(true) == GameSceneName.MusicSelect)
                {

                    //保存しておいた楽曲選択のデリバリーで戻る
                    Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, Singleton<GameSceneManager>.Instance.MusicSelectDeliveryData, false, true, true);

                }
                else
                {
                    //前に戻る
                    Singleton<GameSceneManager>.Instance.ChangePreSceneAndOpenMenu();
                }
            }
            else
            {
                //音楽関係に戻る場合は、デリバリー情報が復帰しないケースがあるので新規に作成して送る
                MusicSelectDelivery sendMusicSelectDelivery = new MusicSelectDelivery();
                // A fresh MusicSelectDelivery is built from the cached fields, and any type other
                // than live battle is sent back as rhythm.
                if(CurrentType == UnitSelectDelivery.Type.LiveBattle)
                {
                    sendMusicSelectDelivery.DeliveryType = MusicSelectDelivery.Type.LiveBattle;
                }
                else
                {
                    sendMusicSelectDelivery.DeliveryType = MusicSelectDelivery.Type.Rhythm;
                }
                // Copies the menu-scene-change flag from the scene manager's current delivery.
                sendMusicSelectDelivery.IsMenuSceneChange = Singleton<GameSceneManager>.Instance.DeliveryData.IsMenuSceneChange;
                sendMusicSelectDelivery.StageId = DeliveryStageID;
                sendMusicSelectDelivery.StageIconIndex = DeliveryStageIconIndex;
                sendMusicSelectDelivery.MusicId = DeliveryMusicId;
                sendMusicSelectDelivery.SortNumber = DeliverySortNumber;
                sendMusicSelectDelivery.Difficulty = DeliveryDifficulty;
                sendMusicSelectDelivery.YoukaiAppealActivations = DeliveryYoukaiAppealActivations;
                
                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, sendMusicSelectDelivery, false, true, true);
            }
            
        }
    }

    /// <summary>
    /// 設定ボタンを押した時
    /// </summary>
    public void OnTapSettingButton()
    {
        if (IsTapBan())
        {
            return;
        }
        
        // IsClickSetting locks input through IsTapBan while this handler runs. It is cleared at
        // the end whether or not a scene change was started.
        IsClickSetting = true;

        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            // 選択した番号を保存
            int unitNo = GetSelectPageIndex();
            Singleton<UserDataManager>.Instance.SetCurrentUnitNo(unitNo + 1);
            Singleton<UserDataManager>.Instance.Save();
            
            //次のシーンのデリバリー情報を作成
            var sendUnitFormationDelivery = new UnitFormationDelivery();
            if (CurrentType == UnitSelectDelivery.Type.LiveBattle)
            {
                sendUnitFormationDelivery.DeliveryType = UnitFormationDelivery.Type.LiveBattle;
                // Only the live battle case forwards the stage icon index.
                sendUnitFormationDelivery.SelectedStageIconIndex = DeliveryStageIconIndex;
            }
            else if (CurrentType == UnitSelectDelivery.Type.Rhythm)
            {
                sendUnitFormationDelivery.DeliveryType = UnitFormationDelivery.Type.Rhythm;
            }
            else
            {
                sendUnitFormationDelivery.DeliveryType = UnitFormationDelivery.Type.UnspecifiedScene;
            }
            // Null-checked because this handler also serves the normal mode, which can be entered
            // with no delivery.
            if (Singleton<GameSceneManager>.Instance.DeliveryData != null)
            {
                sendUnitFormationDelivery.IsMenuSceneChange = Singleton<GameSceneManager>.Instance.DeliveryData.IsMenuSceneChange;
            }
            // All the remaining values are forwarded unchanged from those cached when the screen
            // opened.
            sendUnitFormationDelivery.Code = DeliveryMusicId;
            sendUnitFormationDelivery.MusicScoreId = DeliveryMusicScoreId;
            sendUnitFormationDelivery.StageCode = DeliveryStageCode;
            sendUnitFormationDelivery.StageID = DeliveryStageID;
            sendUnitFormationDelivery.Difficulty = DeliveryDifficulty;
            sendUnitFormationDelivery.SortNumber = DeliverySortNumber;
            sendUnitFormationDelivery.YoukaiAppealActivations = DeliveryYoukaiAppealActivations;

            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.UnitFormation, sendUnitFormationDelivery, false, true, true);
        }
        IsClickSetting = false;
    }

    //ライブ開始した瞬間でボタンが押せるか判断するために使うフラグ
    private bool IsBeginLive = false;

    /// <summary>
    /// 演奏を開始ボタンを押された時
    /// </summary>
    public void OnPlay()
    {
        if (IsTapBan())
        {
            return;
        }

        // Set before any check so that IsTapBan blocks further taps. It is cleared again if the
        // member check fails here or the begin-live request fails.
        IsBeginLive = true;

		// 選択した番号を保存
		var pageNum = GetSelectPageIndex();
        // The unit number is saved 1-based even when the live is then refused.
        Singleton<UserDataManager>.Instance.SetCurrentUnitNo(pageNum + 1);
        Singleton<UserDataManager>.Instance.Save();
        //選択したユニット
        UserUnit userUnitData = Singleton<UserDataManager>.Instance.GetUserUnit(pageNum + 1);

        //ユニット所属の妖怪が全員存在するかチェック
        bool isYoukaiListCompleted = true;
        // Each member ID must be positive and belong to a youkai the user owns, and the first
        // failure stops the loop. An empty ID array passes the check.
        for (int j = 0; j < userUnitData.user_youkai_ids.Length; ++j)
        {
            //不正な値なら中止
            if (userUnitData.user_youkai_ids[j] <= 0)
            {
                isYoukaiListCompleted = false;
                break;
            }

            //ユニットの所属妖怪を所持していなければ中止
            if (Singleton<UserDataManager>.Instance.GetUserYoukai(userUnitData.user_youkai_ids[j]) == null)
            {
                isYoukaiListCompleted = false;
                break;
            }
        }
        
        //妖怪確認が通ったらライブ開始
        if (isYoukaiListCompleted)
        {
            // The scene change happens inside CoOnPlay after the server call, so IsBeginLive stays
            // true until then.
            StartCoroutine(CoOnPlay());
        }
        else
        {
            // Unlocks input so the player can choose another unit.
            IsBeginLive = false;
        }
    }

    public void OnChangeScene(int userYoukaiID)
    {
        if (IsTapBan())
        {
            return;
        }
    }

    //シーン遷移のタイミングを制御
    private bool IsClickSetting = false;
    /// <summary>
    /// List controllers and items set this through SetIsTap while an item is being touched.
    /// </summary>
    private bool IsTap = false;

    /// <summary>
    /// 入力制御をするかどうか
    /// </summary>
    /// <returns><c>true</c>入力制御 <c>false</c>入力解除.</returns>
    public bool IsTapBan()
    {
        // Input is locked when any of these holds, checked in order: still loading, a live is
        // starting, settings was pressed, a list item is touched, or more than one finger is down.
        if (!IsInit) 
        {
            return true;
        }
        
        if(IsBeginLive)
        {
            return true;
        }
        

        if (IsClickSetting)
        {
            return true;   
        }
        if (IsTap)
        {
            return true;
        }

        // Two or more simultaneous touches lock input; a single touch does not.
        bool isTap = Input.touchCount > 1;
        
        if (isTap) 
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// リストアイテムをタップしているかどうか
    /// </summary>
    /// <param name="isTap"></param>
    public void SetIsTap(bool isTap)
    {
        IsTap = isTap;
    }

    IEnumerator CoOnPlay()
    {
        //ライブ前メッセージ
        yield return StartCoroutine(RunBeginLive());
        // RunBeginLive clears IsBeginLive when the server request fails, which ends this coroutine
        // here with no scene change.
        if (!IsBeginLive)
        {
            yield break;
        }
        Singleton<GameManager>.Instance.ResetIngameSetting();

        var sendDeliveryData = new LiveDelivery();
        
        // Atlas and image caches are released before leaving for the live scene.
        Singleton<AtlasDataManager>.Instance.AllEnd();
        Singleton<ImageDataManager>.Instance.AllEnd();

        // ユーザーデータにミュージックナンバー保存
        Singleton<UserDataManager>.Instance.SetCurrentMusicNo(DeliveryMusicId);
        // ユーザーデータに難易度を保存
        Singleton<UserDataManager>.Instance.SetCurrentDifficulty(DeliveryDifficulty);

        
        // 選択した番号を保存
        int pageNum = this.GetSelectPageIndex();

        //---------------------------------------
        //ユニットから送るチームメンバー
        //---------------------------------------
        UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnit(pageNum + 1);
        // Holds the resolved objects for each member in unit order; they go into the delivery and
        // into the appeal activation calculation.
        List<UserYoukai> userYoukais = new List<UserYoukai>();
        for (int i = 0; i < userUnit.user_youkai_ids.Length; ++i)
        {
            UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(userUnit.user_youkai_ids[i]);
            userYoukais.Add(userYoukai);
        }

        //--------
        //ライブにわたすデリバリー情報を生成する
        //--------
        int unitNumber = pageNum;
        
        //戦闘対象の妖怪達
        int[] _UserYoukaiIds = Singleton<UserDataManager>.Instance.GetUserUnitList()[unitNumber].user_youkai_ids;
        sendDeliveryData.UserYoukaiIds = _UserYoukaiIds;
        
        // 楽曲
        sendDeliveryData.BgmNumber = DeliveryMusicId;
        
        // ステージ
        sendDeliveryData.StageID = DeliveryStageID;

        //メッセージ通信
        sendDeliveryData.TransactionID = TransactionID;
        // These three lists were filled by RunBeginLive from the server reply, which must have
        // succeeded to reach this point.
        sendDeliveryData.UserYoukais = userYoukais.ToArray();               //妖怪たち
        sendDeliveryData.AudienceYoukaiIds = AudienceYoukaiIds.ToArray();   //ゲスト妖怪
        sendDeliveryData.AudienceYoukaiLevels = AudienceYoukaiLevels.ToArray();
        
        // 難易度保存
        sendDeliveryData.difficulty = DeliveryDifficulty;

        // ボスStageかどうかを保存
        sendDeliveryData.isGuestBoss = IsBoss();
        
        // 戦闘系かどうか
        sendDeliveryData.IsAttackMode = IsLiveBattle(); 
            
        // 妖怪のアピール発動状態
        sendDeliveryData.YoukaiAppealActivations = 
            Singleton<GameManager>.Instance.GetYoukaiAppealActivations(IsLiveBattle(), DeliveryMusicId, userYoukais);
        
        // ライブドロップアイテムリスト
        sendDeliveryData.DropItemIDs = DropItemIDs.ToArray(); 
        
        GameSceneName nextSceneName;
        // The attack-mode flag, taken from the live battle type, decides the next scene.
        if(!sendDeliveryData.IsAttackMode)
        {
            nextSceneName = GameSceneName.LiveRhythm;
        }
        else
        {
            nextSceneName = GameSceneName.LiveBattle;
        }
        
        Singleton<GameSceneManager>.Instance.ChangeScene(nextSceneName, sendDeliveryData, false, true, true, true);
    }
    
    /// <summary>
    /// Boss status comes from the first guest youkai's master BossFlag when the server sent any
    /// guests. Otherwise it compares the stage master's category against 2.
    /// </summary>
    internal bool IsBoss()
    {
        var isBoss = false;
        if (AudienceYoukaiIds != null && 0 < AudienceYoukaiIds.Count)
        {
            // Only the first guest is checked. After RunBeginLive this may be the replaced ID.
            var youkai = Database<MasterData.AudienceYoukai>.Get(AudienceYoukaiIds[0]);					
            isBoss = (youkai.BossFlag() != 0);
        }
        else
        {
            var stage = Database<MasterData.Stage>.Get(DeliveryStageID);
            isBoss = (stage.Category() == 2);
        }

        return isBoss;
    }


    // ライブ開始の受信データ
    private string TransactionID = string.Empty;
    /// <summary>
    /// Set only by a successful RunBeginLive and null until then.
    /// </summary>
    private List<int> AudienceYoukaiIds;
    private List<int> AudienceYoukaiLevels;
    private List<int> DropItemIDs;

    IEnumerator RunBeginLive()
    {
        MessageQuestBeginLive.MessageSendData sendData = new MessageQuestBeginLive.MessageSendData();

        // ライブバトルでない場合はストーリーでやっているので常に101番を渡すようにする
        if (!IsLiveBattle() && DeliveryStageID == 0)
        {
            // This overwrites the cached field, so the LiveDelivery StageID built later also
            // carries 101.
            DeliveryStageID = 101;
        }
		
		// The score is looked up by music ID and difficulty, and its ID is what the server
		// receives.
		var musicScore = MusicScoreDatabase.GetMusicIDAndDifficulty(DeliveryMusicId, (Difficulty)DeliveryDifficulty);
		
		// For stage 813 with last boss state 1, the score lookup uses music 51 instead of the
		// delivered music.
		if (DeliveryStageID == 813 && Singleton<UserDataManager>.Instance.GetCurrentLastBossState() == 1)
		{
			musicScore = MusicScoreDatabase.GetMusicIDAndDifficulty(51, (Difficulty)DeliveryDifficulty);
		}
		
        sendData.stage_id = DeliveryStageID;
        sendData.music_score_id = musicScore.Id();
        // 選択した番号を保存
        sendData.unit_no = GetSelectPageIndex() + 1;

        var msg = new MessageQuestBeginLive(sendData, null);
        // Enables the message layer's retry on connection errors before the request is sent.
        msg.IsRetryWithConnectionError = true;
        
        yield return StartCoroutine(msg.Send());

        // On failure the error is reported and IsBeginLive is cleared, which stops CoOnPlay and
        // unlocks input.
        if (!msg.IsSuccess)
        {
            FatalError.ReportBreak(GameErrorCode.LiveBeginFailed, "ライブ開始失敗");
            IsBeginLive = false;
        }
        else
        {

	        var receiveData = msg.ReceiveData as MessageQuestBeginLive.MessageReceiveData;

	        // User data from the reply is applied with the server time before the live fields are
	        // stored.
	        Singleton<UserDataManager>.Instance.SetUserData(receiveData.user, msg.ServerTime);
	        TransactionID = receiveData.transaction_id;
            //観客妖怪
			AudienceYoukaiIds = receiveData.audience_youkai_ids;
      
			//ラストボスの状態によってゲスト妖怪を差し替え
			if (DeliveryStageID == 813 && Singleton<UserDataManager>.Instance.GetCurrentLastBossState() == 1)
			{
				// This writes into the list received from the server, so it needs at least one
				// guest ID to be present.
				AudienceYoukaiIds[0] = 104;
			}
			else if (DeliveryStageID == 823 && Singleton<UserDataManager>.Instance.GetCurrentHardLastBossState() == 1)
			{
				AudienceYoukaiIds[0] = 113;
			}
		
	        AudienceYoukaiLevels = receiveData.audience_youkai_levels;
	        DropItemIDs = receiveData.drop_item_ids;
        }
    }

    /// <summary>
    /// The callback handed to the list controllers. It starts the save coroutine and returns at
    /// once.
    /// </summary>
    private void SaveUserUnit(int unitNo, string name)
    {
        StartCoroutine(RunSaveUserUnit(unitNo, name));
    }

    private IEnumerator RunSaveUserUnit(int unitNo, string name)
    {
        // A second save started while one is in flight is dropped rather than queued.
        if (IsSaveUserUnit)
        {
            yield break;
        }
        IsSaveUserUnit = true;

        var unitData = Singleton<UserDataManager>.Instance.GetUserUnit(unitNo);

        var messageSendData = new MessageYoukaiSaveUserUnit.MessageSendData();
        // The unit number and member IDs come from local data; only the name comes from the
        // caller.
        messageSendData.unit_no = unitData.unit_no;
        messageSendData.name = name;
        messageSendData.user_youkai_ids = unitData.user_youkai_ids;

        var msg = new MessageYoukaiSaveUserUnit(messageSendData, null);
        msg.IsRetryWithConnectionError = true;

        yield return StartCoroutine(msg.Send());

        if (!msg.IsSuccess)
        {
            FatalError.ReportBreak(GameErrorCode.UserUnitSaveFailed, "ユニット情報保存失敗");
            IsSaveUserUnit = false;
        }
        else
        {
            var receiveData = msg.ReceiveData as MessageYoukaiSaveUserUnit.MessageReceiveData;
            // The server's copy of the unit replaces the local one and is then written to storage.
            Singleton<UserDataManager>.Instance.UpdateUserUnit(receiveData.user_unit);
            Singleton<UserDataManager>.Instance.Save();
        }
        // Cleared on both paths so the next save can start.
        IsSaveUserUnit = false;
    }

    public override IEnumerator OnEnd(string nextScene)
    {
        yield break;
    }

    /// <summary>
    /// 戦闘モードかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsLiveBattle()
    {
        return CurrentType == UnitSelectDelivery.Type.LiveBattle;
    }

    /// <summary>
    /// 現在選択中のページを取得
    /// </summary>
    /// <returns></returns>
    private int GetSelectPageIndex()
    {
        // Returns 0 when the type matches none of the three modes; otherwise it returns the active
        // controller's 0-based page.
        int unitNo = 0;

        if(CurrentType == UnitSelectDelivery.Type.UnspecifiedScene)     //通常
        {
            //現在表示されているページ番号
            unitNo = UnitSelectNormalControllerObject.GetComponent<UnitSelectNormalController>().GetPageIndex();

        }
        else if(CurrentType == UnitSelectDelivery.Type.Rhythm)  //演奏
        {
            unitNo = UnitSelectEnsouControllerObject.GetComponent<UnitSelectEnsouController>().GetPageIndex();
        }
        else if(CurrentType == UnitSelectDelivery.Type.LiveBattle)  //ライブバトル
        {
            unitNo = UnitSelectLiveBattleControllerObject.GetComponent<UnitSelectLiveBattleController>().GetPageIndex();
        }

        return unitNo;
    }

    /// <summary>
    /// 妖怪画像が押された
    /// </summary>
    private void OnClickYoukaiImage(int userYoukaiID)
    {
        //二重タップ対策
        if (IsTapBan())
        {
            return;
        }

        // Saves and builds the delivery as OnTapSettingButton does, except that the stage icon
        // index and menu flag are not forwarded and IsClickSetting is not set.
        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            // 選択した番号を保存
            int unitNo = GetSelectPageIndex();
            Singleton<UserDataManager>.Instance.SetCurrentUnitNo(unitNo + 1);
            Singleton<UserDataManager>.Instance.Save();
            
            //次のシーンのデリバリー情報を作成
            var sendUnitFormationDelivery = new UnitFormationDelivery();
            if (CurrentType == UnitSelectDelivery.Type.LiveBattle)
            {
                sendUnitFormationDelivery.DeliveryType = UnitFormationDelivery.Type.LiveBattle;
            }
            else if (CurrentType == UnitSelectDelivery.Type.Rhythm)
            {
                sendUnitFormationDelivery.DeliveryType = UnitFormationDelivery.Type.Rhythm;
            }
            else
            {
                sendUnitFormationDelivery.DeliveryType = UnitFormationDelivery.Type.UnspecifiedScene;
            }
            sendUnitFormationDelivery.Code = DeliveryMusicId;
            sendUnitFormationDelivery.MusicScoreId = DeliveryMusicScoreId;
            sendUnitFormationDelivery.StageCode = DeliveryStageCode;
            sendUnitFormationDelivery.StageID = DeliveryStageID;
            sendUnitFormationDelivery.Difficulty = DeliveryDifficulty;
            sendUnitFormationDelivery.SortNumber = DeliverySortNumber;
            sendUnitFormationDelivery.YoukaiAppealActivations = DeliveryYoukaiAppealActivations;
            
            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.UnitFormation, sendUnitFormationDelivery, false, true, true);
        }
    }
    
    /// <summary>
    /// Images tinted when the first-live tutorial starts; null entries are skipped.
    /// </summary>
    [SerializeField] private Image[] GrayOutImageListForTutorialList;
    /// <summary>
    /// Multiplies each image's colour down to about 65% brightness (166 of 255) while keeping full
    /// opacity.
    /// </summary>
    private readonly Color32 GrayOutColor = new Color32(166, 166, 166, 255);
    private void GrayOutImageForTutorial()
    {
        for (int i = 0; i < this.GrayOutImageListForTutorialList.Length; ++i)
        {
            if (GrayOutImageListForTutorialList[i] != null)
            {
                GrayOutImageListForTutorialList[i].color = GrayOutColor;
            }
        }
    }
    
    //入力制御
    void Update()
    {
        // The back key becomes a tap on CommonButtonViolet only when no scene change is running,
        // input is not locked, no script is running and no achievement dialog is open.
        if (cTouchUtil.IsBackKeyDown())
        {
            if (!Singleton<GameSceneManager>.Instance.IsChangingScene)
            {
                if (!IsTapBan())
                {
                    // APPSTORE規定対応
                    // スクリプト実行中は戻るボタンを無効にする
                    if (Singleton<ScriptManager>.Instance.IsFinished())
                    {
                        if (!Singleton<HeaderManager>.Instance.IsShowAchieveDialog())
                        {
                            cTouchUtil.EmulateTapButton(this.CommonButtonViolet);
                        }
                    }
                }
            }
        }
    }
}
