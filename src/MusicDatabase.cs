/*
 * Wraps the "musics" master table so callers can read single columns of a music row by id. Each
 * getter looks the id up through the inherited TryGet and returns one field: folder, file or cue
 * names for the BGM and tap sound, the data folder, the tap interval, the BPM interval or the
 * total BGM time. A missing id yields null for strings and 0 for numbers. For the numeric getters,
 * callers therefore cannot tell a missing row from a stored zero. GetAllMusicData hands out the
 * rows as a new list.
 */
using System.Collections.Generic;

/// <summary>
///  音楽データベース
/// </summary>
public class MusicDatabase : Database<MasterData.Music>
{
	/// <summary>
	/// 音楽データベースの名前
	/// </summary>
	public static readonly string Name = "musics";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        // Registers this table under "musics"; the getters below read what the base class holds
        // for it.
        Database<MasterData.Music>.InitializeCommon(MusicDatabase.Name);
    }

    /// <summary>
    /// Idから音楽データを取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static MasterData.Music GetDataFromID(int id)
    {
        MasterData.Music result = null;
        // Full row lookup; null when the id is absent.
        if (MusicDatabase.TryGet(id, out result))
        {
            return result;
        }
        return null;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// Bgmフォルダの名前をIdから取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetBgmFolderNameFromID(int id)
    {
        MasterData.Music musicData = null;
        if (MusicDatabase.TryGet(id, out musicData))
        {
            // Folder part of the BGM location; combine with GetBgmFileNameFromID or
            // GetBgmCueNameFromID for the same id.
            return musicData.BgmFolderName();
        } 
        return null;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// Bgmのファイル名をIDから取得
    /// </summary>
    /// <param name="id"></param>
    public static string GetBgmFileNameFromID(int id)
    {
        MasterData.Music musicData = null;
        if (MusicDatabase.TryGet(id, out musicData))
        {
            return musicData.BgmFileName();
        }
        return null;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// Bgmのキュー名をIDから取得
    /// </summary>
    /// <param name="id"></param>
    public static string GetBgmCueNameFromID(int id)
    {
        MasterData.Music musicData = null;
        if (MusicDatabase.TryGet(id, out musicData))
        {
            // Cue name for the same id; null when the id is unknown, like the other string
            // getters.
            return musicData.BgmCueName();
        }

        return null;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// タップ音フォルダの名前をIdから取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetTapSeFolderNameFromID(int id)
    {
        MasterData.Music musicData = null;
        if (MusicDatabase.TryGet(id, out musicData))
        {
            // Tap sound folder, paired with GetTapSeFileNameFromID below.
            return musicData.TapSeFolderName();
        } 
        return null;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// タップ音ファイルの名前をIdから取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetTapSeFileNameFromID(int id)
    {
        MasterData.Music musicData = null;
        if (MusicDatabase.TryGet(id, out musicData))
        {
            return musicData.TapSeFileName();
        } 
        return null;
    }

    /// <summary>
    /// 音楽データフォルダの名前をIdから取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetMusicDataFolderNameFromID(int id)
    {
        MasterData.Music musicData = null;
        if (MusicDatabase.TryGet(id, out musicData))
        {
            // Folder holding this music's data; null when the id is unknown.
            return musicData.MusicDataFolderName();
        }
        return null;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 音楽の譜面タップ可能なインターバルをIdから取得
    /// </summary>
    /// <param name="id"></param>
    public static long GetTapActiveIntervalFromID(int id)
    {
        MasterData.Music musicData = null;
        if (MusicDatabase.TryGet(id, out musicData))
        {
            // Interval returned as long; 0 for an unknown id.
            return musicData.TapActiveInterval();
        }

        return 0;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 音楽のBpm値をIdから取得
    /// </summary>
    /// <param name="id"></param>
    public static float GetBpmIntervalFromID(int id)
    {
        MasterData.Music musicData = null;
        if (MusicDatabase.TryGet(id, out musicData))
        {
            // BpmInterval is returned as a float; 0 for an unknown id.
            return musicData.BpmInterval();
        }

        return 0;
    }

    /// <summary>
    /// BGMの総再生時間(MilliSecond)
    /// Idから取得
    /// </summary>
    /// <param name="id"></param>
    public static int GetBgmTotalTimeFromID(int id)
    {
        MasterData.Music musicData = null;
        if (MusicDatabase.TryGet(id, out musicData))
        {
            // Total playback time in milliseconds as stored in the row; 0 for an unknown id.
            return musicData.BgmTotalTime();
        }
        return 0;
    }

    /// <summary>
    /// すべての音楽情報を取得する
    /// </summary>
    public static List<MasterData.Music> GetAllMusicData()
    {
        // The list is built fresh on each call, so adding or removing entries does not change
        // AllList. Its order follows enumeration of AllList.Values.
        List<MasterData.Music> allMusicData = new List<MasterData.Music>();
        foreach (MasterData.Music musicData in AllList.Values)
        {
            allMusicData.Add(musicData);
        }
        return allMusicData;
    }
}
