/*
 * Wraps the "youkai_models" master table; only Initialize is defined here.
 */
using UnityEngine;
using MasterData;

/// <summary>
/// 妖怪モデルデータベース
/// </summary>
public class YoukaiModelDatabase : Database<MasterData.YoukaiModel>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "youkai_models";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        // Registers the table name with the shared base class.
        Database<MasterData.YoukaiModel>.InitializeCommon(YoukaiModelDatabase.Name);
    }


 
}
