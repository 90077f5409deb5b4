/*
 * Loads the "texts" table and indexes its rows by their Name column so that UI strings can be
 * fetched by key. Get(key) returns the Japanese text, and Get(key, arg0) formats it with one
 * argument. Initialize must run first, since the key index is filled only there.
 */
using System.Collections.Generic;

public class TextDatabase : Database<MasterData.Text>
{
    /// <summary>
    /// データベースの名前
    /// </summary>
    public static readonly string Name = "texts";

    /// <summary>
    /// キーが要素。キーはわかりやすくしたい。
    /// </summary>
    private static Dictionary<string, MasterData.Text> AllDataListByKey = new Dictionary<string, MasterData.Text>();

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.Text>.InitializeCommon(TextDatabase.Name);

        // キー参照用のを作成しておく
        foreach (MasterData.Text textData in TextDatabase.AllList.Values)
        {
            // Indexer assignment instead of Add: when two rows share a name, the later row
            // enumerated replaces the earlier one rather than throwing.
            AllDataListByKey[textData.Name()] = textData;
        }
    }

    /// 取得する。
    public static string Get(string key)
    {
        // キーがはいってるかチェックしつつ
        try
        {
            // An unknown key makes the dictionary indexer throw. The catch logs the key and
            // returns an empty string, so callers never see the exception. Only the Ja column is
            // read.
            return AllDataListByKey[key].Ja();
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError("[" + TextDatabase.Name + "] Key<" + key +"> is not found. : " + e);
            return string.Empty;
        }
    }

    /// 取得する。
    public static string Get(string key, string arg0)
    {
        // Fills the {0} placeholder of the looked-up text. For a missing key, formatting the empty
        // string gives an empty result.
        return string.Format(Get(key), arg0);
    }
}
