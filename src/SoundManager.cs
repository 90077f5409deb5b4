/*
 * Sets up ADX2 sound and wraps playing, stopping, volume and timing for the BGM, SE, TapSE and
 * voice categories. CreateCriPrefabs must run first, because it builds the CRI objects and adds
 * the manager, player and installer components that the other methods call through. The load
 * methods swap which cue sheets are loaded in each category. They also record, in the KeyName
 * fields, the sheet that play and enable checks use. BGM play time comes from the manager plus a
 * latency correction built from the estimator result, a per-device value and a config value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サウンド再生機の管理.
/// </summary>
internal sealed class SoundManager : Singleton<SoundManager>
{
    // ADX2 マネージャ.
    private Adx2Manager  m_Adx2Manager;
    // ADX2 インストーラ.
    private Adx2Installer  m_Adx2Installer;
    // ADX2 再生機.
    private Adx2Player  m_Adx2Player;

    // セットアップ完了フラグ.
    private bool  IsCreateCriPrefabs  = false;

    // CriEstimatedLatency
    private uint  CriEstimatedLatency  = 0;

    // コンフィグでの補正値
    private int  AdjustTimeConfig  = 0;

    // OSによる補正値
    private int  AdjustTimeAndroid  = 0;

    /// <summary>バックグラウンドミュージックのキー.</summary>
    private string  KeyNameBgm  = string.Empty;
    /// <summary>サウンドエフェクトのキー.</summary>
    private string  KeyNameSe  = string.Empty;
    /// <summary>TapSEのキー.</summary>
    private string  KeyNameTapSe  = string.Empty;
    /// <summary>ボイスのキー.</summary>
    private string  KeyNameVoice  = string.Empty;

    /// <summary>再生中のMusicBG名.</summary>
    private string  CueNameBgm  = string.Empty;

    /// <summary>インストールがすべて完了したかどうかのフラグ.</summary>
    private bool  IsInstallFinished  = true;


    // ADX2 マネージャ
    private readonly string  CriWareObjectName  = "CRIWARE";
    // PREFABデータ
    private readonly string  CriPrefabPath  = "Prefabs/CriObject/";

    // CueシートのサウンドのデフォルトVolume.
    private readonly float  DefaultVolume  = 1.0f;

    /// <summary>
    /// BGM 再生時間計測.
    /// </summary>
    private float  BgmTimeAccumulatedDeltaTime  = 0.0f;
    
    /// <summary>
    /// 外部アセットをロード可能な状態か.
    /// </summary>
    private bool  IsOutGameSoundLoadFinished  = false;


    /// <summary>
    /// 楽曲プレビュー用にSEを読み込む
    /// </summary>
    /// <param name="bgmNumber"></param>
    /// <param name="voiceFileNames"></param>
    /// <param name="isInternalBGM"></param>
    internal void CreateAtomSource(int bgmNumber, string[] voiceFileNames, bool isInternalBGM)
    {
        // Setup runs first because the in-game load calls into m_Adx2Manager, which only setup
        // creates.
        CreateCriPrefabs();
        LoadExternalSoundDataToInGame (bgmNumber, voiceFileNames, isInternalBGM);
    }


    /// <summary>
    /// ゲーム外で再生するSEを読み込む
    /// </summary>
    internal void CreateAtomSource()
    {
        // Create Prefabs.
        CreateCriPrefabs();

        // リソースをロード.
        LoadExternalSoundDataToOutGame(true);
    }

    /// <summary>
    /// デバック用のロード処理
    /// </summary>
    /// <param name="cueName"></param>
    /// <param name="voiceFileName"></param>
    internal void DebugCreateAtomSource(string cueName, string voiceFileName, bool isSeLoad = false)
    {
        // Both sheets this debug path can load are flagged internal.
        bool isInternalBGM = true;

        // SE読み込み
        if(isSeLoad)
        {
            // アセット.
            m_Adx2Manager.UnloadSoundData(Adx2Const.CATEGORY.SE);
            // The SE key is set to the in-game common sheet so IsSeEnable and PlaySe look it up.
            KeyNameSe = SoundDefine.ExternalInGameCommonSEFileName;
            m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.SE, SoundDefine.ExternalInGameCommonSEFileName, //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalInGameCommonSEFileName + ".acb", //
                                    null, isInternalBGM);
        }

        // ボイス読み込み
        if(cueName != null || voiceFileName != null)
        {   
            // アセット.
            m_Adx2Manager.UnloadSoundData(Adx2Const.CATEGORY.VOICE);  
            // The reload happens when either argument is non-null, but the sheet is named and
            // found only by voiceFileName.
            m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.VOICE, voiceFileName, SoundDefine.ExternalVoicePath + voiceFileName + ".acb", //
                                        null, isInternalBGM);
            // Later PlayVoice calls without a file name play from this sheet.
            KeyNameVoice = voiceFileName;
        }
    }


    /// <summary>
    /// サウンド再生機を生成する.
    /// </summary>
    internal void CreateCriPrefabs()
    {
        // The flag makes setup run once; later calls return at once.
        if(!IsCreateCriPrefabs) 
        {
            // Prefabインスタンス生成.
            CriWareErrorHandler  m_CriWareErrorHandler = //
                    (CriWareErrorHandler)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<CriWareErrorHandler>(CriPrefabPath + "CriWareErrorHandler"));
            // Each CRI object is parented under the SoundManager singleton's transform, so it is
            // destroyed along with that object.
            m_CriWareErrorHandler.gameObject.transform.SetParent(Singleton<SoundManager>.Instance.transform);

            CriWareInitializer  m_CriWareInitializer  = //
                    (CriWareInitializer)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<CriWareInitializer>(CriPrefabPath + "CriWareLibraryInitializer"));
            m_CriWareInitializer.gameObject.transform.SetParent(Singleton<SoundManager>.Instance.transform);

            CriAtomServer.instance.gameObject.transform.SetParent(Singleton<SoundManager>.Instance.transform);

            // ゲームオブジェクト生成
            CriAtom  CriAtomObject = null;
            // Searches direct children only, by exact name, and adds CriAtom to the first match.
            for(int i = 0;i < Singleton<SoundManager>.Instance.transform.childCount; ++i)
            {
                GameObject  fatherObj = (GameObject)Singleton<SoundManager>.Instance.transform.GetChild(i).gameObject;
                if(fatherObj.name == CriWareObjectName)
                {
                    CriAtomObject = fatherObj.AddComponent<CriAtom>();
                    break;
                }
            }
            if(CriAtomObject == null)
            {
                Debug.LogError("Missing " + CriWareObjectName + " Object");
                // Returning here leaves IsCreateCriPrefabs false and m_Adx2Manager unset, so a
                // later call runs the whole setup again, including the prefab instantiation above.
                return;
            }

            // Managerの生成と初期化.
            m_Adx2Manager = this.gameObject.AddComponent<Adx2Manager>();
            m_Adx2Manager.SetCriAtom(CriAtomObject);
            // The manager gets its CriAtom before Initialize loads the ACF file, and the player is
            // handed the manager only after that.
            m_Adx2Manager.Initialize(SoundDefine.AcfFileName);

            // ADX2 再生機を生成する.
            m_Adx2Player = this.gameObject.AddComponent<Adx2Player>();
            m_Adx2Player.SetManager(m_Adx2Manager);

            // ADX2 インストーラを生成する.
            m_Adx2Installer = this.gameObject.AddComponent<Adx2Installer>();

            // Common config is initialized only once the manager, player and installer components
            // exist.
            Singleton<GameManager>.Instance.InitCommonConfig();

            // Set last, so only a setup that got this far is marked done.
            IsCreateCriPrefabs = true;
        }
    }


    private void LoadExternalSoundDataToOutGame(bool isInternalBGM = true)
    {
        // The out-game set stays loaded across calls; the in-game and tutorial loads clear this
        // flag so the next out-game call reloads it.
        if (IsOutGameSoundLoadFinished)return;

        // All four categories are emptied first, so sheets from a previous in-game load do not
        // remain.
        m_Adx2Manager.UnloadSoundData (Adx2Const.CATEGORY.BGM);
        m_Adx2Manager.UnloadSoundData (Adx2Const.CATEGORY.SE);
        m_Adx2Manager.UnloadSoundData (Adx2Const.CATEGORY.VOICE);
        m_Adx2Manager.UnloadSoundData (Adx2Const.CATEGORY.TAPSE);

        bool isInternalSeAndVo = true;
        // Three BGM sheets are loaded together, the out-game one and two preview sheets, each with
        // an .awb; the SE sheet below passes null for its .awb path.
        m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.BGM, SoundDefine.ExternalOutGameBGMFileName, //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalOutGameBGMFileName + ".acb", //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalOutGameBGMFileName + ".awb", isInternalBGM);

        m_Adx2Manager.LoadSoundData (Adx2Const.CATEGORY.BGM, SoundDefine.ExternalInGamePreviewBGMFileName, //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalInGamePreviewBGMFileName + ".acb", //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalInGamePreviewBGMFileName + ".awb", isInternalBGM);

        m_Adx2Manager.LoadSoundData (Adx2Const.CATEGORY.BGM, SoundDefine.ExternalInGamePreviewBGMFileName2, //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalInGamePreviewBGMFileName2 + ".acb", //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalInGamePreviewBGMFileName2 + ".awb", isInternalBGM);

        m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.SE, SoundDefine.ExternalOutGameSEFileName, //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalOutGameSEFileName + ".acb", //
                                    null, isInternalSeAndVo);

        m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.VOICE, SoundDefine.ExternalOutGameVoiceFileName, //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalOutGameVoiceFileName + ".acb", //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalOutGameVoiceFileName + ".awb", isInternalSeAndVo);

        // Only the first BGM sheet becomes the key, so IsBgmEnable checks it and not the preview
        // sheets.
        KeyNameBgm = SoundDefine.ExternalOutGameBGMFileName;
        KeyNameSe = SoundDefine.ExternalOutGameSEFileName;
        // No TapSE sheet is loaded here, so the TapSE key is cleared.
        KeyNameTapSe = string.Empty;
        KeyNameVoice = SoundDefine.ExternalOutGameVoiceFileName;
        IsOutGameSoundLoadFinished = true;
    }


    private void LoadExternalSoundDataToInGame(int bgmNumber, string[] voiceFileNames, bool isInternalBGM)
    {
        // The caller's flag is replaced: music whose master category is 4 loads its BGM and TapSE
        // as non-internal, and all other music loads them as internal.
        isInternalBGM = !IsRealMoney (bgmNumber);
  
        // 外部アセットの解放.
        m_Adx2Manager.UnloadSoundData(Adx2Const.CATEGORY.BGM);
        m_Adx2Manager.UnloadSoundData(Adx2Const.CATEGORY.SE); 
        m_Adx2Manager.UnloadSoundData(Adx2Const.CATEGORY.VOICE);
        m_Adx2Manager.UnloadSoundData(Adx2Const.CATEGORY.TAPSE);

        // Cleared so the next out-game CreateAtomSource reloads its sheets instead of returning
        // early.
        IsOutGameSoundLoadFinished = false;
        string  bgmFolderName = MusicDatabase.GetBgmFolderNameFromID(bgmNumber);
        // Paths are folder plus file plus extension, so folder "a/" and file "b" give "a/b.acb"
        // and "a/b.awb".
        string  bgmFileName = MusicDatabase.GetBgmFileNameFromID(bgmNumber);
        string  tapseFolderName = MusicDatabase.GetTapSeFolderNameFromID(bgmNumber);
        string  tapseFileName = MusicDatabase.GetTapSeFileNameFromID(bgmNumber);

        bool isInternalSeAndVo = true;
        m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.BGM, bgmFileName, bgmFolderName + bgmFileName + ".acb", //
                                    bgmFolderName + bgmFileName + ".awb", isInternalBGM);
        m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.TAPSE, tapseFileName, tapseFolderName + tapseFileName + ".acb", //
                                    null, isInternalBGM);

        m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.SE, SoundDefine.ExternalInGameCommonSEFileName, //
                                    SoundDefine.ExternalCommonPath + SoundDefine.ExternalInGameCommonSEFileName + ".acb", //
                                    null, isInternalSeAndVo);
        // The common voice sheet is loaded every time and becomes the voice key, so the per-music
        // voice files below are played by passing their name as PlayVoice's fileName.
        string voiceFile = SoundDefine.ExternalInGameCommonVoiceFileName;
        m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.VOICE, voiceFile, SoundDefine.ExternalVoicePath + voiceFile + ".acb", //
                                    null, isInternalSeAndVo);

        // A null array loads no extra voices, and null or empty entries are skipped, so {"", "v1"}
        // loads just v1.
        if (voiceFileNames != null)
        {
            for (int i = 0; i < voiceFileNames.Length;++i)
            {
                if(!string.IsNullOrEmpty(voiceFileNames[i]))
                {
                    m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.VOICE, voiceFileNames[i], SoundDefine.ExternalVoicePath + voiceFileNames[i] + ".acb", null, isInternalSeAndVo);
                }
            }
        }

        KeyNameBgm  = bgmFileName;
        KeyNameTapSe = tapseFileName;
        KeyNameSe = SoundDefine.ExternalInGameCommonSEFileName;
        KeyNameVoice = voiceFile;
    }

    internal void LoadExternalSoundDataToInGameForTutorial(int bgmNumber)
    {
        // 外部アセットの解放.
        m_Adx2Manager.UnloadSoundData (Adx2Const.CATEGORY.BGM);

        // Only BGM was unloaded, so the SE, voice and TapSE sheets and their keys stay as the last
        // load left them. The out-game flag is still cleared because the out-game BGM is gone.
        IsOutGameSoundLoadFinished = false;
        string  bgmFolderName = MusicDatabase.GetBgmFolderNameFromID (bgmNumber);
        string  bgmFileName = MusicDatabase.GetBgmFileNameFromID (bgmNumber);

        bool isInternalSeAndVo = true;
        // The BGM is flagged internal here whatever its music category, unlike in the in-game
        // load.
        m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.BGM, bgmFileName, bgmFolderName + bgmFileName + ".acb", //
                                    bgmFolderName + bgmFileName + ".awb", isInternalSeAndVo);

        KeyNameBgm  = bgmFileName;
    }

    /// <summary>
    /// インストーラの実行.
    /// </summary>
    /// <returns>The install.</returns>
    /// <param name="isCheck">外部アセットの確認フラグ.</param>
    internal IEnumerator CoInstall(bool isCheck)
    {
        // プレロード開始.
        IsInstallFinished = false;

        // Prefab設定.
        CreateCriPrefabs();

        // Each pass checks the files and then runs the installer; CoExecute runs even after a
        // failed check. A failure calls Retry and the loop repeats, and only CoExecute's success
        // callback sets the flag that ends it.
        while (!IsInstallFinished)
        {
            yield return StartCoroutine(m_Adx2Installer.CoCheckFiles( //
                                            () => {
                                        m_Adx2Installer.Retry();
                                        Debug.Log("Failed.");
                                    }, //
                                            () => {
                                        Debug.Log("OK.");
                                    }));
            yield return StartCoroutine(m_Adx2Installer.CoExecute( //
                                            () => {
                                        m_Adx2Installer.Retry();
                                    }, //
                                            () => {
                                        IsInstallFinished = true;
                                    }, isCheck));
        }
        yield return 0;
    }

        // インストールがすべて完了したかどうかのフラグを返す.
    internal bool  IsInstallFinishedFlag(){
        // True before the first CoInstall and again once a pass succeeds; false while CoInstall is
        // looping.
        return IsInstallFinished;
    }

    /// <summary>
    /// 外部アセットの解凍率を表します.
    /// </summary>
    /// <returns>The progress.</returns>
    public float GetProgress()
    {
        // Reads the installer directly, so CreateCriPrefabs must have run.
        return m_Adx2Installer.GetProgress();
    }

    /// <summary>
    /// バックグラウンドミュージックが再生可能かどうかを表します.
    /// </summary>
    /// <returns><c>true</c>, if bgm is enabled, <c>false</c> otherwise.</returns>
    internal bool IsBgmEnable()
    {
        // Short-circuits, so a missing manager returns false without being touched; the last check
        // asks about the sheet named by KeyNameBgm.
        return ((m_Adx2Manager != null)
            && m_Adx2Manager.IsInitialized
            && m_Adx2Manager.IsLoadSoundData(Adx2Const.CATEGORY.BGM, KeyNameBgm));
    }

    /// <summary>再生中のMusicBG名を比較する.</summary>
    internal bool IsPlayingBgmName(string bgmName){
        // Compares with the cue recorded by StartBgm; StopBgm clears it to empty.
        return CueNameBgm == bgmName;
    }

    /// <summary>
    /// BGM の再生時間補正値をセット.
    /// </summary>
    internal void SetBgmTime(long time = 0)
    {
        // Divides by 1000, so 2500 becomes 2.5, the same unit UpdateBgmTime adds from
        // Time.deltaTime.
        BgmTimeAccumulatedDeltaTime = time / 1000f; 
    }

    /// <summary>
    /// BGM 再生時間カウントアップ.
    /// </summary>
    internal void UpdateBgmTime()
    {
        if(IsPlayBgm() == true)
        {    
            // Accumulates only while IsPlayBgm is true for the recorded cue.
            BgmTimeAccumulatedDeltaTime += UnityEngine.Time.deltaTime;
        }
    }

    /// <summary>
    /// BGM の再生時間補正値を加算.
    /// </summary>
    /// <param name="addTime"></param>
    internal void AddBgmTime(float addTime)
    {
        if(IsPlayBgm() == true)
        {    
            BgmTimeAccumulatedDeltaTime += addTime;
        }
    }

    /// <summary>
    /// BGM 再生時間取得.
    /// </summary>
    internal long GetBgmTime()
    {
        long time = 0;
        // Returns 0 when no cue is recorded, so after StopBgm the time reads zero without querying
        // the manager.
        if(CueNameBgm.Length > 0)
        {
            time = m_Adx2Manager.GetTime(Adx2Const.CATEGORY.BGM, CueNameBgm) + (long)GetBgmTimeLatency();
        }

        return time;
    }

    internal long GetBgmTimeLatency()
    {
        // Takes 70% of the estimated latency off and adds the device and config offsets: latency
        // 100, device 20 and config -10 give -70 + 20 - 10 = -60. The product is truncated toward
        // zero, so latency 15 contributes -10, not -10.5.
        return -(long)((float) CriEstimatedLatency * 0.7f) + (long)AdjustTimeAndroid + (long)AdjustTimeConfig;
    }

    /// <summary>
    /// バックグラウンドミュージックを再生します.
    /// </summary>
    /// <param name="cueName">Cue name.</param>
    /// <param name="time">Time.</param>
    internal void StartBgm(string cueName = null, int time = 0)
    {
        // Whatever plays in the BGM category is stopped before the new cue starts.
        if (IsStartBgm())
        {
		    m_Adx2Manager.Stop(Adx2Const.CATEGORY.BGM);
        }

		// The time argument becomes the player's start time for this play.
		SetAdx2PlayerParameter (time, false);
        m_Adx2Player.PlayNormal (Adx2Const.CATEGORY.BGM, cueName, DefaultVolume, false);
        // Recorded even when cueName is null; GetBgmTime, IsPlayBgm and RestartBgm all read it.
        CueNameBgm = cueName;
    }

    internal void RestartBgm()
    {
        if (!string.IsNullOrEmpty(CueNameBgm)) {
            // Replays the last recorded cue from the start; does nothing after StopBgm, which
            // empties the name.
            StartBgm (CueNameBgm, 0);
        }
    }

    /// <summary>
    /// バックグラウンドミュージックを停止する.
    /// </summary>
    internal bool StopBgm()
    {
        bool isSuccess = false;
        if (IsBgmEnable())
        {
            isSuccess = m_Adx2Manager.Stop(Adx2Const.CATEGORY.BGM);
        }
        // The name is cleared even when the stop is skipped, so timing and IsPlayBgm then treat
        // BGM as stopped. The result is true only when a stop call was made and succeeded.
        CueNameBgm = string.Empty;
        return isSuccess;
    }

    /// <summary>
    /// バックグラウンドミュージックが再生済みかどうかを表します.
    /// </summary>
    /// <returns><c>true</c>, if start bgm was ised, <c>false</c> otherwise.</returns>
    internal bool IsStartBgm()
    {
        // Unlike IsPlayBgm, this checks the whole BGM category, not the recorded cue.
        return (IsBgmEnable() && m_Adx2Manager.IsPlaying(Adx2Const.CATEGORY.BGM));
    }

    /// <summary>
    /// バックグラウンドミュージックが再生完了したかどうかを表します.
    /// </summary>
    /// <returns><c>true</c>, if bgm end was ised, <c>false</c> otherwise.</returns>
    internal bool IsBgmEnd()
    {
        // Also true before any BGM starts, since it only asks whether anything in the category is
        // playing.
        return (!m_Adx2Manager.IsPlaying(Adx2Const.CATEGORY.BGM));
    }

    /// <summary>
    /// BGMが再生中であるかどうかを表します.
    /// </summary>
    /// <returns><c>true</c> if this instance is play bgm; otherwise, <c>false</c>.</returns>
    internal bool IsPlayBgm()
    {
        return (IsBgmEnable() && m_Adx2Manager.IsPlaySound(Adx2Const.CATEGORY.BGM, CueNameBgm));
    }

    /// <summary>
    /// BGM の音量を 0.0～1.0 で指定します.
    /// </summary>
    /// <param name="volume">Volume.</param>
    internal void SetBgmVolume(float volume)
    {
        // MEMO : 引数チェック不正防止のための処理.
        if(m_Adx2Manager == null)
        {
            Debug.LogWarning("m_Adx2Manager is Null");
            return;
        }

        // Values outside 0 to 1 are rejected, not clamped: 1.2 logs a warning and the previous
        // volume stays.
        if((volume >= 0.0f) && (volume <= 1.0f))
        {
            m_Adx2Manager.SetCategoryVolume(Adx2Const.CATEGORY.BGM, volume);
        }
        else
        {
            Debug.LogWarning("BGM Volume Invalid Value=" + volume);
        }
    }
    
    /// <summary>
    /// 実行中の外部アセットの処理を一時停止します.
    /// </summary>
    public void SetPause()
    {
		// Uses the player that CreateCriPrefabs adds, so setup must have run.
		m_Adx2Player.SetPause ();
    }

    /// <summary>
    /// 一時停止している外部アセットの処理を再開します.
    /// </summary>
    public void SetResume()
    {
		m_Adx2Player.SetResume ();
    }

    /// <summary>
    /// サウンドエフェクトが再生可能であるかを表します.
    /// </summary>
    /// <returns><c>true</c>, if se is enabled, <c>false</c> otherwise.</returns>
    internal bool IsSeEnable()
    {
        // Same three checks as IsBgmEnable, against the SE key.
        return ((m_Adx2Manager != null)
            && m_Adx2Manager.IsInitialized
            && m_Adx2Manager.IsLoadSoundData(Adx2Const.CATEGORY.SE, KeyNameSe));
    }
    /// <summary>
    /// TapSEが再生可能であるかを表します.
    /// </summary>
    /// <returns><c>true</c>, if tap se is enabled, <c>false</c> otherwise.</returns>
    internal bool IsTapSeEnable()
    {
        return ((m_Adx2Manager != null)
            && m_Adx2Manager.IsInitialized
            && m_Adx2Manager.IsLoadSoundData(Adx2Const.CATEGORY.TAPSE, KeyNameTapSe));
    }

    /// <summary>
    /// サウンドエフェクトを再生します.
    /// </summary>
    /// <param name="cueName">Cue name.</param>
    internal void PlaySe(string cueName)
    {
        // Requires the SE setting on in GameManager; PlayFast names the sheet by KeyNameSe, so the
        // cue must exist in the sheet the last load made the key.
        if ((m_Adx2Player != null) && (cueName != null) && Singleton<GameManager>.Instance.SePlay)
        {
            SetAdx2PlayerParameter(0, false);
            m_Adx2Player.PlayFast(Adx2Const.CATEGORY.SE, KeyNameSe, cueName, DefaultVolume, false); 
        }
    }

    internal void PlaySe(SoundDefine.SeNumber number)
    {
        PlaySe(SoundDefine.GetSeName(number));
    }

    /// <summary>
    /// Plays the tap se.
    /// </summary>
    /// <param name="cueName">Cue name.</param>
    internal void PlayTapSe(string cueName)
    {
        if((cueName != null) && Singleton<GameManager>.Instance.SePlay)
        {
            // Plays from the sheet in KeyNameTapSe, which the out-game load clears.
            SetAdx2PlayerParameter(0, true);
            m_Adx2Player.PlayFast(Adx2Const.CATEGORY.TAPSE, KeyNameTapSe, cueName , DefaultVolume, false);
        }
    }

	/// <summary>
	/// Plays the se by simple.
	/// </summary>
	/// <param name="cueName">Cue name.</param>
	internal void PlaySeBySimple(string cueName)
	{
		if ((m_Adx2Player != null) && (cueName != null) && Singleton<GameManager>.Instance.SePlay)
		{
            SetAdx2PlayerParameter(0, true);
            // PlayNormal takes no sheet key, unlike PlaySe's PlayFast.
            m_Adx2Player.PlayNormal(Adx2Const.CATEGORY.SE, cueName, DefaultVolume, false);
		}
	}

    /// <summary>
    /// サウンドエフェクトを停止する.
    /// </summary>
    internal void StopSe()
    {
        if(IsSeEnable())
        {
            m_Adx2Manager.Stop(Adx2Const.CATEGORY.SE);
        }
    }

    /// <summary>
    /// 指定したサウンドエフェクトを停止する.
    /// </summary>
    internal void StopSe(string cueName)
    {
        if(IsSeEnable())
        {
            m_Adx2Manager.Stop(Adx2Const.CATEGORY.SE, cueName);
        }
    }

    /// <summary>
    /// TapSEを停止する.
    /// </summary>
    internal void StopTapSe()
    {
        if(IsTapSeEnable())
        {
            m_Adx2Manager.Stop(Adx2Const.CATEGORY.TAPSE);
        }
    }

    /// <summary>
    /// 指定したTapSEを停止する.
    /// </summary>
    internal void StopTapSe(string cueName)
    {
        if(IsTapSeEnable())
        {
            m_Adx2Manager.Stop(Adx2Const.CATEGORY.TAPSE, cueName);
        }
    }

    /// <summary>
    /// ユーザーパラメーターを設定する.
    /// </summary>
    /// <param name="time">Time.</param>
    /// <param name="isUse">If set to <c>true</c> is use.</param>
    private void SetAdx2PlayerParameter(int time, bool isUse)
    {
        // Sets the start time for the next play call and turns off the Android low-latency voice
        // pool on every call.
        if (m_Adx2Player != null) m_Adx2Player.startTime = time;
        if (m_Adx2Player != null) m_Adx2Player.androidUseLowLatencyVoicePool = false;
    }

    /// <summary>
    /// サウンドエフェクトが使用中であるかどうかを判定する.
    /// </summary>
    /// <returns><c>true</c>, if se is playing, <c>false</c> otherwise.</returns>
    internal bool IsSeUsing()
    {
        return (m_Adx2Manager.IsPlaying(Adx2Const.CATEGORY.SE));
    }

    /// <summary>
    /// アサインされているソウル名の音が再生されているか
    /// </summary>
    /// <returns><c>true</c>, if the sound is playing, <c>false</c> otherwise.</returns>
    internal bool IsPlayingSoundName(Adx2Const.CATEGORY category, string soundName)
    {
        bool isPlaying = false;
        // Whatever the category, the query runs only while a TapSE sheet is loaded; otherwise the
        // result is false, for example after the out-game load.
        if(IsTapSeEnable())
        {
            isPlaying = m_Adx2Manager.IsPlayingSoundName(category, soundName);
        }
        
        return isPlaying;
    }

    /// <summary>
    /// サウンドエフェクトの音量を 0.0～1.0 で指定します.
    /// </summary>
    /// <param name="volume">Volume.</param>
    internal void SetSeVolume(float volume)
    {
        // MEMO : 引数チェック不正防止のための処理.
        if(m_Adx2Manager == null)
        {
            Debug.LogWarning("m_Adx2Manager is Null");
            return;
        }

        if((volume >= 0.0f) && (volume <= 1.0f))
        {
            m_Adx2Manager.SetCategoryVolume(Adx2Const.CATEGORY.SE, volume);
            // Voice volume is set together with SE, so the voice category follows this value.
            m_Adx2Manager.SetCategoryVolume(Adx2Const.CATEGORY.VOICE, volume);
        }
        else
        {
            Debug.LogWarning("SE Volume Invalid Value=" + volume);
        }
    }

    /// <summary>
    /// TapSEの音量を 0.0～1.0 で指定します.
    /// </summary>
    /// <param name="volume">Volume.</param>
    internal void SetTapSeVolume(float volume)
    {
        // MEMO : 引数チェック不正防止のための処理.
        if(m_Adx2Manager == null)
        {
            Debug.LogWarning("m_Adx2Manager is Null");
            return;
        }

        if((volume >= 0.0f) && (volume <= 1.0f))
        {
            m_Adx2Manager.SetCategoryVolume(Adx2Const.CATEGORY.TAPSE, volume);     
        }
        else
        {
            Debug.LogWarning("SE Volume Invalid Value=" + volume);
        }
    }

    /// <summary>
    /// ボイスが再生可能であるかを表します.
    /// </summary>
    /// <returns><c>true</c>, if voice is enabled, <c>false</c> otherwise.</returns>
    internal bool IsVoiceEnable()
    {
        return ((m_Adx2Manager != null)
            && m_Adx2Manager.IsInitialized
            && m_Adx2Manager.IsLoadSoundData(Adx2Const.CATEGORY.VOICE, KeyNameVoice));
    }

    /// <summary>
    /// ボイスが再生可能であるかを表します.
    /// </summary>
    /// <returns><c>true</c>, if voice is enabled, <c>false</c> otherwise.</returns>
    internal bool IsVoiceStrEnable()
    {
        // Same check as IsVoiceEnable.
        return ((m_Adx2Manager != null)
            && m_Adx2Manager.IsInitialized
            && m_Adx2Manager.IsLoadSoundData(Adx2Const.CATEGORY.VOICE, KeyNameVoice));
    }

    /// <summary>
    /// ボイスを再生します.
    /// </summary>
    /// <param name="cueName">Cue name.</param>
    internal void PlayVoice(string cueName, bool isForce = false, string fileName = "")
    {
        // Reads as (cueName not null and voice setting on) or isForce, so isForce plays even with
        // voice off or a null cue name.
        if ((cueName != null) && Singleton<GameManager>.Instance.VoicePlay || isForce)
        {
            SetAdx2PlayerParameter(0, true);
            // A non-empty fileName picks that sheet, such as a per-music voice file from the
            // in-game load; otherwise the common voice key is used.
            if (!string.IsNullOrEmpty (fileName)) {
                m_Adx2Player.PlayFast (Adx2Const.CATEGORY.VOICE, fileName, cueName, DefaultVolume, false);
            } else {
                m_Adx2Player.PlayFast(Adx2Const.CATEGORY.VOICE, KeyNameVoice, cueName, DefaultVolume, false);            
            }
        }
    }

    /// <summary>
    /// ボイスを再生します.
    /// </summary>
    /// <param name="cueName">Cue name.</param>
    internal void PlayVoiceStr(string cueName)
    {
        if ((cueName != null) && Singleton<GameManager>.Instance.VoicePlay)
        {
            SetAdx2PlayerParameter(0, false);
            m_Adx2Player.PlayNormal(Adx2Const.CATEGORY.VOICE, cueName, DefaultVolume, false);         
        }
    }

    /// <summary>
    /// 指定したボイスを停止する.
    /// </summary>
    internal void StopVoice(string cueName)
    {
        if(IsVoiceEnable())
        {
            m_Adx2Manager.Stop(Adx2Const.CATEGORY.VOICE, cueName);
        }
    }

    /// <summary>
    /// 指定したボイスを停止する.
    /// </summary>
    internal void StopVoiceStr(string cueName)
    {
        if(IsVoiceStrEnable())
        {
            m_Adx2Manager.Stop(Adx2Const.CATEGORY.VOICE, cueName);
        }
    }

    /// <summary>
    /// ボイスを再生します.列挙型を使って再生する場合.
    /// </summary>
    /// <param name="number">Se number.</param>
    internal void PlayVoice(SoundDefine.SeNumber number)
    {
        PlayVoice(SoundDefine.GetSeName(number));
    }

    internal void PlayVoiceFromSeName (string seName,string fileName)
    {
        PlayVoice(seName, false, fileName);
    }
    /// <summary>
    /// 補正値を取得する
    /// </summary>
    internal void GetLatency()
    {
        // The coroutine finishes in later frames, so GetBgmTimeLatency uses the earlier
        // CriEstimatedLatency (0 at first) until it does; the device offset is set at once.
        StartCoroutine(GetLatencyInfo());
        SetAdjustTimeAndroid();
    }

    private IEnumerator GetLatencyInfo()
    {
        // The estimator is initialized here and finalized after the loop, so each call runs its
        // own measurement.
        CriAtomExLatencyEstimator.InitializeModule();

        while(true)
        {
            // Waits one frame before each poll.
            yield return null;

            // 遅延情報を取得
            var info = CriAtomExLatencyEstimator.GetCurrentInfo();
            if(info.status == CriAtomExLatencyEstimator.Status.Done || info.status == CriAtomExLatencyEstimator.Status.Stop)
            {
                // A Stop status also ends polling, taking whatever estimate the info holds.
                CriEstimatedLatency = info.estimated_latency;
                break;
            }
        }

        CriAtomExLatencyEstimator.FinalizeModule();
        yield break;
    }

    internal int GetAdjustTimeConfig()
    {
        return AdjustTimeConfig;
    }

    internal void SetAdjustTimeConfig(int time)
    {
        AdjustTimeConfig = time;
    }

    private void SetAdjustTimeAndroid()
    {
        string deviceName = GetDeviceInfo.GetDeviceName();
        // The offset looked up for this device name is what GetBgmTimeLatency adds.
        AdjustTimeAndroid = BgmPlaytimeAdjustmentDatabase.GetAdjustTimeFromDeviceName(deviceName);
        Debug.Log("deviceName = " + deviceName  + ", AdjustTimeAndroid = " + AdjustTimeAndroid +
            ", AdjustTimeConfig = " + AdjustTimeConfig);
    }

    /// <summary>
    /// 指定した楽曲がインストールされているかを確認する.
    /// </summary>
    /// <param name="musicID">楽曲ID</param>
    /// <returns>true: インストールされている, false: インストールされていない</returns>
    public bool IsInstalled(int musicID)
    {
        // Music outside category 4 counts as installed without asking the installer.
        bool isInstalled = true;

        if(IsRealMoney(musicID))
        {
            isInstalled = m_Adx2Installer.IsInstalled(musicID);
        }

        return isInstalled;
    }

    /// <summary>
    /// リアルマネーかどうか
    /// </summary>
    /// <param name="musicID">music ID</param>
    /// <returns></returns>
    private bool IsRealMoney(int musicID)
    {
        MasterData.Music music = Database<MasterData.Music>.Get(musicID);

        return (music.Category() == 4);
    }

    /// <summary>
    /// インストール対象のファイルをエントリーする
    /// </summary>
    /// <param name="musicID"></param>
    public void EntryIndividualInstallFile(int musicID)
    {
        // Queues the music; StartIndividualInstall runs the queue and IsIndividualInstallFinished
        // reports when it ends.
        m_Adx2Installer.InstallFile(musicID);
    }

    /// <summary>
    /// インストールを開始する
    /// </summary>
    public void StartIndividualInstall()
    {
        StartCoroutine(m_Adx2Installer.StartInstall());
    }

    /// <summary>
    /// インストールはすべて終了したか？
    /// </summary>
    /// <returns></returns>
    public bool IsIndividualInstallFinished()
    {
        return m_Adx2Installer.IsInstallFinished();
    }

    public bool IsInstallSucceeded()
    {
        return m_Adx2Installer.IsInstallSucceeded();
    }

    public bool IsInstallSucceededWrite()
    {
        return m_Adx2Installer.IsInstallSucceededWrite();
    }


    /// <summary>
    /// adx2Managerが有効かを返す
    /// </summary>
    /// <returns><c>true</c>, if the manager exists, <c>false</c> otherwise.</returns>
    public bool IsAdx2ManagerReady()
    {
        // True once CreateCriPrefabs has got past the CRIWARE search and added the manager.
        return m_Adx2Manager != null;
    }
}
