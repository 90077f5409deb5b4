/*
 * Wraps the "music_details" master table: Initialize registers the table name, and GetDataFormID
 * returns the row for an id or null when it is absent.
 */
using UnityEngine;
using MasterData;

/// <summary>
/// 音楽詳細データベース
/// </summary>
public class MusicDetailDatabase : Database<MasterData.MusicDetail>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "music_details";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.MusicDetail>.InitializeCommon(MusicDetailDatabase.Name);
    }

    /// <summary>
    /// id から取得
    /// </summary>
    public static MasterData.MusicDetail GetDataFormID(int id)
    {
        MasterData.MusicDetail result = null;
        // Null on a miss, matching the other single-row getters.
        if (MusicDetailDatabase.TryGet(id, out result))
        {
            return result;
        }
        return null;
    }

}
