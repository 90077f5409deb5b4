/*
 * Manages ADX2 sound data and playback grouped by category. Initialize registers the ACF file and
 * fixes the internal and external data roots, and must succeed before the other public methods do
 * anything beyond logging a warning. LoadSoundData and LoadSoundDataAsync add cue sheets under a
 * category and key. Play or PlayFast start cues on a caller-supplied CriAtomSource and record each
 * playback in that category, and Stop, the status queries and GetTime read or trim those records.
 * All of this state lives in one dictionary from category to CategoryData, which holds the loaded
 * cue sheets and the playback list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// サウンドマネージャー
/// </summary>
public class Adx2Manager : MonoBehaviour {

    /// <summary>
    /// 各カテゴリに属するサウンドデータ
    /// </summary>
    private Dictionary<Adx2Const.CATEGORY, CategoryData> m_SoundDataByCategory = new Dictionary<Adx2Const.CATEGORY, CategoryData>();
    /// <summary>
    /// Set once by a successful Initialize and never cleared, so a second Initialize returns true
    /// without registering the ACF again.
    /// </summary>
    private bool m_Initialized;
    /// <summary>
    /// Counts async loads started but not yet delivered. It is raised before each coroutine starts
    /// and lowered in its callback, so IsLoading stays true while any load is outstanding.
    /// </summary>
    private int m_LoadAsyncCounter;
    /// <summary>
    /// Initialize always sets this to empty, so internal ACB and AWB paths are just the names
    /// passed to the load methods.
    /// </summary>
    private string m_InternalSoundDataPath;
    /// <summary>
    /// Root for non-internal sound files; it always ends in a slash so file names can be appended
    /// directly.
    /// </summary>
    private string m_ExternalSoundDataPath;

    public bool IsInitialized { get { return m_Initialized; } }
    public bool IsLoading { get { return m_LoadAsyncCounter > 0; } }

    /// <summary>
    /// CriAtomの実態が移動したため、後から参照を設定する
    /// </summary>
    public void SetCriAtom(CriAtom criAtom)
    {
        // Read only by the whole-category UnloadSoundData, which skips RemoveCueSheet while this
        // is null.
        m_CriAtomReference = criAtom;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public bool Initialize(string acfFileName) {
        // The CRIWARE library must be initialized first. An early call returns false and leaves
        // the manager uninitialized, so the caller can call again later.
        if (!CriWareInitializer.IsInitialized()) {
            Debug.LogError("<Adx2Manager> ADX2初期化前に呼ぶことは出来ません");
            return false;
        }

        if (m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 二重初期化です");
            return true;
        }

        m_InternalSoundDataPath = string.Empty;
        // The slash is added so the name can be appended to a root, e.g. a.acf becomes /a.acf.
        acfFileName = "/" + acfFileName;

        // 外部サウンドデータの場所
        if (Adx2Const.USE_EXTERNAL_SOUND_BY_INSTALL_FOR_TEST)
        {
            // The install path may lack a trailing slash, so one is added to keep later
            // concatenation valid.
            m_ExternalSoundDataPath = Adx2Const.GetLocalInstallPath();
            if (!m_ExternalSoundDataPath.EndsWith("/"))
            {
                m_ExternalSoundDataPath += "/";
            }
        }
        else
        {
            // Example: a data path of /proj/Assets becomes /proj/, then the external folder name
            // and a slash, a sibling of the Assets folder.
            m_ExternalSoundDataPath = Application.dataPath.Replace("/Assets", "/" + Adx2Const.EXTERNAL_SOUND_FOLDER_NAME) + "/";
        }

        // Path.Combine with an empty second part returns the root unchanged, so a root R gives
        // R/a.acf; if R is empty the result is /a.acf.
        string acfFilePath = Path.Combine(CriWare.streamingAssetsPath, m_InternalSoundDataPath) + acfFileName;
        // Unless the data path contains .obb, a leading slash is dropped, so an empty root yields
        // the relative path a.acf instead of an absolute one.
        if(!Application.dataPath.Contains(".obb") && acfFilePath.StartsWith("/"))
        {
            acfFilePath = acfFilePath.Remove(0, 1);
        }

        // No binder is given, so the ACF is registered straight from the computed path.
        CriAtomEx.RegisterAcf(null, acfFilePath);
        m_Initialized = true;
        return true;
    }

    /// <summary>
    /// サウンドデータの読み込み
    /// </summary>
    public void LoadSoundData(Adx2Const.CATEGORY category, string keyName, string acbName, string awbName, bool isInternalSound) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return;
        }
        LoadSoundDataInternal(category, keyName, acbName, awbName, isInternalSound, false);
    }

    public void LoadSoundDataAsync(Adx2Const.CATEGORY category, string keyName, string acbName, string awbName, bool isInternalSound) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return;
        }
        LoadSoundDataInternal(category, keyName, acbName, awbName, isInternalSound, true);
    }

    /// <summary>
    /// Shared by both load methods. It creates the category entry if absent and skips keys already
    /// registered. It then builds the ACB path and the optional AWB path from the internal or
    /// external root, and either registers the cue sheet now or reads the ACB bytes in a coroutine
    /// and registers them when they arrive.
    /// </summary>
    private void LoadSoundDataInternal(Adx2Const.CATEGORY category, string keyName, string acbName, string awbName, bool isInternalSound, bool isAsync) {
        CategoryData categoryData;
        // The category entry is created even when the key later turns out to be a duplicate.
        if (!m_SoundDataByCategory.TryGetValue(category, out categoryData)) {
            categoryData = new CategoryData();
            this.m_SoundDataByCategory[category] = categoryData;
        }
        // A key already present is left as is. For async loads the key is stored only when the
        // callback runs, so a second async request made before then passes this check.
        if (categoryData.CueSheets.ContainsKey(keyName)) {
            return;
        }
        string acbFilePath = null;
        string awbFilePath = null;
        if(isInternalSound) {
            acbFilePath = m_InternalSoundDataPath + acbName;
            // A null AWB name means no separate wave file; the null path is passed on to
            // AddCueSheet.
            if (awbName != null) {
                awbFilePath = m_InternalSoundDataPath + awbName;
            }
        }
        else {
            // 外部サウンドのパス
            acbFilePath = m_ExternalSoundDataPath + acbName;
            if (awbName != null) {
                awbFilePath = m_ExternalSoundDataPath + awbName;
            }
        }
        // When the data path contains .obb, each file is first copied from streaming assets to
        // persistent data, and each copy blocks until its read finishes.
        if(Application.dataPath.Contains(".obb")) {
            if(acbFilePath != null) {
                Debug.Log("acbFilePath = " + acbFilePath);
                SaveExtractObbFile(acbFilePath);
            }
            if (awbFilePath != null) {
                SaveExtractObbFile(awbFilePath);
            }
        }

        if (isAsync) {
            ++m_LoadAsyncCounter;
            // The ACB is read as bytes and registered from memory, while the AWB is still given by
            // path. The bytes stay in CueSheetData until unload.
            StartCoroutine(LoadAsync(acbFilePath, isInternalSound, (byte[] acbData) => {
                CueSheetData cueSheetData = new CueSheetData();
                cueSheetData.Bytes = acbData;
                cueSheetData.CueSheet = CriAtom.AddCueSheet(keyName, acbData, awbFilePath);
                categoryData.CueSheets[keyName] = cueSheetData;
                // The counter is lowered only here, so a load that never succeeds keeps IsLoading
                // true.
                --m_LoadAsyncCounter;
            }));
        }else {
            // 同期ロードはabcのバイト列を保持しないようにする
            CueSheetData cueSheetData = new CueSheetData();
            cueSheetData.Bytes = null;
            cueSheetData.CueSheet = CriAtom.AddCueSheet(keyName, acbFilePath, awbFilePath);
            categoryData.CueSheets[keyName] = cueSheetData;
        }
    }

    private IEnumerator LoadAsync(string path, bool isInternalSound, Action<byte[]> callbackOnFinished) {
        string fileFullPath;
        if(isInternalSound) {
            fileFullPath = Path.Combine(Application.streamingAssetsPath, path);
        }else {
            fileFullPath = "file://" + path;
        }

        bool loadSuccess = false;
        while (!loadSuccess) {
            using (WWW www = new WWW(fileFullPath)) {
                yield return www;
                if (www.error == null) {
                    callbackOnFinished(www.bytes);
                    loadSuccess = true;
                }else {
                    Debug.LogWarningFormat("<Adx2Manager> ファイル[{0}]非同期読み込みエラー : {1}", fileFullPath, www.error);
                }
            }
        }
    }

    /// <summary>
    /// カテゴリの指定したCueSheetの解放
    /// </summary>
    public bool UnloadSoundData(Adx2Const.CATEGORY category, string keyName) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return false;
        }
        CategoryData categoryData;
        // RemoveCueSheet runs whenever the category exists, even if the key was never loaded
        // there, and the method then returns true. A false result only means the category has no
        // entry.
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData)) {
            CriAtom.RemoveCueSheet(keyName);
            CueSheetData cueSheetData;
            if(categoryData.CueSheets.TryGetValue(keyName, out cueSheetData)) {
                // Dropping the byte reference lets the async-loaded ACB data be collected once
                // nothing else refers to it.
                cueSheetData.Bytes = null;
                categoryData.CueSheets.Remove(keyName);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// カテゴリ内の全cueSheetの解放
    /// </summary>
    public bool UnloadSoundData(Adx2Const.CATEGORY category) {
        if (!m_Initialized)
        {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return false;
        }
        CategoryData categoryData;
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData)) {
            // Removes every cue sheet of the category from CriAtom and drops its bytes. If no
            // CriAtom reference has been set, the CriAtom removal is skipped with a warning, but
            // the local records are still cleared.
            foreach(var data in categoryData.CueSheets) {
                string keyName = data.Key;
                CueSheetData cueSheetData = data.Value;
                if (this.m_CriAtomReference != null)
                {
                    CriAtom.RemoveCueSheet(keyName);
                }
                else
                {
                    Debug.LogWarning("<Adx2Manager> ADX2は既に終了済みです");
                }
                cueSheetData.Bytes = null;
            }
            // Clearing after the loop avoids changing the dictionary while it is being enumerated.
            categoryData.CueSheets.Clear();
            return true;
        }
        return false;
    }

    /// <summary>
    /// サウンドデータが読み込まれているかを調べる
    /// </summary>
    public bool IsLoadSoundData(Adx2Const.CATEGORY category, string keyName) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return false;
        }
        CategoryData categoryData;
        // True as soon as the key is recorded; for async loads that happens after the bytes arrive
        // and AddCueSheet runs.
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData) && categoryData.CueSheets.ContainsKey(keyName)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// サウンド再生（指定したサウンドを検索して再生する為、軽いサウンドで使用）
    /// カテゴリ内の全てのCueSheetの中から検索して再生するので、CriAtomがカテゴリ数に増えないように対策をする
    /// </summary>
    public void Play(Adx2Const.CATEGORY category, string soundName, float volume,  CriAtomSource source) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return;
        }
        CategoryData categoryData;
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData)) {
            CriAtomEx.CueInfo cueInfo = new CriAtomEx.CueInfo();
            // Searches cue sheets in dictionary enumeration order and plays from the first one
            // whose ACB has the cue; the cueInfo result itself is not used.
            foreach (var item in categoryData.CueSheets) {
                if (item.Value.CueSheet.acb.GetCueInfo(soundName, out cueInfo)) {
                    // PlayFast repeats the initialization and category checks, which both pass at
                    // this point.
                    PlayFast(category, item.Key, soundName, volume, source);
                    return;
                }
            }
            Debug.LogWarningFormat("<Adx2Manager> サウンド[{0}]がカテゴリ[{1}]の中に見つかりませんでした", soundName, category);
        }else {
            Debug.LogWarningFormat("<Adx2Manager> カテゴリ[{0}]にデータが読み込まれてません", category);
        }
    }

    /// <summary>
    /// サウンド再生（指定したサウンドを検索せず再生する為、重いサウンドで使用）
    /// </summary>
    public void PlayFast(Adx2Const.CATEGORY category, string keyName, string soundName, float volume, CriAtomSource source) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return;
        }
        CategoryData categoryData;
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData)) {
            // Finished playbacks are pruned before adding, so the list grows only with sounds CRI
            // still tracks.
            CleanupPlayingCue(categoryData);
            // The source is reconfigured on every call, so a shared source plays from whichever
            // sheet and volume the latest call gave it.
            source.cueSheet = keyName;
            source.volume = volume;
            PlaybackData playbackData = new PlaybackData();
            playbackData.Adx2Playback = source.Play(soundName);
            playbackData.SoundName = soundName;
            // Each call appends a record, so the same sound name can appear several times.
            categoryData.PlayingCues.Add(playbackData);
        }else {
            Debug.LogWarningFormat("<Adx2Manager> カテゴリ[{0}]にデータが読み込まれてません", category);
        }
    }

    /// <summary>
    /// サウンド停止
    /// </summary>
    public void Stop(Adx2Const.CATEGORY category, string soundName) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return;
        }
        CategoryData categoryData;
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData)) {
            // Stops every record with this name, then removes all of them in one pass; a category
            // with no entry is left alone.
            for (int i = 0; i < categoryData.PlayingCues.Count; ++i) {
                PlaybackData playbackData = categoryData.PlayingCues[i];
                if (playbackData.SoundName == soundName) {
                    playbackData.Adx2Playback.Stop();
                }
            }
            categoryData.PlayingCues.RemoveAll(x => x.SoundName == soundName);
        }
    }

    /// <summary>
    /// サウンドが再生中か
    /// </summary>
    public bool IsPlayingSoundName(Adx2Const.CATEGORY category, string soundName) {
        bool isPlaying = false;

        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return isPlaying;
        }
        CategoryData categoryData;
        // Checks only the record list, without pruning or reading status, so a finished sound
        // counts as playing until PlayFast, IsPlaying or a Stop removes its record.
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData)) {
            for (int i = 0; i < categoryData.PlayingCues.Count; ++i) {
                PlaybackData playbackData = categoryData.PlayingCues[i];
                if (playbackData.SoundName == soundName) {
                    isPlaying = true;
                    break;
                }
            }
        }
        return isPlaying;
    }

    /// <summary>
    /// カテゴリ内の全てのサウンド停止
    /// </summary>
    public bool Stop(Adx2Const.CATEGORY category) {
        bool result = false;

        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return result;
        }
        CategoryData categoryData;
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData)) {
            // Stops all recorded playbacks of the category and clears the list. It returns true
            // whenever the category has an entry, even if nothing was playing.
            for (int i = 0; i < categoryData.PlayingCues.Count; ++i) {
                PlaybackData playbackData = categoryData.PlayingCues[i];
                playbackData.Adx2Playback.Stop();
            }
            categoryData.PlayingCues.Clear();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// 再生をしているか
    /// </summary>
    public bool IsPlaying(Adx2Const.CATEGORY category) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return false;
        }
        CategoryData categoryData;
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData)) {
            // Pruning first makes the count reflect only playbacks CRI has not yet removed.
            CleanupPlayingCue(categoryData);
            return categoryData.PlayingCues.Count > 0;
        }
        return false;
    }

    /// <summary>
    /// カテゴリのボリューム変更
    /// </summary>
    public void SetCategoryVolume(Adx2Const.CATEGORY category, float volumeRate) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return;
        }
        // The enum value is passed as the CRI category index, so the enum's numbering must match
        // the category IDs in the ACF.
        CriAtom.SetCategoryVolume((int)category, volumeRate);
    }

    /// <summary>
    /// カテゴリのボリューム取得
    /// </summary>
    public float GetCategoryVolume(Adx2Const.CATEGORY category) {
        if (!m_Initialized) {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            // An uninitialized manager also returns 0, so this cannot be told apart from a muted
            // category.
            return 0.0f;
        }
        return CriAtom.GetCategoryVolume((int)category);
    }

    /// <summary>
    /// ローカルのデータを削除する
    /// </summary>
    public void ClearLocalData() {
        try {
            // Only the files under the external root are deleted; the directory tree is kept.
            // Failures are logged, not thrown.
            if (Directory.Exists(m_ExternalSoundDataPath)) {
                DeleteAllFiles(m_ExternalSoundDataPath);
                Debug.LogFormat("<Adx2Manager> ディレクトリ[{0}]の中身を削除しました", m_ExternalSoundDataPath);
            }
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("<Adx2Installer> ディレクトリ[{0}]の削除に失敗しました ({1})", m_ExternalSoundDataPath, e);
        }
    }

    private void DeleteAllFiles(string target_dir) {
        string[] fileList = Directory.GetFiles(target_dir);
        string[] dirList = Directory.GetDirectories(target_dir);

        foreach (string file in fileList) {
            // Clearing attributes first lets File.Delete remove read-only files, which it would
            // otherwise refuse.
            File.SetAttributes(file, FileAttributes.Normal);
            File.Delete(file);
        }

        // Recurses into subdirectories, deleting their files but leaving the empty directories in
        // place.
        foreach (string dir in dirList) {
            DeleteAllFiles(dir);
        }
    }

    private void CleanupPlayingCue(CategoryData categoryData) {
        // Removes records whose playback CRI reports as Removed; records in any other state stay.
        categoryData.PlayingCues.RemoveAll(x => x.Adx2Playback.GetStatus() == CriAtomExPlayback.Status.Removed);
    }

    private CriAtom m_CriAtomReference = null;

    /// <summary>
    /// Per-key cue sheet record. Bytes holds the ACB data only for async loads and is null for sync
    /// loads.
    /// </summary>
    private class CueSheetData
    {
        public byte[] Bytes;
        public CriAtomCueSheet CueSheet;
        public CueSheetData() { }
    }

    public long GetTime(Adx2Const.CATEGORY category, string soundName)
    {
        long result = 0;
        if (!m_Initialized)
        {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return result;
        }
        CategoryData categoryData;
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData))
        {
            // If several records share the name, the last one in the list supplies the time. 0
            // means no record, no category entry, or an uninitialized manager.
            for (int i = 0; i < categoryData.PlayingCues.Count; ++i)
            {
                PlaybackData playbackData = categoryData.PlayingCues[i];
                if (playbackData.SoundName == soundName)
                {
                    result = playbackData.Adx2Playback.GetTimeSyncedWithAudio();
                }
            }
        }
        return result;
    }

    /// <summary>
    /// サウンドが再生中か調べる
    /// </summary>
    /// <returns>サウンドが再生中ならばtrue</returns>
    public bool IsPlaySound(Adx2Const.CATEGORY category, string soundName)
    {
        bool result = false;
        if (!m_Initialized)
        {
            Debug.LogWarning("<Adx2Manager> 先に初期化して下さい");
            return result;
        }
        CategoryData categoryData;
        if (m_SoundDataByCategory.TryGetValue(category, out categoryData))
        {
            for (int i = 0; i < categoryData.PlayingCues.Count; ++i)
            {
                PlaybackData playbackData = categoryData.PlayingCues[i];
                if (playbackData.SoundName == soundName)
                {
                    // Unlike IsPlayingSoundName, this needs a record whose playback status is
                    // Playing.
                    if (playbackData.Adx2Playback.status == CriAtomExPlayback.Status.Playing)
                    {
                        result = true;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// One playback started through PlayFast, paired with the sound name that Stop and the status
    /// queries match on.
    /// </summary>
    private class PlaybackData
    {
        public string SoundName { get; set; }
        public CriAtomExPlayback Adx2Playback { get; set; }
    }
    private class CategoryData
    {
        /// <summary>
        /// Records are removed only by CleanupPlayingCue or by either Stop overload.
        /// </summary>
        public List<PlaybackData> PlayingCues = new List<PlaybackData>();
        public System.Collections.Generic.Dictionary<string, CueSheetData> CueSheets = new System.Collections.Generic.Dictionary<string, CueSheetData>();
    }


    /// <summary>
    /// Copies a file from streaming assets to the same relative path under persistent data,
    /// creating the directory first. It spins on isDone, so the call blocks until the read
    /// completes.
    /// </summary>
    private void SaveExtractObbFile(string path)
    {
        string sourcePath = Application.streamingAssetsPath + "/" + path;
        string savePath = Application.persistentDataPath + "/" + path;

        if (!Directory.Exists(Path.GetDirectoryName(savePath)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
        }

        WWW wwwLoveData = new WWW(sourcePath);

        // データロードを待つ
        while (!wwwLoveData.isDone) { }

        // セーブする
        File.WriteAllBytes(savePath, wwwLoveData.bytes);

        // The result is only logged; the method returns normally either way.
        if (File.Exists(savePath))
        {
            Debug.Log("File successfully saved at: " + savePath);
        }
        else
        {
            Debug.Log("Failure!! - File does not exist at: " + savePath);
        }
        wwwLoveData.Dispose();
    }
}
