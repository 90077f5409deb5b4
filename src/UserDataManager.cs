/*
 * Keeps the player's save state in memory as one singleton instance and moves it between the
 * program and the UserSaveData store. Load reads one save slot entry by entry through the Set*
 * methods, which clear and refill id-keyed dictionaries. Save writes everything back to the slot
 * taken from MySaveNo and then persists it, and DeleteSaveData removes the same entries. Between
 * those calls, Update* methods merge incoming records into the tables, usually adding unknown keys
 * and replacing known ones, while list getters hand out fresh lists of the table values. Helpers
 * such as SetTutorialGetYoukais and AddExpUserYoukai rebuild youkai and unit records from master
 * databases.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Instance access comes from the Singleton base. Before Load runs, every table is empty and most
/// numbers are 0.
/// </summary>
public class UserDataManager : Singleton<UserDataManager> {
    //シングルトン対象クラス
    #region チュートリアル用仮変数
    private int MyTutorialSequence = 0;             //チュートリアルシーケンス
    //現在処理中のチュートリアルシーケンスを取得
    internal int CurrentMyTutorialSequence {
        get {
            // A positive override wins. Zero (the starting value) or any negative value falls back
            // to the sequence stored in MyData. Example: with override 0 and tutorial_sequence 4
            // the result is 4; with override 7 it is 7.
            if(0 < MyTutorialSequence) {
                return MyTutorialSequence;
            }
            return MyData.tutorial_sequence;
        }
        private set {
            MyTutorialSequence = value;
        }
    }
    //現在のチュートリアルシーケンスを指定したチュートリアルシーケンス状態にセットする
    public void SetMyTutorialSequence(int tutorialSequenceID) {
        // Only the local override changes; MyData.tutorial_sequence is untouched, and Save never
        // writes this override, so it resets to 0 on a fresh instance.
        CurrentMyTutorialSequence = tutorialSequenceID;
    }
    #endregion
    #region プロパティ
    /// <summary>
    /// ユーザーID
    /// </summary>
    /// <value>The my user I.</value>
    internal int MyUserID {
        get;
        private set;
    }
    /// <summary>
    /// 保存先番号
    /// </summary>
    /// <value>The my save no.</value>
    internal int MySaveNo {
        get;
        private set;
    }
    /// <summary>
    /// 表示中称号ID
    /// </summary>
    /// <value>The my honorific I.</value>
    internal int MyHonorificID {
        get;
        private set;
    }
    /// <summary>
    /// ユーザーデータ
    /// </summary>
    /// <value>The my user data.</value>
    internal UserData MyData {
        // SetUserData replaces this object as a whole. The empty instance made in the constructor
        // keeps GetYMoney, GetHitodama and IsTutorial from dereferencing null before Load.
        get;
        private set;
    }
    
    /// <summary>
    /// 有料YMoney
    /// </summary>
    /// <value>The my premium ymoney.</value>
    internal int MyPremiumYmoney {
        // Only SetUserPremiumYmoney assigns this. Load and Save never touch it, so it stays 0
        // until a caller sets it, and GetYMoney adds it to the free amount.
        get;
        private set;
    }
    /// <summary>
    /// ゲラポ
    /// </summary>
    /// <value>The my gera point.</value>
    internal int MyGeraPoint {
        // Every write ends in SetGeraPoint, which clamps to the MAX_GERAPOINT_COUNT constant. The
        // raw sum inside AddGeraPoint is clamped straight away.
        get;
        private set;
    }
    /// <summary>
    /// カテゴリアイテム
    /// </summary>
    /// <value>The my items.</value>
    internal IDictionary<int, UserItem> MyItemTable {
        // Keyed by item_id. Entries that UpdateUserItems adds are Master-category items only,
        // because Gerapo entries become gera points instead.
        get;
        private set;
    }
    /// <summary>
    /// ユーザー楽曲
    /// </summary>
    /// <value>The my musics.</value>
    internal IDictionary<int, UserMusic> MyMusicTable {
        // Keyed by music_id, which Load rebuilds from each saved value.
        get;
        private set;
    }
    /// <summary>
    /// ユーザー楽曲データ
    /// </summary>
    /// <value>The my music datas.</value>
    internal IDictionary<int, UserMusicData> MyMusicDataTable {
        // Keyed by music_id. It is read and written without a save type, unlike most other tables.
        get;
        private set;
    }
    /// <summary>
    /// ユーザー楽譜
    /// </summary>
    /// <value>The my music scores.</value>
    internal IDictionary<int, UserMusicScore> MyMusicScoreTable {
        // Keyed by music_score_id. The update methods also adjust possession_state on the way in.
        get;
        private set;
    }
    /// <summary>
    /// ユーザー妖怪
    /// </summary>
    /// <value>The my youkai.</value>
    internal IDictionary<int, UserYoukai> MyYoukaiTable {
        // Keyed by the per-user id, not by youkai_id. Lookups by youkai_id have to scan the
        // values.
        get;
        private set;
    }
    /// <summary>
    /// ユーザーメダル
    /// </summary>
    /// <value>The my medals.</value>
    internal IDictionary<int, UserMedal> MyMedalTable {
        // Keyed by the per-user medal id. IsUserMedalFromMedalID scans values for medal_id.
        get;
        private set;
    }
    /// <summary>
    /// ユーザーユニット
    /// </summary>
    /// <value>The my units.</value>
    internal IDictionary<int, UserUnit> MyUnitTable {
        // Keyed by unit_no. SetTutorialGetYoukais clears this table and refills it.
        get;
        private set;
    }
    /// <summary>
    /// ユーザーエリア
    /// </summary>
    /// <value>The my areas.</value>
    internal IDictionary<int, UserArea> MyAreaTable {
        // Keyed by area_id.
        get;
        private set;
    }
    /// <summary>
    /// ユーザーステージ
    /// </summary>
    /// <value>The my stage.</value>
    internal IDictionary<int, UserStage> MyStageTable {
        // Keyed by stage_id.
        get;
        private set;
    }
    /// <summary>
    /// ユーザー楽曲リザルト
    /// </summary>
    /// <value>The my music result.</value>
    private IDictionary<int, UserMusicResult> MyMusicResultTable {
        // Keyed by music_score_id. It is reached only through GetUserMusicResult and
        // UpdateUserMusicResult.
        get;
        set;
    }
    /// <summary>
    /// ユーザー受付ボックスリスト
    /// </summary>
    /// <value>The my delivery items.</value>
    internal IDictionary<int, UserDeliveryItem> MyDeliveryItemTable {
        // Keyed by the delivery entry id. Its setter is not private, so callers can swap the whole
        // dictionary.
        get;
        set;
    }
    /// <summary>
    /// ユーザーミッション
    /// </summary>
    /// <value>The my mission.</value>
    internal IDictionary<int, UserMission> MyMissionTable {
        // Keyed by mission_id.
        get;
        set;
    }
    /// <summary>
    /// ユーザーメダルアルバムステージ
    /// </summary>
    /// <value>The my medal album stages.</value>
    private IDictionary<int, UserMedalAlbumSection> MyMedalAlbumSectionTable {
        // Load fills this by each section's id, but UpdateUserMedalAlbumSection indexes it by
        // medal_id, so the two numbers have to coincide.
        get;
        set;
    }
    
    /// <summary>
    /// ユーザー 購入
    /// </summary>
    /// <value>購入の LIST</value>
    internal IDictionary<int, UserPurchase> MyPurchaseTable {
        // Keyed by UserPurchase.id. GetUserPurchase builds that id from its two arguments.
        get;
        set;
    }

    /// <summary>
    /// ユーザー 購入ログ
    /// </summary>
    /// <value>購入の LIST</value>
    internal IDictionary<int, UserPurchaseLog> MyPurchaseLogTable {
        // Keyed by UserPurchaseLog.id. IsRegisteredUserPurcahseLog reads the registered flag of an
        // entry.
        get;
        set;
    }
    
    /// <summary>
    /// 現在のエリアID
    /// </summary>
    /// <value>The my current area I.</value>
    internal int MyCurrentAreaID {
        // Load defaults this to 1 when no entry is stored.
        get;
        private set;
    }
    /// <summary>
    /// 現在のステージID
    /// </summary>
    /// <value>The my current stage I.</value>
    internal int MyCurrentStageID {
        // Save does not write this, so it starts at 0 on each new instance.
        get;
        private set;
    }
    /// <summary>
    /// 現在のステージ番号
    /// </summary>
    /// <value>The my current stage number.</value>
    internal int MyCurrentStageNumber {
        // Load defaults this to 0 when no entry is stored.
        get;
        private set;
    }
    /// <summary>
    /// 現在のユニット保存番号
    /// </summary>
    /// <value>The current unit save number.</value>
    internal int MyCurrentUnitNo {
        // Load defaults this to 1 when no entry is stored. GetUserUnit then resolves the number
        // against the unit table.
        get;
        private set;
    }
    /// <summary>
    /// 現在の楽曲番号
    /// </summary>
    /// <value>The my current music number.</value>
    internal int MyCurrentMusicNo {
        // Save never writes this. Load sets it to GameManager.GeragerapoSongMusicID every time.
        get;
        private set;
    }
    /// <summary>
    /// 現在の楽曲難易度
    /// </summary>
    /// <value>The my current difficulty.</value>
    internal int MyCurrentDifficulty {
        // Starts at Normal in the constructor and is set to Normal again at the end of Load.
        get;
        private set;
    }
    /// <summary>
    /// 現在の楽曲ソート
    /// </summary>
    /// <value>The my current music sort.</value>
    internal int MyCurrentMusicSort {
        // Save does not write this, so it resets to 0 on a fresh instance.
        get;
        private set;
    }
    /// <summary>
    /// 現在のプレビュー楽曲番号
    /// </summary>
    /// <value>The current preview music number.</value>
    internal int MyCurrentPreviewMusicNo {
        // The preview number and preview difficulty are held apart from the current music and
        // difficulty, and neither is saved.
        get;
        private set;
    }
    /// <summary>
    /// 現在のプレビュー楽曲難易度
    /// </summary>
    /// <value>The current preview difficulty.</value>
    internal int MyCurrentPreviewDifficulty {
        get;
        private set;
    }
    /// <summary>
    /// 現在のLV5報酬ダイアログ表示状況
    /// </summary>
    /// <value>The current L5 reward status.</value>
    internal int MyCurrentL5RewardStatus {
        // Saved and loaded, with a default of 0.
        get;
        private set;
    }
    /// <summary>
    /// 現在の楽曲リリース番号
    /// </summary>
    /// <value>The current music release.</value>
    internal int MyCurrentMusicReleaseIndex {
        // Save does not write this.
        get;
        private set;
    }
    /// <summary>
    /// 人魂を回復する時刻
    /// </summary>
    /// <value>The my hitodama recover time.</value>
    internal DateTime MyHitodamaRecoverTime {
        // GetHitodamaRecoverTime overwrites this on every call before returning it.
        get;
        private set;
    }
    /// <summary>
    /// 完了したトリガーチュートリアルID一覧
    /// </summary>
    /// <value>The my completed trigger tutorial identifiers.</value>
    internal List<int> MyTriggerTutorialIDs {
        // Neither the constructor nor Load assigns this, so it is null until
        // SetMyTriggerTutorialIDs runs.
        get;
        private set;
    }
    /// <summary>
    /// ユーザー選択済み装備アイテム
    /// </summary>
    /// <value>The my user selected list.</value>
    internal List<int> MySelectedItemIDs {
        // Holds whatever list instance was last passed in. Callers that keep that list see, and
        // cause, the same changes.
        get;
        private set;
    }
    /// <summary>
    ///  ユーザー選択済み称号
    /// </summary>
    /// <value>The my user selected honorific list.</value>
    internal List<int> MySelectedHonorificIDs {
        // Starts empty. UpdateSelectedHonorificList appends to it and also writes it to the store,
        // but Load does not read it back.
        get;
        private set;
    }
    /// <summary>
    /// 現在のフィルター情報を管理しているデータ
    /// </summary>
    /// <value>The my filter data.</value>
    internal FilterData MyFilterData {
        // The setter is public as well as SetFilterData, and GetCurrentYokaiDataList filters with
        // whatever instance is held here.
        get;
        set;
    }
    /// <summary>
    /// 現在のソート情報を管理しているデータ
    /// </summary>
    /// <value>The my sort data.</value>
    internal SortData MySortData {
        get;
        set;
    }
    /// <summary>
    /// 全シナリオが終了したか
    /// </summary>
    /// <value>The my all scenario.</value>
    internal IDictionary<int, bool> IsEndScenarios {
        // Only the presence of a key is tested later; the bool stored with it is never read in
        // this class.
        get;
        private set;
    }
    /// <summary>
    /// チュートリアルデータ
    /// </summary>
    /// <value>The my user tutorial.</value>
    internal UserTutorial MyUserTutorial {
        get;
        set;
    }
    /// <summary>
    /// キャンペーン秘密の言葉使用したかどうか
    /// </summary>
    /// <value>The my secret word identifier used list.</value>
    private List<int> MySecretWordIdUsedList {
        get;
        set;
    }
    /// <summary>
    /// シナリオスクリプトIDリスト
    /// </summary>
    /// <value>The my scenario script identifier list.</value>
    private List<int> MyScenarioScriptIdList {
        get;
        set;
    }
    /// <summary>
    /// 最終ボスステージで選択した装備キャラ
    /// </summary>
    /// <value>The current last boss state.</value>
    internal int MyCurrentLastBossState {
        get;
        set;
    }

    /// <summary>
    /// ハード最終ボスステージで選択した装備キャラ
    /// </summary>
    /// <value>The current hard last boss state.</value>
    internal int MyCurrentHardLastBossState {
        get;
        set;
    }
    
    
    /// <summary>
    /// ゲーム開始したプラットフォーム
    /// </summary>
    /// <value>The platform.</value>
    internal int MyPlatform {
        get;
        set;
    }

    /// <summary>
    /// ゲームクリア状態
    /// </summary>
    /// <value>The game clear state.</value>
    internal int MyGameClear {
        get;
        set;
    }
    /// <summary>
    /// タイミング調整
    /// </summary>
    /// <value>The timing piont.</value>
    internal int TimingPoint
    {
        // Saved and loaded directly, with a default of 0 and no offset.
        get;
        private set;
    }
    /// <summary>
    /// BGMボリューム
    /// </summary>
    /// <value>The bgm volume.</value>
    internal int BgmVolume
    {
        // Held one lower than the stored value. Load subtracts 1 and Save adds 1, as for the two
        // SE volumes.
        get;
        private set;
    }
    /// <summary>
    /// SEボリューム
    /// </summary>
    /// <value>The se volume.</value>
    internal int SeVolume
    {
        get;
        private set;
    }
        /// <summary>
        /// TapSEボリューム
        /// </summary>
        /// <value>The TAP se volume.</value>
        internal int TapSeVolume
        {
            get;
            private set;
        }
        /// <summary>
        /// モザイク無しモード
        /// </summary>
        /// <value>The gore mode.</value>
        internal bool IsVisibilityMode
        {
            // In the store this is 1 for on and 2 for off.
            get;
            private set;
        }
    #region 	情報(廃止)
    /// <summary>
    /// 情報固定
    /// </summary>
    /// <value><c>true</c> if this instance is show info; otherwise, <c>false</c>.</value>
    internal bool IsShowInfo
    {
        // Save does not write this or IsFullMode.
        get;
        private set;
    }
    internal bool IsFullMode
    {
        get;
        private set;
    }
    #endregion
    /// <summary>
    /// Save does not write this, and it is separate from MyMusicResultTable.
    /// </summary>
    private UserMusicResult CurrentMusic { get; set; } // 現在の楽曲情報
    /// <summary>
    /// Holds whole seconds counted from the base used in SetLastPlayedTime(DateTime).
    /// </summary>
    private long LastPlayedTime { get; set; } // 最終プレイ時間

    #endregion
    //毎回初期化されないプロパティ
    public UserDataManager() {
        // Every table and list is created empty here so that lookups and Save work before Load.
        // Load later clears and refills the dictionaries in place, while the int lists and the
        // filter, sort and tutorial objects are replaced by the loaded instances.
        MyData = new UserData ();
        MyItemTable = new Dictionary<int, UserItem>();
        MyMusicTable = new Dictionary<int, UserMusic>();
        MyMusicDataTable = new Dictionary<int, UserMusicData>();
        MyMusicScoreTable = new Dictionary<int, UserMusicScore>();
        MyYoukaiTable = new Dictionary<int, UserYoukai>();
        MyMedalTable = new Dictionary<int, UserMedal>();
        MyUnitTable = new Dictionary<int, UserUnit>();
        MyAreaTable = new Dictionary<int, UserArea>();
        MyStageTable = new Dictionary<int, UserStage>();
        MyMusicResultTable = new Dictionary<int, UserMusicResult>();
        MyDeliveryItemTable = new Dictionary<int, UserDeliveryItem>();
        MyMissionTable = new Dictionary<int, UserMission>();
        MyMedalAlbumSectionTable = new Dictionary<int, UserMedalAlbumSection>();
        MyPurchaseTable = new Dictionary<int, UserPurchase>();
        MyPurchaseLogTable = new Dictionary<int, UserPurchaseLog>();
        MySelectedItemIDs = new List<int>();
        MySelectedHonorificIDs = new List<int>();
        MyFilterData = new FilterData();
        MySortData = new SortData();
        IsEndScenarios = new Dictionary<int, bool>();
        // Normal is the starting difficulty. Load sets Normal again after reading the store.
        MyCurrentDifficulty = (int)MasterDataDefineLabel.DifficultyType.Normal;
        MyUserTutorial = new UserTutorial();
        MySecretWordIdUsedList = new List<int>();
        // MyTriggerTutorialIDs is not created here, so IsCompletedTriggerTutorial needs
        // SetMyTriggerTutorialIDs to run first.
        MyScenarioScriptIdList = new List<int>();
    }
    /// <summary>
    /// インスタンス化後にデータをロードを行い、毎回初期化するプロパティ
    /// </summary>
    public void Load (GameDataManager.SaveType saveType) {
        //ユーザー情報伝達ヘッダインスタンス化
        SetUserID (UserSaveData.GetInt (UserSaveData.SaveNumber.UserID,0, saveType));
        // This reads the stored slot number. Save later writes to the slot cast from this value,
        // not to the saveType given to Load, so the two match only when the stored SaveNo equals
        // that slot.
        SetSaveNo (UserSaveData.GetInt (UserSaveData.SaveNumber.SaveNo,0, saveType));
        SetUserHonorificID(UserSaveData.GetInt(UserSaveData.SaveNumber.HonorificID, 0, saveType));
        
        //保存データユーザーデータ情報読み込み
        SetUserData (UserSaveData.GetUserData (UserSaveData.SaveNumber.UserData, saveType), DateTime.Now);
        
        // SetGeraPoint clamps the value and also calls HeaderManager's UpdateGeraPoint, so
        // HeaderManager's instance is reached during every Load.
        SetGeraPoint (UserSaveData.GetInt ((UserSaveData.SaveNumber.GeraPoint), 0, saveType));
        // Each list setter throws if the store returns a list with two entries under the same key,
        // because Dictionary.Add rejects duplicates.
        SetUserItems (UserSaveData.GetUserItemList (UserSaveData.SaveNumber.UserItemList, saveType));
        SetUserMusics (UserSaveData.GetUserMusicList (UserSaveData.SaveNumber.UserMusicList, saveType));
        // This read passes no save type, unlike its neighbours.
        SetUserMusicData(UserSaveData.GetUserMusicDataList(UserSaveData.SaveNumber.UserMusicDataList));
        SetUserMusicScores (UserSaveData.GetUserMusicScoreList (UserSaveData.SaveNumber.UserMusicScoreList, saveType));
        SetUserYoukais (UserSaveData.GetUserYoukaiList (UserSaveData.SaveNumber.UserYoukaiList, saveType));
        SetUserMedals (UserSaveData.GetUserMedalList (UserSaveData.SaveNumber.UserMedalList, saveType));
        SetUserMedalAlbumSections (UserSaveData.GetUserMedalAlbumSectionList (UserSaveData.SaveNumber.UserMedalAlbumSectionList, saveType));
        SetUserUnits (UserSaveData.GetUserUnitList (UserSaveData.SaveNumber.UserUnitList, saveType));
        SetUserAreas (UserSaveData.GetUserAreaList (UserSaveData.SaveNumber.UserAreaList, saveType));
        SetUserStages (UserSaveData.GetUserStageList (UserSaveData.SaveNumber.UserStageList, saveType));
        SetUserMusicResult (UserSaveData.GetUserMusicResultList (UserSaveData.SaveNumber.UserMusicResultList, saveType));
        SetUserDeliveryItems (UserSaveData.GetUserDeliveryItemList (UserSaveData.SaveNumber.UserDeliveryItemList, saveType));
        SetUserMissions (UserSaveData.GetUserMissionList (UserSaveData.SaveNumber.UserMissionList, saveType));
        SetUserPurchaseList (UserSaveData.GetUserPurchaseList (UserSaveData.SaveNumber.UserPurchaseList, saveType));
        SetUserPurchaseLogList (UserSaveData.GetUserPurchaseLogList (UserSaveData.SaveNumber.UserPurchaseLogList, saveType));
        
        // Missing area and unit numbers default to 1; a missing stage number defaults to 0.
        SetCurrentAreaID (UserSaveData.GetInt (UserSaveData.SaveNumber.CurrentAreaID, 1, saveType));
        SetCurrentStageNumber (UserSaveData.GetInt (UserSaveData.SaveNumber.CurrentStageNumber, 0, saveType));
        SetCurrentUnitNo (UserSaveData.GetInt (UserSaveData.SaveNumber.CurrentUnitNo, 1, saveType));
        
        // The returned list object itself becomes MySelectedItemIDs.
        SetUserSelectedItems (UserSaveData.GetIntList(UserSaveData.SaveNumber.SelectedItemIDs, saveType));
        
        SetFilterData (UserSaveData.GetFilterData (UserSaveData.SaveNumber.FilterData, saveType));
        SetSortData (UserSaveData.GetSortData (UserSaveData.SaveNumber.SortData, saveType));
        
        // Missing time defaults to 0, the base instant of the seconds count.
        SetLastPlayedTime (UserSaveData.GetLong (UserSaveData.SaveNumber.LastPlayedTime, 0, saveType));
        
        // If the store returns null here, GetUserTutorial later replaces it with a new empty
        // tutorial.
        SetUserTutorial (UserSaveData.GetUserTutorial (UserSaveData.SaveNumber.UserTutorial, saveType));
		SetUserSecretWordIdUsed(UserSaveData.GetIntList (UserSaveData.SaveNumber.UserSecretWordIdUsedList,saveType));
		SetUserScenarioScriptId(UserSaveData.GetIntList (UserSaveData.SaveNumber.UserScenarioScriptIdList,saveType));
		SetCurrentLastBossState (UserSaveData.GetInt (UserSaveData.SaveNumber.CurrentLastBossState, 0, saveType));
        SetCurrentHardLastBossState(UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentHardLastBossState, 0, saveType));
        SetGameClear (UserSaveData.GetInt(UserSaveData.SaveNumber.GameClear, 0, saveType));
        // A missing platform entry defaults to the current client type, so IsChangePlatform
        // returns false for such a save.
        SetPlatformInfo ((ClientType)UserSaveData.GetInt(UserSaveData.SaveNumber.Platform, (int)ClientType.Now, saveType));
        SetCurrentL5RewardStatus (UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentL5RewardStatus, 0, saveType));
        
        // Stored volumes are one higher than the in-memory value, and Save adds the 1 back.
        // Example: a stored 6 is held as 5 and written back as 6. With no entry, the GameManager
        // initial volume minus 1 is held.
        SetBgmVolume(UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentBgmVolume, GameManager.InitialBgmVolume, saveType) - 1);
        SetSeVolume(UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentSeVolume, GameManager.InitialSeVolume, saveType) - 1);
        SetTapSeVolume(UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentTapSeVolume, GameManager.InitialTapSeVolume, saveType) - 1);
        // Timing is stored without an offset; a missing entry gives 0.
        SetTimingPoint(UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentTimingPoint, 0, saveType));
        // Only a stored 1 turns the mode on. Save writes 2 for off, and a missing entry reads as
        // 0, which is also off.
        SetIsVisibilityMode(UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentVisibilityMode, 0, saveType) == 1 ? true : false);

        //ゲラ神楽プレイは固定
        SetCurrentDifficulty((int)MasterDataDefineLabel.DifficultyType.Normal);
        // Save never writes the music number or the difficulty, so each Load starts with this
        // fixed song at Normal.
        SetCurrentMusicNo(GameManager.GeragerapoSongMusicID);
    }
    //保存処理
    public void Save () {
        //ユーザー情報伝達ヘッダインスタンス化
        UserSaveData.Set (UserSaveData.SaveNumber.UserID, MyUserID, (GameDataManager.SaveType)MySaveNo);
        // Every entry goes to the slot given by casting MySaveNo to SaveType, so MySaveNo must
        // hold a valid slot value before Save is called.
        UserSaveData.Set (UserSaveData.SaveNumber.SaveNo, MySaveNo, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.HonorificID, MyHonorificID, (GameDataManager.SaveType)MySaveNo);


        // The same UserData object held in memory is handed to the store.
        UserSaveData.Set(UserSaveData.SaveNumber.UserData, MyData, (GameDataManager.SaveType)MySaveNo);

        //保存データユーザーデータ情報保存
        UserSaveData.Set (UserSaveData.SaveNumber.GeraPoint, MyGeraPoint, (GameDataManager.SaveType)MySaveNo);
        // Tables are written as new lists of their values only. The keys are not stored, and Load
        // rebuilds them from each value's own id field.
        UserSaveData.Set (UserSaveData.SaveNumber.UserItemList, new List<UserItem>(MyItemTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserMusicList, new List<UserMusic>(MyMusicTable.Values), (GameDataManager.SaveType)MySaveNo);
        // Written without a save type, matching how Load reads this entry.
        UserSaveData.Set (UserSaveData.SaveNumber.UserMusicDataList, new List<UserMusicData>(MyMusicDataTable.Values));
        UserSaveData.Set (UserSaveData.SaveNumber.UserMusicScoreList, new List<UserMusicScore>(MyMusicScoreTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserYoukaiList, new List<UserYoukai>(MyYoukaiTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserMedalList, new List<UserMedal>(MyMedalTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserUnitList, new List<UserUnit>(MyUnitTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserAreaList, new List<UserArea>(MyAreaTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserStageList, new List<UserStage>(MyStageTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserMusicResultList, new List<UserMusicResult>(MyMusicResultTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserDeliveryItemList, new List<UserDeliveryItem>(MyDeliveryItemTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserMissionList, new List<UserMission>(MyMissionTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserPurchaseList, new List<UserPurchase>(MyPurchaseTable.Values), (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserPurchaseLogList, new List<UserPurchaseLog>(MyPurchaseLogTable.Values), (GameDataManager.SaveType)MySaveNo);
        
        UserSaveData.Set (UserSaveData.SaveNumber.CurrentAreaID, MyCurrentAreaID, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.CurrentStageNumber, MyCurrentStageNumber, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.CurrentUnitNo, MyCurrentUnitNo, (GameDataManager.SaveType)MySaveNo);
        
        //装備猫
        UserSaveData.Set (UserSaveData.SaveNumber.SelectedItemIDs, MySelectedItemIDs, (GameDataManager.SaveType)MySaveNo);
        
        // Filter and sort objects are written as held, which may be the instances Load obtained
        // from the store.
        UserSaveData.Set (UserSaveData.SaveNumber.FilterData, MyFilterData, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.SortData, MySortData, (GameDataManager.SaveType)MySaveNo);
        
        // Medal album sections are written after the filter and sort data; order among the Set
        // calls is not relied on before the final Save.
        UserSaveData.Set (UserSaveData.SaveNumber.UserMedalAlbumSectionList, new List<UserMedalAlbumSection>(MyMedalAlbumSectionTable.Values), (GameDataManager.SaveType)MySaveNo);
        
        UserSaveData.Set (UserSaveData.SaveNumber.UserTutorial, MyUserTutorial, (GameDataManager.SaveType)MySaveNo);
        
        // Both int lists go out as the live instances.
        UserSaveData.Set (UserSaveData.SaveNumber.UserSecretWordIdUsedList, MySecretWordIdUsedList, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.UserScenarioScriptIdList, MyScenarioScriptIdList, (GameDataManager.SaveType)MySaveNo);

        UserSaveData.Set (UserSaveData.SaveNumber.CurrentLastBossState, MyCurrentLastBossState, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.CurrentHardLastBossState, MyCurrentHardLastBossState, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.GameClear, MyGameClear, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.Platform, MyPlatform, (GameDataManager.SaveType)MySaveNo);
        // LastPlayedTime is refreshed to the current time just before it is written, so each save
        // records its own moment.
        SetLastPlayedTime(DateTime.Now);
        UserSaveData.Set (UserSaveData.SaveNumber.LastPlayedTime, LastPlayedTime, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.CurrentL5RewardStatus, MyCurrentL5RewardStatus, (GameDataManager.SaveType)MySaveNo);
        
        // Adds back the 1 that Load subtracted.
        UserSaveData.Set (UserSaveData.SaveNumber.CurrentBgmVolume, BgmVolume + 1, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.CurrentSeVolume, SeVolume + 1, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.CurrentTapSeVolume, TapSeVolume +1, (GameDataManager.SaveType)MySaveNo);
        UserSaveData.Set (UserSaveData.SaveNumber.CurrentTimingPoint, TimingPoint, (GameDataManager.SaveType)MySaveNo);
		// On is written as 1 and off as 2. Load treats anything but 1 as off.
		UserSaveData.Set (UserSaveData.SaveNumber.CurrentVisibilityMode, IsVisibilityMode ? 1 : 2, (GameDataManager.SaveType)MySaveNo);
		
        // Runs after every entry has been set, so it sees the full set of values.
        UserSaveData.Save ();
    }
    
    /// <summary>
    /// セーブデータを削除する
    /// </summary>
    public void DeleteSaveData(GameDataManager.SaveType saveType) {
        // Removes each entry for the given saveType and leaves all in-memory properties as they
        // are; a later Save can write them again.
        UserSaveData.Remove(UserSaveData.SaveNumber.UserID, MyUserID, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.SaveNo, MySaveNo, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.HonorificID, MyHonorificID, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserData, MyData, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.GeraPoint, MyGeraPoint, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserItemList, new List<UserItem>(MyItemTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserMusicList, new List<UserMusic>(MyMusicTable.Values), saveType);
        // As in Save and Load, the music data entry is removed without a save type.
        UserSaveData.Remove(UserSaveData.SaveNumber.UserMusicDataList, new List<UserMusicData>(MyMusicDataTable.Values));
        UserSaveData.Remove(UserSaveData.SaveNumber.UserMusicScoreList, new List<UserMusicScore>(MyMusicScoreTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserYoukaiList, new List<UserYoukai>(MyYoukaiTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserMedalList, new List<UserMedal>(MyMedalTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserUnitList, new List<UserUnit>(MyUnitTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserAreaList, new List<UserArea>(MyAreaTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserStageList, new List<UserStage>(MyStageTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserMusicResultList, new List<UserMusicResult>(MyMusicResultTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserDeliveryItemList, new List<UserDeliveryItem>(MyDeliveryItemTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserMissionList, new List<UserMission>(MyMissionTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserPurchaseList, new List<UserPurchase>(MyPurchaseTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserPurchaseLogList, new List<UserPurchaseLog>(MyPurchaseLogTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentAreaID, MyCurrentAreaID, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentStageNumber, MyCurrentStageNumber, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentUnitNo, MyCurrentUnitNo, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.SelectedItemIDs, MySelectedItemIDs, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.FilterData, MyFilterData, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.SortData, MySortData, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserMedalAlbumSectionList, new List<UserMedalAlbumSection>(MyMedalAlbumSectionTable.Values), saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserTutorial, MyUserTutorial, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserSecretWordIdUsedList, MySecretWordIdUsedList, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.UserScenarioScriptIdList, MyScenarioScriptIdList, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.LastPlayedTime, LastPlayedTime, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentLastBossState, MyCurrentLastBossState, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentHardLastBossState, MyCurrentHardLastBossState, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.GameClear, MyGameClear, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.Platform, MyPlatform, saveType);
        // Visibility and L5 entries are removed with a literal 0 rather than their current values.
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentVisibilityMode, 0, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentL5RewardStatus, 0, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentBgmVolume, BgmVolume, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentSeVolume, SeVolume, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentTapSeVolume, TapSeVolume, saveType);
        UserSaveData.Remove(UserSaveData.SaveNumber.CurrentTimingPoint, TimingPoint, saveType);

        // Called once after all removals.
        UserSaveData.Save();
    }
    internal void SetUserID (int userID) {
        MyUserID = userID;
    }
    internal int GetUserID () {
        return MyUserID;
    }
    internal void SetSaveNo (int saveNo) {
        MySaveNo = saveNo;
    }
    internal int GetSaveNo () {
        return MySaveNo;
    }
    internal void SetUserHonorificID (int honorificID) {
        MyHonorificID = honorificID;
    }
    internal int GetUserHonorificID () {
        return MyHonorificID;
    }
    
   
    internal void SetUserData (UserData userData, DateTime nowTimeOnServer) {
        // nowTimeOnServer is unused. The object is stored by reference, so later edits made
        // through GetUserData change this same instance.
        MyData = userData;
    }
    internal UserData GetUserData () {
        return MyData;
    }

    /// <summary>
    /// 有料起算のYmoneyをセット：セットしない⇒表示されない
    /// </summary>
    internal void SetUserPremiumYmoney(int premiumYmoney)
    {
        // Not clamped or saved here. GetYMoney and GetPayYMoney read it.
        MyPremiumYmoney = premiumYmoney;
    }
    
    /// <summary>
    /// 有料のYMoneyのみをとる時に使用 これで有料のYMoneyの取得
    /// </summary>
    public int GetPayYMoney()
    {
        return MyPremiumYmoney;
    }
    /// <summary>
    /// ゲラポ情報セット
    /// </summary>
    internal void SetGeraPoint(int geraPoint) {
        MyGeraPoint = geraPoint;
        // The cap comes from the constant database on each call. Example: with a cap of 999,
        // setting 1200 stores 999. Values below zero pass through unchanged.
        if (MyGeraPoint >= GameConstantDatabase.Get("MAX_GERAPOINT_COUNT").ToInt())
        {
            MyGeraPoint = GameConstantDatabase.Get("MAX_GERAPOINT_COUNT").ToInt();
        }
        // The header is refreshed after every change, including the one made during Load.
        Singleton<HeaderManager>.Instance.UpdateGeraPoint();
    }
    /// <summary>
    /// ゲラポインクリア情報セット
    /// </summary>
    internal void AddGeraPoint(int geraPoint) {
        // Adds before clamping, so a negative amount lowers the total and an amount that passes
        // the cap lands on the cap. The sum is unchecked int arithmetic and wraps on overflow.
        MyGeraPoint = MyGeraPoint + geraPoint;
        SetGeraPoint(MyGeraPoint);
    }
    /// <summary>
    /// ゲラポ情報取得
    /// </summary>
    public int GetGeraPoint() {
        return MyGeraPoint;
    }
    /// <summary>
    /// カテゴリゼロアイテム初期化
    /// </summary>
    internal void SetUserItems (List<UserItem> userItems) {
        // Clears the table, then adds each entry by item_id. A null list throws at Count, and a
        // repeated item_id makes Add throw, which leaves the table partly filled.
        MyItemTable.Clear ();
        int dataCount = userItems.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserItem userItem = userItems [dataCountLoop];
            MyItemTable.Add (userItem.item_id, userItem);
        }
    }
    /// <summary>
    /// ユーザーアイテム更新
    /// </summary>
    internal void UpdateUserItems(List<UserItem> userItems) {
        int dataCount = userItems.Count;
        
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserItem userItem = userItems [dataCountLoop];
            // Each item's category comes from its master Item record. Categories other than Gerapo
            // and Master are skipped.
            MasterData.Item itemData = ItemDatabase.GetDataFromID(userItem.item_id);
            if(itemData.Category() == (int)MasterDataDefineLabel.ItemCategoryType.Gerapo) {
                // Gerapo entries are not stored as items. Their count is added to the gera point
                // total, which is then clamped.
                AddGeraPoint(userItem.item_count);
            }
            else if(itemData.Category() == (int)MasterDataDefineLabel.ItemCategoryType.Master) {
                if (MyItemTable.ContainsKey(userItem.item_id)) {
                    // For an item already held, a positive count is copied onto the stored object
                    // and zero or less removes the item. Example: held 3 and incoming 5 give 5;
                    // incoming 0 removes it.
                    if (userItem.item_count > 0) {
                        MyItemTable[userItem.item_id].item_count = userItem.item_count;
                    }
                    else {
                        MyItemTable.Remove(userItem.item_id);
                    }
                } else {
                    // An item not yet held is stored as the incoming object.
                    MyItemTable.Add(userItem.item_id, userItem);
                }
            }
        }
    }
    /// <summary>
    /// ユーザーアイテム更新
    /// </summary>
    internal void UpdateUserItem(UserItem userItem) {
        UserItem item = userItem;
        if (MyItemTable.ContainsKey(item.item_id)) {
            // Replaces the whole object whatever its category or count, unlike UpdateUserItems.
            MyItemTable[item.item_id] = item;
        } else {
            MyItemTable.Add(item.item_id, item);
        }
    }
    internal List<UserItem> GetUserItemList() {
        // Returns a new list, so adding or removing entries in it leaves the table alone; the
        // UserItem objects inside are shared.
        return new List<UserItem>( MyItemTable.Values );
    }
    /// <summary>
    /// ユーザーアイテム取得
    /// </summary>
    internal UserItem GetUserItem (int itemID) {
        // Returns null when the id is not held.
        if (MyItemTable.ContainsKey(itemID)) {
            return MyItemTable[itemID];
        }
        return null;
    }
    /// <summary>
    /// ユーザー楽曲初期化
    /// </summary>
    internal void SetUserMusics (List<UserMusic> userMusics) {
        // Clears and refills by music_id. The count check only skips the loop; an empty list still
        // leaves the table empty.
        MyMusicTable.Clear ();
        int dataCount = userMusics.Count;
        if (dataCount > 0) {
            for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
                UserMusic musicData = userMusics [dataCountLoop];
                MyMusicTable.Add(musicData.music_id, musicData);
            }
        }
    }
    /// <summary>
    /// ユーザー楽曲情報更新
    /// </summary>
    internal void UpdateUserMusics (List<UserMusic> userMusics) {
        int dataCount = userMusics.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            UserMusic music = userMusics [dataCountLoop];
            // Known ids are replaced by the incoming object and unknown ids are added.
            if (MyMusicTable.ContainsKey (music.music_id)) {
                MyMusicTable [music.music_id] = music;
            } else {
                MyMusicTable.Add (music.music_id, music);
            }
        }
    }
    /// <summary>
    /// ユーザー楽曲情報更新
    /// </summary>
    internal void UpdateUserMusic (UserMusic userMusic) {
        UserMusic music = userMusic;
        if (MyMusicTable.ContainsKey (music.music_id)) {
            // Same replace-or-add rule as UpdateUserMusics, for one record.
            MyMusicTable [music.music_id] = music;
        } else {
            MyMusicTable.Add (music.music_id, music);
        }
    }
    internal List<UserMusic> GetUserMusicList () {
        return new List<UserMusic>(MyMusicTable.Values);
    }
    internal void SetUserMusicData(List<UserMusicData> musicDataList) {
        // Clears and refills by music_id. A repeated music_id makes Add throw.
        MyMusicDataTable.Clear();
        int dataCount = musicDataList.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            MyMusicDataTable.Add(musicDataList[dataCountLoop].music_id, musicDataList[dataCountLoop]);
        }
    }
    /// <summary>
    /// ユーザー楽曲情報更新
    /// </summary>
    internal void UpdateUserMusicDatas(List<UserMusicData> musicDataList) {
        int dataCount = musicDataList.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            // Each element goes through UpdateUserMusicData's replace-or-add.
            UpdateUserMusicData(musicDataList[dataCountLoop]);
        }
    }
    /// <summary>
    /// ユーザー楽曲情報更新
    /// </summary>
    internal void UpdateUserMusicData(UserMusicData musicData) {
        
        if (MyMusicDataTable.ContainsKey(musicData.music_id)) {
            MyMusicDataTable[musicData.music_id] = musicData;
        } else {
            MyMusicDataTable.Add(musicData.music_id, musicData);
        }
    }
    internal List<UserMusicData> GetUserMusicDataList () {
        return new List<UserMusicData>(MyMusicDataTable.Values);
    }
    /// <summary>
    /// ユーザー楽譜初期化
    /// </summary>
    internal void SetUserMusicScores (List<UserMusicScore> userMusicScores) {
        // Clears and refills by music_score_id. Possession states are stored as loaded, without
        // the New marking that updates apply.
        MyMusicScoreTable.Clear ();
        int dataCount = userMusicScores.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserMusicScore userData = userMusicScores [dataCountLoop];
            MyMusicScoreTable.Add(userData.music_score_id, userData);
        }
    }
    /// <summary>
    /// ユーザー楽譜情報更新
    /// </summary>
    internal void UpdateUserMusicScores (List<UserMusicScore> userMusicScores) {
        int dataCount = userMusicScores.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            UserMusicScore musicScore = userMusicScores [dataCountLoop];
            if (MyMusicScoreTable.ContainsKey (musicScore.music_score_id)) {
                // An existing score that arrives as Close is switched to New; other states pass as
                // sent. A score not yet held is always marked New. The incoming object is changed
                // in place and then stored.
                if (musicScore.possession_state == (int)PossessionState.Close) {
                    musicScore.possession_state = (int)PossessionState.New;
                }
                MyMusicScoreTable [musicScore.music_score_id] = musicScore;
            } else {
                musicScore.possession_state = (int)PossessionState.New;
                MyMusicScoreTable.Add (musicScore.music_score_id, musicScore);
            }
        }
    }
    /// <summary>
    /// ユーザー楽譜情報更新
    /// </summary>
    internal void UpdateUserMusicScore (UserMusicScore userMusicScore) {
        UserMusicScore musicScore = userMusicScore;
        if (MyMusicScoreTable.ContainsKey (musicScore.music_score_id)) {
            // Same state rules as UpdateUserMusicScores, for a single score.
            if (musicScore.possession_state == (int)PossessionState.Close) {
                musicScore.possession_state = (int)PossessionState.New;
            }
            MyMusicScoreTable [musicScore.music_score_id] = musicScore;
        } else {
            musicScore.possession_state = (int)PossessionState.New;
            MyMusicScoreTable.Add (musicScore.music_score_id, musicScore);
        }
    }
    /// <summary>
    /// ユーザー楽譜情報削除
    /// </summary>
    internal void RemoveUserMusicScore (int musicScoreId) {
        // An unknown id is ignored.
        if (MyMusicScoreTable.ContainsKey (musicScoreId)) {
            MyMusicScoreTable.Remove (musicScoreId);
        }
    }
    /// <summary>
    /// ユーザー楽譜取得
    /// </summary>
    internal UserMusicScore GetUserMusicScore (int userMusicScoreID) {
        // Returns null when the score is not held.
        if (MyMusicScoreTable.ContainsKey (userMusicScoreID)) {
            return MyMusicScoreTable[userMusicScoreID];
        }

        return null;
    }
    internal List<UserMusicScore> GetUserMusicScoreList () {
        return new List<UserMusicScore>(MyMusicScoreTable.Values);
    }
    /// <summary>
    /// ユーザー妖怪初期化
    /// </summary>
    internal void SetUserYoukais (List<UserYoukai> userYoukais) {
        // Clears and refills by the per-user id.
        MyYoukaiTable.Clear ();
        int dataCount = userYoukais.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserYoukai userData = userYoukais [dataCountLoop];
            MyYoukaiTable.Add (userData.id, userData);
        }
    }
    /// <summary>
    /// ユーザー妖怪情報更新
    /// </summary>
    internal void UpdateUserYoukais (List<UserYoukai> userYoukais, bool isRemove = false) {
        int dataCount = userYoukais.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            UserYoukai youkai = userYoukais [dataCountLoop];
            if (MyYoukaiTable.ContainsKey (youkai.id)) {
                // With isRemove set, an existing youkai whose removed_at is non-zero is dropped.
                // Otherwise it is replaced, and a Close state becomes New. An unknown id is always
                // added as New, whatever isRemove says.
                if (isRemove && youkai.removed_at != 0) {
                    MyYoukaiTable.Remove (youkai.id);
                }
                else {
                    if (youkai.possession_state == (int)PossessionState.Close) {
                        youkai.possession_state = (int)PossessionState.New;
                    }
                    MyYoukaiTable[youkai.id] = youkai;
                }
            } else {
                youkai.possession_state = (int)PossessionState.New;
                MyYoukaiTable.Add (youkai.id, youkai);
            }
        }
    }
    /// <summary>
    /// ユーザー妖怪情報更新
    /// </summary>
    internal void RemoveUserYoukais (UserYoukai userYoukai) {
        // Removes by the per-user id; an unknown id is ignored.
        if (MyYoukaiTable.ContainsKey (userYoukai.id)) {
            MyYoukaiTable.Remove (userYoukai.id);
        }
    }

    /// <summary>
    /// ユーザー妖怪情報更新
    /// </summary>
    internal void UpdateUserYoukai (UserYoukai userYoukai, bool isSelect = false) {
        UserYoukai youkai = userYoukai;
        if (MyYoukaiTable.ContainsKey (youkai.id)) {
            // isSelect marks an existing entry NotNew, otherwise its incoming state is kept. A new
            // entry is always marked New.
            if (isSelect) {
                youkai.possession_state = (int)PossessionState.NotNew;
            }
            MyYoukaiTable[youkai.id] = youkai;
        } else {
            youkai.possession_state = (int)PossessionState.New;
            MyYoukaiTable.Add (youkai.id, youkai);
        }
    }
    /// <summary>
    /// ユーザー妖怪取得
    /// </summary>
    internal UserYoukai GetUserYoukai (int userYoukaiID) {
        // Looks up by per-user id, not youkai_id, and returns null when absent.
        if (MyYoukaiTable.ContainsKey(userYoukaiID)) {
            return MyYoukaiTable[userYoukaiID];
        }
        
        return null;
    }
    internal List<UserYoukai> GetUserYoukaiList () {
        return new List<UserYoukai>( MyYoukaiTable.Values );
    }
    /// <summary>
    /// 妖怪IDからユーザー妖怪を取得
    /// </summary>
    internal UserYoukai GetUserYoukaiForYoukaiID(int youkaiID) {
        // Linear scan of the values. If several entries share a youkai_id, the first in dictionary
        // enumeration order is returned; null when none match.
        foreach (KeyValuePair<int, UserYoukai> youkaiPair in MyYoukaiTable) {
            UserYoukai youkai = youkaiPair.Value;
            if (youkaiID == youkai.youkai_id) {
                return youkai;
            }
        }

        return null;
    }
    /// <summary>
    /// 妖怪IDからユーザー妖怪を取得し、ない場合はマスタから生成して返す
    /// </summary>
    internal void UpdateUserYoukaiAndInstrument(int youkaiID, int level = 1, int instrumentNum = (int)InstrumentType.First) {
        // Works through the singleton Instance. The first entry whose youkai_id matches is fetched
        // from the table itself, so SetInstrument changes the stored object.
        List<UserYoukai> youkais = UserDataManager.Instance.GetUserYoukaiList();
        UserYoukai youkai = null;
        foreach (UserYoukai key in youkais) {
            if (key.youkai_id == youkaiID) {
                youkai = UserDataManager.Instance.GetUserYoukai(key.id);
                youkai.SetInstrument(instrumentNum);
                // Passing false leaves the possession state as it is while writing the entry back.
                UpdateUserYoukai(youkai, false);
                break;
            }
        }

        // With no match, a new entry gets an id one higher than the largest existing id. Example:
        // ids 2, 5 and 9 give 10; an empty table gives 1.
        if (youkai == null) {
            youkais = UserDataManager.Instance.GetUserYoukaiList();
            int lastUserYoukaiID = 0;
            for (int i = 0; i < youkais.Count; i++) {
                if (lastUserYoukaiID < youkais[i].id) {
                    lastUserYoukaiID = youkais[i].id;
                }
            }
            Debug.LogWarning("lastUserYoukaiID=" + lastUserYoukaiID);
            // Three empty unit slots, and only the first of five instruments unlocked.
            int[] unitSlotIds = new int[3];
            int[] instruments = new int[] { 1, 0, 0, 0, 0 };
            // Stats come from the master parameters for this youkai at the requested level, so
            // such a row has to exist for that pair.
            MasterData.YoukaiParameter youkaiParam = YoukaiParameterDatabase.GetYoukaiIdAndLevel(youkaiID, level);

            youkai = new UserYoukai(lastUserYoukaiID + 1, youkaiID, 0, level, 1, 1
                , youkaiParam.Performance(), youkaiParam.Technique(), youkaiParam.Hp(), youkaiParam.Agility(), youkaiParam.Defense(), 0, unitSlotIds, 0, instruments);
            youkai.SetInstrument(instrumentNum);
            // A new entry takes UpdateUserYoukai's add branch, so it is marked New.
            UpdateUserYoukai(youkai, false);
        }
    }
    internal void SetTutorialGetYoukais(int[] youkaiIDs) {
        // Builds the final roster order: the given ids first, then each other owned youkai_id,
        // skipping the three TUTORIAL_SELECT constants. Example: given {10, 11} while owning 10,
        // 20 and a tutorial-select youkai, the result is {10, 11, 20}.
        List<int> youkais = new List<int>();
        for (int i = 0; i < youkaiIDs.Length; i++) {
            youkais.Add(youkaiIDs[i]);
        }
        int itemYoukai1 = GameConstantDatabase.Get("TUTORIAL_SELECT_YOUKAI_ID_1").ToInt();
        int itemYoukai2 = GameConstantDatabase.Get("TUTORIAL_SELECT_YOUKAI_ID_2").ToInt();
        int itemYoukai3 = GameConstantDatabase.Get("TUTORIAL_SELECT_YOUKAI_ID_3").ToInt();

        //チュートリアルで選択したモンスター以外のユーザーモンスターを取得し、
        List<UserYoukai> userYoukais = UserDataManager.Instance.GetUserYoukaiList();
        for (int j = 0; j < userYoukais.Count; j++) {
            //初期のモンスターは省く
            bool isContaining = false;
            for (int i = 0; i < youkaiIDs.Length; i++) {
                if (youkaiIDs[i] == userYoukais[j].youkai_id) {
                    isContaining = true;
                    break;
                }
            }
            if (!isContaining) {
                if (itemYoukai1 == userYoukais[j].youkai_id || itemYoukai2 == userYoukais[j].youkai_id || itemYoukai3 == userYoukais[j].youkai_id) {
                    continue;
                }
                youkais.Add(userYoukais[j].youkai_id);
            }
        }

        int[] tutorialYoukaiIDs = youkais.ToArray();
        // The youkai table is emptied here, so every youkai is recreated below. Fresh per-user ids
        // run from 1 in roster order, and a repeated youkai_id only updates the entry already
        // made.
        SetUserYoukais(new List<UserYoukai>());
        // Shop entries with PlatformId 2 and the Youkai shipping category map ItemId1 to ItemId2,
        // used below as a youkai id and a target level. A repeated ItemId1 makes Add throw.
        List<MasterData.RealMoneyShop> listValue = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
        Dictionary<int, int> youkaiLevelValue = new Dictionary<int, int>();
        foreach (MasterData.RealMoneyShop data in listValue) {
            if (data.PlatformId() != 2) { continue; }
            if (data.Category() == (int)MasterDataDefineLabel.RealMoneyShopShippingStyle.Youkai) {
                youkaiLevelValue.Add(data.ItemId1(), data.ItemId2());
            }
        }

        for (int i = 0; i < tutorialYoukaiIDs.Length; i++) {
            // Each youkai is created at level 1 with instrument 0.
            UpdateUserYoukaiAndInstrument(tutorialYoukaiIDs[i], 1, 0);
            
            // Youkai found in the shop map are raised to the mapped level by adding the gap
            // between their exp and that level's threshold. Example: a threshold of 500 and
            // current exp 120 add 380; a negative gap adds 0.
            if(youkaiLevelValue.ContainsKey(tutorialYoukaiIDs[i])) {
                UserYoukai invokeYoukai = UserDataManager.Instance.GetUserYoukaiForYoukaiID(tutorialYoukaiIDs[i]);
                int youkaiLevel = youkaiLevelValue[tutorialYoukaiIDs[i]];
                MasterData.YoukaiParameter youkaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(tutorialYoukaiIDs[i], youkaiLevel);
                if (youkaiParameter != null) {
                    int exUserYoukaiExp = invokeYoukai.exp;
                    int exYoukaiParameterExp = youkaiParameter.Exp();
                    int calculatedExp = exYoukaiParameterExp - exUserYoukaiExp;
                    if (calculatedExp < 0) {
                        calculatedExp = 0;
                    }
                    Debug.Log("DlcYoukai!youkaiId:" + tutorialYoukaiIDs[i] + ",youkaiLevel:" + youkaiLevel);
                    // AddExpUserYoukai changes the stored object and recomputes level, stats and
                    // instruments. The update call with false writes it back without touching its
                    // possession state.
                    var invokeAddExpYoukai = UserDataManager.Instance.AddExpUserYoukai(invokeYoukai, calculatedExp);
                    UserDataManager.Instance.UpdateUserYoukai(invokeAddExpYoukai, false);
                } else {
                    // When no parameter exists for that level, the error is logged and the youkai
                    // stays at level 1.
                    Debug.LogError("youkaiParameter is null. charaId = " + tutorialYoukaiIDs[i] + ", youkaiLevel = " + youkaiLevel);
                }
            }
        }

        // Unit members are the first YOUKAI_UNIT_YOUKAI_SPECIFIED_CNT entries of the table in
        // enumeration order, taken by per-user id, so the table must hold at least that many
        // youkai.
        List<UserYoukai> userYokais = UserDataManager.Instance.GetUserYoukaiList();
        List<int> unitYoukaiList = new List<int>();
        for (int i = 0; i < GameConstantDatabase.Get("YOUKAI_UNIT_YOUKAI_SPECIFIED_CNT").ToInt(); i++) {
            unitYoukaiList.Add(userYokais[i].id);
        }

        // Existing units are discarded. YOUKAI_UNIT_INITIAL_NUMBER units numbered from 1 are
        // created, each named from the UNIT_INITIAL_NAME_TEXT format with its number, and each
        // given its own copy of the same member array.
        MyUnitTable.Clear();
        for (int unitNo = 0; unitNo < GameConstantDatabase.Get("YOUKAI_UNIT_INITIAL_NUMBER").ToInt(); unitNo++) {
            UserUnit unit = new UserUnit();
            unit.name = string.Format(TextDatabase.Get("UNIT_INITIAL_NAME_TEXT"), (unitNo + 1).ToString());
            unit.unit_no = unitNo + 1;
            unit.user_youkai_ids = unitYoukaiList.ToArray();
            UpdateUserUnit(unit);
        }
    }
    
    internal void SetUniqueYoukai(UserData.UniqueYoukai uniqueYoukai) {
        // Writes onto the MyData instance currently held; SetUserData replaces that instance.
        MyData.unique_youkai = uniqueYoukai;
    }

    /// <summary>
    /// ユーザ―メダル初期化
    /// </summary>
    internal void SetUserMedals (List<UserMedal> userMedals) {
        // Clears and refills by the per-user medal id. A repeated id makes Add throw.
        MyMedalTable.Clear ();
        int dataCount = userMedals.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserMedal userData = userMedals [dataCountLoop];
            MyMedalTable.Add (userData.id, userData);
        }
    }
    /// <summary>
    /// ユーザ―メダル情報更新
    /// </summary>
    internal void UpdateUserMedals (List<UserMedal> userMedals) {
        int dataCount = userMedals.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            UserMedal medal = userMedals [dataCountLoop];
            // Known ids are replaced and unknown ids are added, with no state handling.
            if (MyMedalTable.ContainsKey (medal.id)) {
                MyMedalTable [medal.id] = medal;
            } else {
                MyMedalTable.Add (medal.id, medal);
            }
        }
    }
    /// <summary>
    /// ユーザ―メダル情報更新
    /// </summary>
    internal void UpdateUserMedal (UserMedal userMedal) {
        UserMedal medal = userMedal;
        if (MyMedalTable.ContainsKey (medal.id)) {
            MyMedalTable [medal.id] = medal;
        } else {
            MyMedalTable.Add (medal.id, medal);
        }
    }
    /// <summary>
    /// ユーザ―メダル取得
    /// </summary>
    internal UserMedal GetUserMedal (int userMedalID) {
        // Returns null when the id is not held.
        if (MyMedalTable.ContainsKey(userMedalID)) {
            return MyMedalTable[userMedalID];
        }
        
        return null;
    }
    /// <summary>
    /// ユーザメダルリストを返す
    /// </summary>
    internal List<UserMedal> GetUserMedalList() {
        // A new list of the values. The medal objects are shared with the table.
        return new List<UserMedal>( MyMedalTable.Values );
    }
    /// <summary>
    /// メダルIDでユーザメダルを取得しているかどうか
    /// </summary>
    internal bool IsUserMedalFromMedalID(int medal_id) {
        // Matches on medal_id, not on the key, by scanning every held medal.
        foreach (KeyValuePair<int, UserMedal> medalPair in MyMedalTable) {
            UserMedal medal = medalPair.Value;
            if(medal.medal_id == medal_id) {
                return true;
            }
        }

        return false;
    }
    internal void SetUserMedalAlbumSections (List<UserMedalAlbumSection> userMedalAlbumSections) {
        // Clears and refills by section id. A repeated id makes Add throw.
        MyMedalAlbumSectionTable.Clear ();
        int dataCount = userMedalAlbumSections.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserMedalAlbumSection userData = userMedalAlbumSections [dataCountLoop];
            MyMedalAlbumSectionTable.Add (userData.id, userData);
        }
    }
    internal void UpdateUserMedalAlbumSection(List<UserMedal> userMedals, bool IsSelect = false) {
        int dataCount = userMedals.Count;
        for (int i = 0; i < dataCount; i++) {
            // The section table is indexed by each medal's medal_id, so a section has to exist
            // under that key or the indexer throws KeyNotFoundException. A NotOwned section
            // becomes Notification; any other state becomes Description only when IsSelect is
            // true.
            if (MyMedalAlbumSectionTable[userMedals[i].medal_id].state == (int)GameManager.MedalAlbumSectionState.NotOwned) {
                MyMedalAlbumSectionTable[userMedals[i].medal_id].state = (int)GameManager.MedalAlbumSectionState.Notification;
            } else if (IsSelect){
                MyMedalAlbumSectionTable[userMedals[i].medal_id].state = (int)GameManager.MedalAlbumSectionState.Description;
            }
        }
    }
    internal List<UserMedalAlbumSection> GetUserMedalAlbumSectionList () {
        // A new list of the section values.
        return new List<UserMedalAlbumSection>(MyMedalAlbumSectionTable.Values);
    }
    #region ユーザー 購入
    /// <summary>
    /// ユーザー 購入情報初期化
    /// </summary>
    internal void SetUserPurchaseList(List<UserPurchase> userPurchase) {

        // Clears and refills by purchase id. A repeated id makes Add throw.
        MyPurchaseTable.Clear();
        int dataCount = userPurchase.Count;
        for (var i = 0; i < dataCount; i++) {
            UserPurchase userData = userPurchase[i];
            MyPurchaseTable.Add(userData.id, userData);
        }
    }
    /// <summary>
    /// ユーザー 購入情報更新
    /// </summary>
    internal void UpdateUserPurchaseList(UserPurchase userPurchase) {
        UserPurchase purchase = userPurchase;
        // Replaces the whole record for a known id, or adds it.
        if (MyPurchaseTable.ContainsKey(purchase.id)) {
            MyPurchaseTable[purchase.id] =purchase;
        }
        else {
            MyPurchaseTable.Add(purchase.id, purchase);
        }
    }
    /// <summary>
    /// ユーザー 購入情報を更新(購入状態のみ更新)
    /// </summary>
    internal void SetUserPurchaseState(UserPurchase userPurchase) {
        UserPurchase purchase = userPurchase;
        // For a known id only purchaseState is copied onto the stored record, and its other fields
        // stay. An unknown id stores the whole incoming object.
        if(MyPurchaseTable.ContainsKey(purchase.id)) {
            //更新処理
            MyPurchaseTable[purchase.id].purchaseState = purchase.purchaseState;
        }
        else {
            MyPurchaseTable.Add(purchase.id, purchase);
        }
    }

    /// <summary>
    /// ユーザー 購入情報取得
    /// </summary>
    internal UserPurchase GetUserPurchase(int userPurchaseID, int purchaseType) {
        // The lookup key is the id of a temporary UserPurchase built from the two arguments, so
        // the key depends on how that constructor forms id.
        UserPurchase keyUserPurchase= new UserPurchase(userPurchaseID,purchaseType , 0);
        if(MyPurchaseTable.ContainsKey(keyUserPurchase.id)) {
            return MyPurchaseTable[keyUserPurchase.id];
        }

        return null;
    }

    /// <summary>
    /// ユーザー 購入情報リスト取得
    /// </summary>
    internal List<UserPurchase> GetUserPurchaseList() {
        // A new list of the purchase values.
        return new List<UserPurchase>(MyPurchaseTable.Values);
    }
    #endregion
    #region ユーザー 購入ログ
    /// <summary>
    /// ユーザー 購入ログ情報初期化
    /// </summary>
    internal void SetUserPurchaseLogList(List<UserPurchaseLog> userPurchaseLog) {

        // Clears and refills by log id. A repeated id makes Add throw.
        MyPurchaseLogTable.Clear();
        int dataCount = userPurchaseLog.Count;
        for (var i = 0; i < dataCount; i++) {
            UserPurchaseLog userData = userPurchaseLog[i];
            MyPurchaseLogTable.Add(userData.id, userData);
        }
    }
    /// <summary>
    /// ユーザー 購入ログ情報更新
    /// </summary>
    internal void UpdateUserPurchaseLogList(UserPurchaseLog userPurchaseLog) {
        UserPurchaseLog purchaseLog = userPurchaseLog;
        // Replaces a known log or adds a new one.
        if (MyPurchaseLogTable.ContainsKey(purchaseLog.id)) {
            MyPurchaseLogTable[purchaseLog.id] = purchaseLog;
        } else {
            MyPurchaseLogTable.Add(purchaseLog.id, purchaseLog);
        }
    }
    /// <summary>
    /// ユーザー 購入ログ情報登録しているかどうか
    /// </summary>
    internal bool IsRegisteredUserPurcahseLog(int userPurchaseID) {
        // Returns the stored registered flag, or false when no log exists for the id.
        if (MyPurchaseLogTable.ContainsKey(userPurchaseID)) {
            UserPurchaseLog userPurcahseLog = MyPurchaseLogTable[userPurchaseID];
            return userPurcahseLog.registered;
        }
        return false;
    }
    /// <summary>
    /// ユーザー 購入ログリスト取得
    /// </summary>
    internal List<UserPurchaseLog> GetUserPurchaseLogList() {
        return new List<UserPurchaseLog>(MyPurchaseLogTable.Values);
    }
    #endregion
    /// <summary>
    /// ユーザーユニット初期
    /// </summary>
    internal void SetUserUnits (List<UserUnit> userUnits) {
        // Clears and refills by unit_no. A repeated unit_no makes Add throw.
        MyUnitTable.Clear ();
        int dataCount = userUnits.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserUnit userData = userUnits [dataCountLoop];
            MyUnitTable.Add (userData.unit_no, userData);
        }
    }
    /// <summary>
    /// ユーザーユニット情報更新
    /// </summary>
    internal void UpdateUserUnits (List<UserUnit> userUnits) {
        int dataCount = userUnits.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            UserUnit unit = userUnits [dataCountLoop];
            // Replaces a known unit_no or adds a new one.
            if (MyUnitTable.ContainsKey (unit.unit_no)) {
                MyUnitTable [unit.unit_no] = unit;
            } else {
                MyUnitTable.Add (unit.unit_no, unit);
            }
        }
    }
    /// <summary>
    /// ユーザーユニット情報更新
    /// </summary>
    internal void UpdateUserUnit (UserUnit userUnit) {
        UserUnit unit = userUnit;
        // Same replace-or-add rule for one unit. SetTutorialGetYoukais uses this to rebuild the
        // starting units.
        if (MyUnitTable.ContainsKey (unit.unit_no)) {
            MyUnitTable [unit.unit_no] = unit;
        } else {
            MyUnitTable.Add (unit.unit_no, unit);
        }
    }
    internal List<UserUnit> GetUserUnitList () {
        return new List<UserUnit>(MyUnitTable.Values);
    }
    /// <summary>
    /// ユーザーエリア初期化
    /// </summary>
    internal void SetUserAreas (List<UserArea> userAreas) {
        // Clears and refills by area_id.
        MyAreaTable.Clear ();
        int dataCount = userAreas.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserArea userData = userAreas [dataCountLoop];
            MyAreaTable.Add (userData.area_id, userData);
        }
    }
    /// <summary>
    /// ユーザーエリア情報更新
    /// </summary>
    internal void UpdateUserAreas (List<UserArea> userAreas) {
        int dataCount = userAreas.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            UserArea area = userAreas [dataCountLoop];
            // Replaces a known area or adds a new one.
            if (MyAreaTable.ContainsKey (area.area_id)) {
                MyAreaTable [area.area_id] = area;
            } else {
                MyAreaTable.Add (area.area_id, area);
            }
        }
    }
    /// <summary>
    /// ユーザーエリア情報更新
    /// </summary>
    internal void UpdateUserArea (UserArea userArea) {
        UserArea area = userArea;
        if (MyAreaTable.ContainsKey (area.area_id)) {
            MyAreaTable [area.area_id] = area;
        } else {
            MyAreaTable.Add (area.area_id, area);
        }
    }
    internal List<UserArea> GetUserAreaList () {
        return new List<UserArea>(MyAreaTable.Values);
    }
    /// <summary>
    /// ユーザーステージ初期化
    /// </summary>
    internal void SetUserStages (List<UserStage> userStages) {
        // Clears and refills by stage_id.
        MyStageTable.Clear ();
        int dataCount = userStages.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserStage userData = userStages [dataCountLoop];
            MyStageTable.Add (userData.stage_id, userData);
        }
    }
    /// <summary>
    /// ユーザーステージ情報更新
    /// </summary>
    internal void UpdateUserStages (List<UserStage> userStages) {
        int dataCount = userStages.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            UserStage stage = userStages [dataCountLoop];
            // Replaces a known stage or adds a new one.
            if (MyStageTable.ContainsKey (stage.stage_id)) {
                MyStageTable [stage.stage_id] = stage;
            } else {
                MyStageTable.Add (stage.stage_id, stage);
            }
        }
    }
    /// <summary>
    /// ユーザーステージ情報更新
    /// </summary>
    internal void UpdateUserStage (UserStage userStage) {
        UserStage stage = userStage;
        if (MyStageTable.ContainsKey (stage.stage_id)) {
            MyStageTable [stage.stage_id] = stage;
        } else {
            MyStageTable.Add (stage.stage_id, stage);
        }
    }
    internal List<UserStage> GetUserStageList () {
        return new List<UserStage>(MyStageTable.Values);
    }
    internal UserStage GetUserStageData(int key) {
        // Returns null when the stage id is not held.
        if(MyStageTable.ContainsKey(key)) {
            return MyStageTable[key];
        }
        return null;
    }
    /// <summary>
    /// ユーザー楽曲リザ―ルト初期化
    /// </summary>
    internal void SetUserMusicResult (List<UserMusicResult> userMusicResults) {
        // Clears and refills by music_score_id. A repeated id makes Add throw.
        MyMusicResultTable.Clear ();
        int dataCount = userMusicResults.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserMusicResult userData = userMusicResults [dataCountLoop];
            MyMusicResultTable.Add (userData.music_score_id, userData);
        }
    }
    /// <summary>
    /// ユーザー楽曲リザ―ルト情報更新
    /// </summary>
    internal void UpdateUserMusicResult (UserMusicResult userMusicResult) {
        // Only one result is kept per score id; a newer result replaces the older one.
        if (MyMusicResultTable.ContainsKey (userMusicResult.music_score_id)) {
            MyMusicResultTable [userMusicResult.music_score_id] = userMusicResult;
        } else {
            MyMusicResultTable.Add (userMusicResult.music_score_id, userMusicResult);
        }
    }
    /// <summary>
    /// 現在のゲームデータ楽曲リザ―ルト更新
    /// </summary>
    /// <param name="currentMusic">Current music.</param>
    internal void SetCurrentMusic(UserMusicResult currentMusic) {
        // Held outside MyMusicResultTable and not saved. UpdateUserMusicResult has to be called
        // separately to keep it.
        CurrentMusic = currentMusic;
    }

    /// <summary>
    /// 現在のゲームデータ楽曲リザ―
    /// </summary>
    /// <returns>The current music.</returns>
    internal UserMusicResult GetCurrentMusic () {
        return CurrentMusic;
    }
    /// <summary>
    /// 現在のゲームデータ最終プレイ時間
    /// </summary>
    /// <param name="lastPlayedTime">Last played time.</param>
    internal void SetLastPlayedTime(long lastPlayedTime) {
        // Stores the number as given, with no conversion; Load uses this overload.
        LastPlayedTime = lastPlayedTime;
    }
    /// <summary>
    /// 現在の日時から現在のゲームデータ最終プレイ時間を生成
    /// </summary>
    /// <param name="dateTime">Date time.</param>
    internal void SetLastPlayedTime (DateTime dateTime) {
        // Counts whole seconds from 1970-01-01 09:00. The cast drops fractions, and the
        // subtraction ignores DateTimeKind. Example: 1970-01-02 09:00:30 gives 86430; a time
        // before the base gives a negative number.
        var unitTimeBaseDateTime = new DateTime (1970, 1, 1, 9, 0, 0, 0);
        LastPlayedTime = (long)(dateTime - unitTimeBaseDateTime).TotalSeconds;
    }
    /// <summary>
    /// 現在のゲームデータ最終プレイ時間取得
    /// </summary>
    /// <returns></returns>
    internal long GetLastPlayedTime () {
        return LastPlayedTime;
    }
    /// <summary>
    /// ミッション用ユーザー楽曲リザルト取得
    /// プレイ結果は1度しか算出対象とならない
    /// </summary>
    /// <returns>The user music result.</returns>
    /// <param name="musicScoreID">Music score I.</param>
    internal UserMusicResult GetUserMusicResult (int musicScoreID) {
        // Returns null when no result is stored for the score id.
        if (MyMusicResultTable.ContainsKey (musicScoreID)) {
            return MyMusicResultTable [musicScoreID];
        }
        return null;
    }
    /// <summary>
    /// 現在のチャプターID初期化
    /// </summary>
    internal void SetCurrentAreaID (int areaID) {
        MyCurrentAreaID = areaID;
    }
    /// <summary>
    /// 現在のチャプターID取得
    /// </summary>
    internal int GetCurrentAreaID () {
        return MyCurrentAreaID;
    }
    /// <summary>
    /// 現在のステージID初期化
    /// </summary>
    internal void SetCurrentStageID (int stageID) {
        // Not saved, unlike the area and stage number.
        MyCurrentStageID = stageID;
    }
    /// <summary>
    /// 現在のステージID取得
    /// </summary>
    internal int GetCurrentStageID () {
        return MyCurrentStageID;
    }
    /// <summary>
    /// 現在のステージ番号初期化
    /// </summary>
    internal void SetCurrentStageNumber (int stageNumber) {
        MyCurrentStageNumber = stageNumber;
    }
    /// <summary>
    /// 現在のステージ番号取得
    /// </summary>
    internal int GetCurrentStageNumber () {
        return MyCurrentStageNumber;
    }
    /// <summary>
    /// 現在のフィルターデータ初期化
    /// </summary>
    /// <param name="filterData">Filter data.</param>
    internal void SetFilterData (FilterData filterData) {
        // Stores the reference as given, which may be null.
        MyFilterData = filterData;
    }
    /// <summary>
    /// 現在のフィルターデータ取得
    /// </summary>
    /// <returns>The filter data.</returns>
    internal FilterData GetFilterData () {
        // Returns whatever is held, and null when nothing is set.
        if (MyFilterData != null) {
            return MyFilterData;
        }
        return null;
    }
    /// <summary>
    /// 現在のソートデータ初期化
    /// </summary>
    /// <param name="sortData">Sort data.</param>
    internal void SetSortData (SortData sortData) {
        MySortData = sortData;
    }
    /// <summary>
    /// 現在のソートデータ取得
    /// </summary>
    /// <returns>The sort data.</returns>
    internal SortData GetSortData () {
        if (MySortData != null) {
            return MySortData;
        }
        return null;
    }
    /// <summary>
    /// ユーザーチュートリアルデータ初期化
    /// </summary>
    /// <param name="userTutorial">User tutorial.</param>
    internal void SetUserTutorial (UserTutorial userTutorial) {
        // May store null; GetUserTutorial then creates a replacement.
        MyUserTutorial = userTutorial;
    }
    /// <summary>
    /// ユーザーチュートリアルデータ取得
    /// </summary>
    /// <returns>The user tutorial.</returns>
    internal UserTutorial GetUserTutorial () {
        // A null tutorial is replaced by a new empty one, which is also kept.
        if (MyUserTutorial == null) {
            MyUserTutorial = new UserTutorial();
        }
        return MyUserTutorial;
    }
    /// <summary>
    /// 各絞込・ソートに基づいたユーザー妖怪リストを返す
    /// </summary>
    internal List<UserYoukai> GetCurrentYokaiDataList () {
        // Filters a new list of the youkai values with MyFilterData, then sorts the filtered list
        // with MySortData. The table itself is not reordered.
        List<UserYoukai> filteredYokaiList = FilterData.GetFilteredYokaiList (GetUserYoukaiList (), MyFilterData);
        
        filteredYokaiList = SortData.GetSortedYokaiList (filteredYokaiList, MySortData);

        return filteredYokaiList;
    }
    /// <summary>
    /// ユーザー受付ボックス初期化
    /// </summary>
    internal void SetUserDeliveryItems(List<UserDeliveryItem> userDeliveryItems) {
        // Clears and refills by delivery id. A repeated id makes Add throw.
        MyDeliveryItemTable.Clear();
        int dataCount = userDeliveryItems.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserDeliveryItem userData = userDeliveryItems[dataCountLoop];
            MyDeliveryItemTable.Add(userData.id, userData);
        }
    }
    /// <summary>
    /// ユーザー受付ボックス情報更新
    /// </summary>
    internal void UpdateUserDeliveryItems(List<UserDeliveryItem> userDeliveryItems) {
        int dataCount = userDeliveryItems.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            UserDeliveryItem deliveryItem = userDeliveryItems[dataCountLoop];
            // Replaces a known delivery entry or adds a new one. Entries missing from the incoming
            // list stay.
            if (MyDeliveryItemTable.ContainsKey(deliveryItem.id)) {
                MyDeliveryItemTable[deliveryItem.id] = deliveryItem;
            } else {
                MyDeliveryItemTable.Add(deliveryItem.id, deliveryItem);
            }
        }
    }
    /// <summary>
    /// ユーザー受付ボックス情報更新
    /// </summary>
    internal void UpdateUserDeliveryItem(UserDeliveryItem userDeliveryItem) {
        UserDeliveryItem deliveryItem = userDeliveryItem;
        if (MyDeliveryItemTable.ContainsKey(deliveryItem.id)) {
            MyDeliveryItemTable[deliveryItem.id] = deliveryItem;
        } else {
            MyDeliveryItemTable.Add(deliveryItem.id, deliveryItem);
        }
    }
    internal List<UserDeliveryItem> GetUserDeliveryItemList() {
        return new List<UserDeliveryItem>(MyDeliveryItemTable.Values);
    }
    /// <summary>
    /// ユーザーミッション初期化
    /// </summary>
    internal void SetUserMissions(List<UserMission> userMissions) {
        // Clears and refills by mission_id. A repeated mission_id makes Add throw.
        MyMissionTable.Clear();
        int dataCount = userMissions.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; dataCountLoop++) {
            UserMission userData = userMissions[dataCountLoop];
            MyMissionTable.Add(userData.mission_id, userData);
        }
    }
    /// <summary>
    /// ユーザーミッション情報更新
    /// </summary>
    internal void UpdateUserMissions(List<UserMission> userMissions) {
        int dataCount = userMissions.Count;
        for (int dataCountLoop = 0; dataCountLoop < dataCount; ++dataCountLoop) {
            UserMission mission = userMissions[dataCountLoop];
            // Replaces a known mission or adds a new one.
            if (MyMissionTable.ContainsKey(mission.mission_id)) {
                MyMissionTable[mission.mission_id] = mission;
            } else {
                MyMissionTable.Add(mission.mission_id, mission);
            }
        }
    }
    /// <summary>
    /// ユーザーミッション情報更新
    /// </summary>
    internal void UpdateUserMission(UserMission userMission) {
        UserMission mission = userMission;
        if (MyMissionTable.ContainsKey(mission.mission_id)) {
            MyMissionTable[mission.mission_id] = mission;
        } else {
            MyMissionTable.Add(mission.mission_id, mission);
        }
    }
    internal List<UserMission> GetUserMissionList() {
        return new List<UserMission>(MyMissionTable.Values);
    }

    #region ユーザー選択済み装備アイテムリスト
    /// <summary>
    /// ユーザー選択済み装備アイテムリストかどうか
    /// 呼び出すとき必要
    /// 装備しているかどうか
    /// </summary>
    internal bool IsSelectedUserItemId (int id) {
        // Linear Contains on the held list.
        return MySelectedItemIDs.Contains(id);
    }
    /// <summary>
    /// ユーザー選択済み装備アイテムリスト更新
    /// </summary>
    internal void UpdateSelectedItemList (List<int> idList) {
        // Keeps the caller's list by reference instead of copying it.
        MySelectedItemIDs = idList;
    }
    /// <summary>
    /// ユーザー選択済み装備アイテム初期化
    /// </summary>
    internal void SetUserSelectedItems (List<int> idList) {
        MySelectedItemIDs = idList;
    }
    /// <summary>
    /// ユーザー選択済み装備アイテムリスト取得
    /// </summary>
    /// <returns>The unit list.</returns>
    internal List<int> GetUserSelectedItemList () {
        // Returns the live list, unlike the table getters, which return copies.
        return MySelectedItemIDs;
    }
    /// <summary>
    /// ユーザー選択済み装備アイテムリスト削除
    /// </summary>
    internal void RemoveSelectedItem (int itemId) {
        // Removes the first matching id only; an absent id is ignored.
        MySelectedItemIDs.Remove(itemId);
    }
    #endregion

    #region ユーザー選択済み称号リスト
    /// <summary>
    /// ユーザー選択済み称号かどうか
    /// 呼び出すとき必要
    /// 装備しているかどうか
    /// </summary>
    internal bool IsSelectedUserHonorificID(int id) {
        // Linear Contains on the held list.
        return MySelectedHonorificIDs.Contains(id);
    }
    /// <summary>
    /// ユーザー選択済み称号リスト更新
    /// </summary>
    internal void UpdateSelectedHonorificList(int id) {
        // Appends to the live list, so repeated calls add duplicates. The list is written at once
        // under CurrentHonorific to slot Number1 whatever MySaveNo holds, and Load does not read
        // that entry back.
        List<int> IDList = GetUserSelectedHonorificList();
        IDList.Add(id);
        UserSaveData.Set(UserSaveData.SaveNumber.CurrentHonorific, IDList, GameDataManager.SaveType.Number1);
        MySelectedHonorificIDs = IDList;
    }
    /// <summary>
    /// ユーザー選択済み称号初期化
    /// </summary>
    internal void SetUserSelectedHonorifics(List<int> idList) {
        // Keeps the caller's list by reference.
        MySelectedHonorificIDs = idList;
    }
    /// <summary>
    /// ユーザー選択済み称号取得
    /// </summary>
    /// <returns>The unit list.</returns>
    internal List<int> GetUserSelectedHonorificList() {
        return MySelectedHonorificIDs;
    }
    #endregion
    #region 基本データ参照関数群

    /// <summary>
    /// チュートリアルかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsTutorial () {
        // True only while the state is Unfinished.
        return MyData.tutorial_state == UserData.TutorialState.Unfinished;
    }
    /// <summary>
    /// 有料と無料YMoneyを足した数を返す
    /// </summary>
    public int GetYMoney () {
        // The premium part is 0 unless SetUserPremiumYmoney ran. Example: premium 30 and free 70
        // give 100.
        return MyPremiumYmoney + MyData.free_ymoney;
    }
    /// <summary>
    /// 赤YMoney値を取得
    /// </summary>
    public int GetFreeYMoney () {
        return MyData.free_ymoney;
    }
    /// <summary>
    /// 人魂を取得
    /// </summary>
    /// <returns></returns>
    internal int GetHitodama () {
        return MyData.hitodama;
    }
    /// <summary>
    /// ユーザーユニットを取得
    /// </summary>
    internal UserUnit GetUserUnit(int unitNo) {
        // Scans a copy of the units for unit_no. When none matches, a new unit named Unit plus the
        // number, with five empty slots, is returned but not stored. Example: GetUserUnit(4) on an
        // empty table gives Unit4.
        List<UserUnit> unitList = GetUserUnitList();
        for (int unitLoop = 0; unitLoop < unitList.Count; unitLoop++) {
            if (unitList [unitLoop].unit_no == unitNo) {
                return unitList [unitLoop];
            }
        }
        
        return new UserUnit(unitNo, "Unit" + unitNo, new int[5]);
    }
    /// <summary>
    /// 現在のユニット番号初期化
    /// </summary>
    internal void SetCurrentUnitNo (int unitNo) {
        MyCurrentUnitNo = unitNo;
    }
    /// <summary>
    /// 現在のユニット番号取得
    /// </summary>
    internal int GetCurrentUnitNo () {
        return MyCurrentUnitNo;
    }
    /// <summary>
    /// ユーザー妖怪IDを取得
    /// </summary>
    internal int GetCenterUserYoukaiID(int unitNo) {
        UserUnit unit = GetUserUnit(unitNo);
        // Slot index 2 is taken as the centre. For the fallback unit it is 0, and a member array
        // shorter than three throws.
        return unit.user_youkai_ids[2];
    }
    /// <summary>
    /// 現在の楽曲番号初期化
    /// </summary>
    internal void SetCurrentMusicNo (int musicNo) {
        MyCurrentMusicNo = musicNo;
    }
    /// <summary>
    /// 現在の楽曲番号取得
    /// </summary>
    internal int GetCurrentMusicNo () {
        return MyCurrentMusicNo;
    }
    /// <summary>
    /// 現在のプレビュー楽曲番号初期化
    /// </summary>
    internal void SetCurrentPreviewMusicNo (int musicNo) {
        MyCurrentPreviewMusicNo = musicNo;
    }
    /// <summary>
    /// 現在のプレビュー楽曲番号取得
    /// </summary>
    internal int GetCurrentPreviewMusicNo () {
        return MyCurrentPreviewMusicNo;
    }
    /// <summary>
    /// 現在のプレビュー楽曲難易度初期化
    /// </summary>
    internal void SetCurrentPreviewDifficulty (int difficulty) {
        MyCurrentPreviewDifficulty = difficulty;
    }
    /// <summary>
    /// 現在のプレビュー楽曲難易度取得
    /// </summary>
    internal int GetCurrentPreviewDifficulty () {
        return MyCurrentPreviewDifficulty;
    }
    /// <summary>
    /// 現在の楽曲難易度初期化
    /// </summary>
    internal void SetCurrentDifficulty (int difficulty) {
        MyCurrentDifficulty = difficulty;
    }
    /// <summary>
    /// 現在の楽曲難易度取得
    /// </summary>
    internal int GetCurrentDifficulty () {
        return MyCurrentDifficulty;
    }
    /// <summary>
    /// 現在の楽曲ソート初期化
    /// </summary>
    internal void SetCurrentMusicSort (int sort) {
        MyCurrentMusicSort = sort;
    }
    /// <summary>
    /// 現在の楽曲ソート取得
    /// </summary>
    internal int GetCurrentMusicSort () {
        return MyCurrentMusicSort;
    }
    /// <summary>
    /// 楽曲リリース番号初期化
    /// </summary>
    internal void SetCurrentMusicReleaseIndex(int index) {
        MyCurrentMusicReleaseIndex = index;
    }
    /// <summary>
    /// 楽曲リリース番号取得
    /// </summary>
    internal int GetCurrentMusicReleaseIndex() {
        return MyCurrentMusicReleaseIndex;
    }
    /// <summary>
    /// サーバから送られた、識別キーを取得する
    /// </summary>
    internal string GetIdentificationKey () {
        // The account is looked up by the save slot number; with no account an empty string is
        // returned.
        AccountUser accountUser = AccountDataManager.Instance.GetAccountUser (MySaveNo);
        if (accountUser != null) {
            return accountUser.identification_key;
        }
        return string.Empty;
    }
    /// <summary>
    /// プレイヤーの体力セット
    /// </summary>
    public void SetActPoint (int actPoint) {

    }

    /// <summary>
    /// 特定のアイテムを何個持っているか
    /// ※未使用
    /// </summary>
    internal int GetMyItemCount (int itemID) {
        return 0;
    }
    #endregion
    #region ユーザーチュートリアル
    /// <summary>
    /// 完了したトリガーチュートリアルIDリストの初期化
    /// </summary>
    internal void SetMyTriggerTutorialIDs (List<int> tutorialSequenceIDs) {
        // Keeps the caller's list by reference, and has to run before IsCompletedTriggerTutorial
        // because the field starts null.
        MyTriggerTutorialIDs = tutorialSequenceIDs;
    }
    /// <summary>
    ///  指定したトリガーチュートリアルが完了しているか
    /// </summary>
    internal bool IsCompletedTriggerTutorial (int tutorialSequenceID) {
        // True only when the id is in the completed list.
        if (!MyTriggerTutorialIDs.Contains(tutorialSequenceID)) {
            return false;
        }
        return true;
    }
    #endregion
    #region 人魂
    /// <summary>
    /// 人魂回復時刻を取得
    /// </summary>
    /// <returns>The hitodama recover time.</returns>
    internal DateTime GetHitodamaRecoverTime () {
        // Each call resets the field to the Unix epoch in UTC and returns it, so the result is
        // 1970-01-01 00:00 UTC every time.
        MyHitodamaRecoverTime = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return MyHitodamaRecoverTime;
    }
    #endregion
    #region ユーザー情報
    /// <summary>
    /// 妖怪ユニット最大数を取得
    /// </summary>
    /// <returns>The youkai unit max.</returns>
    internal int GetYoukaiUnitMax () {
        // Read straight from the current user data.
        return MyData.max_unit;
    }
    #endregion
    #region 状態保存
    /// <summary>
    /// 完全モードをセット
    /// </summary>
    /// <param name="isFullMode">If set to <c>true</c> is full mode.</param>
    internal void SetIsFullMode (bool isFullMode) {
        // Save does not write this flag.
        IsFullMode = isFullMode;
    }
    /// <summary>
    /// 完全モードをとる
    /// </summary>
    /// <returns><c>true</c>, if full mode was gotten, <c>false</c> otherwise.</returns>
    internal bool GetIsFullMode () {
        return IsFullMode;
    }
    /// <summary>
    /// Timingポイント
    /// </summary>
    /// <param name="value"></param>
    internal void SetTimingPoint(int value)
    {
		// Held without an offset, unlike the volumes.
		TimingPoint = value;
    }
    internal int GetTimingPoint()
    {
		return TimingPoint;
    }
    /// <summary>
    /// BGMボリューム
    /// </summary>
    /// <param name="value"></param>
    internal void SetBgmVolume(int value)
    {
		// Takes the in-memory value, which is one below the stored one.
		BgmVolume = value;
    }
    internal int GetBgmVolume()
    {
		return BgmVolume;
    }
    /// <summary>
    /// SEボリューム
    /// </summary>
    /// <param name="value"></param>
    internal void SetSeVolume(int value)
    {
		SeVolume = value;
    }
    internal int GetSeVolume()
    {
        return SeVolume;
    }
    /// <summary>
    /// TapSEボリューム
    /// </summary>
    /// <param name="value"></param>
    internal void SetTapSeVolume(int value)
    {
		TapSeVolume = value;
    }
    internal int GetTapSeVolume()
    {
        return TapSeVolume;
    }
    /// <summary>
    /// モザイクがかからないモードかどうか
    /// </summary>
    /// <param name="isVisibilityMode"></param>
    internal void SetIsVisibilityMode(bool isVisibilityMode)
    {
		// Save turns this into 1 or 2.
		IsVisibilityMode = isVisibilityMode;
    }
    internal bool GetIsVisibilityMode()
    {
        return IsVisibilityMode;
    }
	#region 	情報(廃止)
    /// <summary>
    /// 情報固定設定
    /// </summary>
    /// <param name="isShowInfo">If set to <c>true</c> is show info.</param>
    internal void SetIsShowInfo (bool isShowInfo) {
        // Save does not write this flag.
        IsShowInfo = isShowInfo;
    }
    /// <summary>
    /// 情報固定設定取得
    /// </summary>
    /// <returns><c>true</c>, if show info was gotten, <c>false</c> otherwise.</returns>
    internal bool GetIsShowInfo () {
        return IsShowInfo;
    }
	#endregion
    #endregion
    #region インフォメーション
    /// <summary>
    /// インフォメーションから
    /// UserDataManagerの値を初期化
    /// ユーザーデータ
    /// ユーザーデータの取得をして初めて利用可能
    /// ユーザーアイテム
    /// ユーザー楽曲データ
    /// ユーザー受付ボックス アイテム
    /// </summary>
    /// <param name="itemData"></param>
    internal void SetUserDataPresentBox(MessageItemReceiveDeliveryItems.MessageReceiveData itemData, DateTime nowTimeOnServer) {
        // Replaces the user data, then merges items (gera points included), youkai without
        // removals, musics and delivery items. The tables are merged rather than cleared, so
        // entries missing from the message stay.
        SetUserData(itemData.user, nowTimeOnServer);
        UpdateUserItems(itemData.user_items);
        UpdateUserYoukais(itemData.user_youkais, false); //2015/12/24 追加
        UpdateUserMusics(itemData.user_musics);
        UpdateUserDeliveryItems(itemData.user_delivery_items);
    }
    #endregion
    #region 実績連動
    /// <summary>
    /// 全シナリオ終了したか保持
    /// </summary>
    internal void SetIsEndScenario(int id, bool isEnd) {
        // Dictionary.Add throws when the id is already recorded.
        IsEndScenarios.Add(id, isEnd);
    }
    /// <summary>
    /// 実績ミッション用
    /// 全シナリオ終了したか取得
    /// 引数で一致したキーがDictionaryに存在かで判定
    /// </summary>
    internal bool CheckIsEndScenario(int id) {
        // Presence alone counts, so an id recorded with false still returns true.
        return IsEndScenarios.ContainsKey(id);
    }
    #endregion
    #region キャンペーン
    /// <summary>
	/// キャンペーンで使用済みのシークレットワード
    /// 使用済みかどうか
    /// </summary>
    public bool IsUserSecretWordIdUsed (int campaignId) {
        // Linear Contains on the used list.
        return MySecretWordIdUsedList.Contains(campaignId);
    }

    /// <summary>
    /// キャンペーンで使用済みのシークレットワードセット
    /// </summary>
    public void SetUserSecretWordIdUsed (int campaignId) {
        // Adds the id once; repeated calls leave the list unchanged.
        if (!MySecretWordIdUsedList.Contains(campaignId)) {
            MySecretWordIdUsedList.Add(campaignId);
        }
    }
    /// <summary>
    /// キャンペーンで使用済みのシークレットワードセット
    /// </summary>
    private void SetUserSecretWordIdUsed (List<int> idList) {
        // Load replaces the whole list with the stored one.
        MySecretWordIdUsedList = idList;
    }
    #endregion
    #region ScenarioScript
    /// <summary>
    /// シナリオスクリプトIDリストが存在しているか
    /// </summary>
    public bool IsUserScenarioScriptIdExist (int scenarioScriptId) {
        // Linear Contains on the script id list.
        return MyScenarioScriptIdList.Contains(scenarioScriptId);
    }

    /// <summary>
    /// シナリオスクリプトIDリストセット
    /// </summary>
    public void SetUserScenarioScriptId (int scenarioScriptId) {
        // Adds the id once, skipping ids already present.
        if (!MyScenarioScriptIdList.Contains(scenarioScriptId)) {
            MyScenarioScriptIdList.Add(scenarioScriptId);
        }
    }
    /// <summary>
    /// シナリオスクリプトIDリストセット
    /// </summary>
    private void SetUserScenarioScriptId (List<int> idList) {
        // Load replaces the whole list with the stored one.
        MyScenarioScriptIdList = idList;
    }
    #endregion

    /// <summary>
    /// 妖怪の経験値を加算して取得する。
    /// </summary>
    public UserYoukai AddExpUserYoukai(UserYoukai userYoukai, int addExp) {
        // The master youkai record supplies the id used for the final stat lookup.
        MasterData.Youkai youkaiData = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
        // Leveling stops at this maximum even when exp passes further thresholds.
        int maxLevel = YoukaiParameterDatabase.GetLevelMax(userYoukai.youkai_id);
        int exp = userYoukai.exp + addExp;
        int level = userYoukai.level;
        // The instrument type for the starting level is captured before the level changes, to be
        // compared afterwards.
        InstrumentType currentType = GameManager.Instance.GetInstrumentTypeFromLevel(userYoukai.level);
        // 最大レベルの場合は無条件に加算して終了
        if (maxLevel > userYoukai.level) {
            // 現在Lvの次のパラメータを取得し、現在の経験値以下の場合はｔｒｕｅになる。
            MasterData.YoukaiParameter youkaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, level + 1);
            // Keeps stepping up while the total experience reaches the next level's threshold.
            // It stops when the database has no parameter for level+1. With
            // thresholds 100 and 250 and 260 total, the level rises by two.
            while (youkaiParameter != null && exp >= youkaiParameter.Exp()) {
                level = youkaiParameter.Level();
                youkaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, level + 1);
            }
        }
        // Stats are read for the final level. At max level this is the current level, while exp
        // keeps growing without a cap.
        MasterData.YoukaiParameter currnetYoukaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(youkaiData.Id(), level);

        InstrumentType nextType = GameManager.Instance.GetInstrumentTypeFromLevel(level);
        
        userYoukai.level = level;
        userYoukai.exp = exp;
        userYoukai.performance = currnetYoukaiParameter.Performance();
        userYoukai.technique = currnetYoukaiParameter.Technique();
        userYoukai.hp = currnetYoukaiParameter.Hp();
        userYoukai.agility = currnetYoukaiParameter.Agility();
        userYoukai.defense = currnetYoukaiParameter.Defense();
        // The equipped instrument switches to the new type only when the level-up reached a higher
        // instrument type; otherwise the chosen one stays. Example: if levels up to 9 map to First
        // and 10 to Second, going from 8 to 10 sets the Second value.
        userYoukai.instrument = (int)currentType < (int)nextType ? (int)nextType : userYoukai.instrument;
        userYoukai.is_instruments = GetInstrumentList(level);
        // Returns the same object it changed, which callers still have to store through
        // UpdateUserYoukai.
        return userYoukai;
    }

	/// <summary>
	/// レベルから使用可能な楽器リストを取得する
	/// </summary>
	private int[] GetInstrumentList( int level ) {
		// Starts with only the first instrument usable, which covers First and any other type not
		// tested below.
		int[] is_instruments = new int[]{ 1,0,0,0,0 };

		InstrumentType type = GameManager.Instance.GetInstrumentTypeFromLevel( level );
		// Each higher type unlocks one more slot, up to four of the five. The fifth slot is never
		// set here.
		if( type == InstrumentType.Second ) {
			is_instruments = new int[]{ 1,1,0,0,0 };
		} else if( type == InstrumentType.Third ) {
			is_instruments = new int[]{ 1,1,1,0,0 };
		} else if( type == InstrumentType.Fourth ) {
			is_instruments = new int[]{ 1,1,1,1,0 };
		}
		return is_instruments;
	}

    /// <summary>
	/// ラストボス登場状態情報
	/// (ユーザーデータに保存しておくのだろうか・・・)
    /// </summary>
    internal void SetCurrentLastBossState(int lastBossState) {
        // Saved and loaded by Save and Load, with a default of 0.
        MyCurrentLastBossState = lastBossState;
    }
    internal int GetCurrentLastBossState() {
        return MyCurrentLastBossState;
    }

    /// <summary>
    /// ラストボス登場状態情報
    /// (ユーザーデータに保存しておくのだろうか・・・)
    /// </summary>
    internal void SetCurrentHardLastBossState(int lastBossState) {
        // Saved and loaded like the normal last boss state.
        MyCurrentHardLastBossState = lastBossState;
    }

    internal int GetCurrentHardLastBossState() {
        return MyCurrentHardLastBossState;
    }
    /// <summary>
    /// ゲームクリア状態情報
    /// (ユーザーデータに保存しておくのだろうか・・・)
    /// </summary>
    internal void SetGameClear(int gameClearState) {
        // Saved and loaded, with a default of 0.
        MyGameClear = gameClearState;
    }
    internal int GetGameClear() {
        return MyGameClear;
    }
    
    /// <summary>
    /// 開始したプラットフォーム情報をセット
    /// </summary>
    internal void SetPlatformInfo(ClientType platform) {
        // Stores the enum's int value; Save and Load keep it as an int.
        MyPlatform = (int)platform;
    }

    /// <summary>
    /// スマホに機種変更していないかチェック
    /// </summary>
    internal bool IsChangePlatform() {
        // True when the stored platform differs from the client type this build runs as.
        return MyPlatform != (int)ClientType.Now;
    }
    /// <summary>
    /// L5達成報酬菅を表示したか情報を取得
    /// </summary>
    /// <returns>The current L5 reward status.</returns>
    internal int GetCurrentL5RewardStatus () {
        // Saved and loaded, with a default of 0.
        return MyCurrentL5RewardStatus;
    }
    /// <summary>
    /// L5達成報酬菅を表示したか情報を更新
    /// </summary>
    /// <param name="rewardStatus">Reward status.</param>
    internal void SetCurrentL5RewardStatus (int rewardStatus) {
        // Save writes the value set here.
        MyCurrentL5RewardStatus = rewardStatus;
    }
}
