/*
 * Loads the "youkai_appeal_parameters" table and, in Initialize, groups its rows into a two-level
 * table keyed by appeal id and then level. GetYoukaiAppealIdAndLevel reads that table.
 * GetAppealDescriptionFromIdAndLevel combines an appeal row, its parameter row and a
 * landing-effect type to fill a description template with color-tagged values. GetLevelMax scans
 * the raw rows instead of the grouped table.
 */
using System.Collections.Generic;
using MasterData;

/// <summary>
/// 妖怪アピールパラメータデータベース
/// </summary>
public class YoukaiAppealParameterDatabase : Database<MasterData.YoukaiAppealParameter>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "youkai_appeal_parameters";

    //-------------------------------------------------------------------
    /// <summary>
    /// 妖怪アピールIDとレベルごとのパラメータを格納
    /// </summary>
    private static Dictionary<int, Dictionary<int, MasterData.YoukaiAppealParameter>> YoukaiParameterExpTypeTable = new Dictionary<int, Dictionary<int, MasterData.YoukaiAppealParameter>>();

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.YoukaiAppealParameter>.InitializeCommon(YoukaiAppealParameterDatabase.Name);

        // Groups consecutive rows by appeal id, so rows with the same id must arrive adjacent. A
        // later repeat of an id, or a repeated level within one id, makes Dictionary.Add throw.
        // For example rows (id 1, level 1), (1, 2), (2, 1) produce {1: {1, 2}, 2: {1}}.
        int befor_appeal_id = - 1;
        Dictionary<int, MasterData.YoukaiAppealParameter> work_appeal_param_table = null;
        foreach (MasterData.YoukaiAppealParameter appealParam in YoukaiAppealParameterDatabase.GetAllList().Values)
        {
            if (appealParam.YoukaiAppealId() != befor_appeal_id)
            {
                if (work_appeal_param_table != null)
                {
                    // 値が変わったらテーブルに登録する
                    YoukaiParameterExpTypeTable.Add(befor_appeal_id, work_appeal_param_table);
                    work_appeal_param_table = null;
                }
                befor_appeal_id = appealParam.YoukaiAppealId();
                work_appeal_param_table = new Dictionary<int, MasterData.YoukaiAppealParameter>();
            }
            // Levels are the inner keys, so each level may appear only once per appeal id.
            work_appeal_param_table.Add(appealParam.Level(), appealParam);
        }

        // 最後のテーブルに登録する
        if (work_appeal_param_table != null)
        {
            // The loop only stores a group when the id changes, so the final group is stored here;
            // with no rows nothing is added.
            YoukaiParameterExpTypeTable.Add(befor_appeal_id, work_appeal_param_table);
        }
    }


    /// <summary>
    /// 妖怪アピールのIDとレベルから妖怪情報を取得する
    /// </summary>
    public static MasterData.YoukaiAppealParameter GetYoukaiAppealIdAndLevel(int youkaiAppealId, int level)
    {
        // Null when either the appeal id or the level is not in the grouped table.
        if (YoukaiParameterExpTypeTable.ContainsKey(youkaiAppealId))
        {
            Dictionary<int, MasterData.YoukaiAppealParameter> appealTypeTable = YoukaiParameterExpTypeTable[youkaiAppealId];
            if (appealTypeTable.ContainsKey(level))
            {
                return appealTypeTable[level];
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }


    /// <summary>
    /// 妖怪アピールIDと妖怪のレベルからDescriptionのTextデータを取得する
    /// </summary>
    public static string GetAppealDescriptionFromIdAndLevel(int appealId, int appealLevel, bool isRhythm, int youkaiModelId = 0, string color = "#ffffff")
    {
        MasterData.YoukaiAppeal        appealData      = YoukaiAppealDatabase.Get(appealId);
        MasterData.YoukaiAppealParameter appealPrmData = GetYoukaiAppealIdAndLevel(appealId, appealLevel);

        string descriptionData = string.Empty;
        string resultData      = string.Empty;

        if (isRhythm == true) 
        {
            // Rhythm branch: uses the rhythm template and fills {0} only.
            descriptionData = appealData.RhythmDescription();

            float rhythm1sdt1 = (float)appealPrmData.RhythmFunctionParameter();

            // The stored rhythm parameter is scaled by 0.01, so a stored 150 is shown as 1.5.
            float  prm1 = rhythm1sdt1 * 0.01f;

            // Each inserted value is wrapped in a Unity rich-text color tag, white by default.
            resultData = string.Format(descriptionData, "<color=" + color + ">" + prm1.ToString() + "</color>");
        }
        else
        {
            descriptionData = appealData.AttackDescription();
            float prm1data = (float)appealPrmData.AttackFunctionParameter();
            int time1 = appealPrmData.AttackFunctionTime();

            // Attack parameters are scaled by 0.1, so a stored 25 is shown as 2.5; the time value
            // is inserted unscaled.
            float prm1 = prm1data * 0.1f;

            // The effect type comes from the landing effect data of youkaiModelId, not from the
            // appeal row; the model id defaults to 0.
            LandingEffectData landingEffectData = LiveDefineAppealWaza.GetLandingEffectDataID(youkaiModelId);

            switch ((int)landingEffectData.EffectType)
            {
                // Attack-all and the two HP-up types fill only {0} with the scaled parameter.
                case (int)AppealWazaAttack.AppealWazaEffectType.AttackAll:

                    resultData = string.Format(descriptionData, "<color=" + color + ">" + prm1 + "</color>");
                    break;

                case (int)AppealWazaAttack.AppealWazaEffectType.HpUp:
                case (int)AppealWazaAttack.AppealWazaEffectType.HpUpAll:

                    resultData = string.Format(descriptionData, "<color=" + color + ">" + prm1 + "</color>");
                    break;

                case (int)AppealWazaAttack.AppealWazaEffectType.StatusUpAll:

                    // Status-up-all and enemy-parameter-down fill {0} with the time and {1} with
                    // the scaled parameter.
                    resultData = string.Format(descriptionData, "<color=" + color + ">" + time1 + "</color>", "<color=" + color + ">" + prm1 + "</color>");
                    break;

                case (int)AppealWazaAttack.AppealWazaEffectType.EnemyParamDown:

                    resultData = string.Format(descriptionData, "<color=" + color + ">" + time1 + "</color>", "<color=" + color + ">" + prm1 + "</color>");
                    break;
            }
        }

        // For any effect type not listed above, the attack branch leaves the result as an empty
        // string.
        return resultData;
    }

    /// <summary>
    /// Scans all parameter rows rather than the grouped table; returns 0 when the appeal id has no
    /// rows.
    /// </summary>
    public static int GetLevelMax(int youkaiAppealId)
    {
        int levelMax = 0;

        foreach (MasterData.YoukaiAppealParameter appealParam in YoukaiAppealParameterDatabase.GetAllList().Values)
        {
            if (youkaiAppealId == appealParam.YoukaiAppealId())
            {
                if (levelMax < appealParam.Level())
                {
                    levelMax = appealParam.Level();
                }
            }
        }
        return levelMax;
    }
}
