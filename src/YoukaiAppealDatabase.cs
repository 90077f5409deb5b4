/*
 * Wraps the "youkai_appeals" master table; only Initialize is defined here, and other classes call
 * the inherited Get on it.
 */
using UnityEngine;
using MasterData;

/// <summary>
/// 妖怪アピールデータベース
/// </summary>
public class YoukaiAppealDatabase : Database<MasterData.YoukaiAppeal>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "youkai_appeals";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        // Registers the table name; YoukaiDatabase and YoukaiAppealParameterDatabase read rows
        // through Get.
        Database<MasterData.YoukaiAppeal>.InitializeCommon(YoukaiAppealDatabase.Name);
    }
}
