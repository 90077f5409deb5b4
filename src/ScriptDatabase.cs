/*
 * Wraps the "scripts" master table: Initialize registers the table name, and GetAllScriptList
 * returns its rows as a list.
 */
using System.Collections.Generic;
using MasterData;

/// <summary>
/// スクリプトデータベース
/// </summary>
public class ScriptDatabase : Database<MasterData.Script>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "scripts";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.Script>.InitializeCommon(ScriptDatabase.Name);
    }

    //-------------------------------------------------------------------
    /// <summary>
    ///  リストに登録されたスクリプト情報を取得する
    /// </summary>
    public static List<MasterData.Script> GetAllScriptList()
    {
        // New list per call in AllList.Values order, so callers may add or remove entries without
        // affecting AllList.
        List<MasterData.Script> allScriptList = new List<MasterData.Script>();
        foreach (MasterData.Script scriptData in AllList.Values)
        {
            allScriptList.Add(scriptData);
        }
        return allScriptList;
    }


}
