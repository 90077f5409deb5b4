/*
 * Builds and queries a two-level index of audience youkai parameter rows. After the shared rows
 * load, Initialize groups them by AudienceYoukaiId and then by Level. GetYoukaiIdAndLevel reads
 * that index and returns null when either the id or the level is absent.
 */
using System.Collections.Generic;

/// <summary>
/// 客妖怪パラメータデータベース
/// </summary>
public class AudienceYoukaiParameterDatabase : Database<MasterData.AudienceYoukaiParameter>
{
    static Dictionary<int, Dictionary<int, MasterData.AudienceYoukaiParameter>> AudienceYoukaiParameterExpTypeTable = new Dictionary<int, Dictionary<int, MasterData.AudienceYoukaiParameter>>();

	public AudienceYoukaiParameterDatabase()
	{
	}

	public static readonly string Name = "audience_youkai_parameters";
	
	public static new void Initialize()
	{
		InitializeCommon(Name);

        // -1 marks that no group is open yet, and a group is stored each time the id changes
        // between consecutive rows. Example: rows (id 1, level 1), (1, 2), (2, 1) yield {1: {1,
        // 2}, 2: {1}}.
        int oldAudienceYoukaiId = -1;
        Dictionary<int, MasterData.AudienceYoukaiParameter> newAudienceYoukaiParameterList = null;
        foreach (MasterData.AudienceYoukaiParameter data in GetAllList().Values)
        {
            if(oldAudienceYoukaiId != data.AudienceYoukaiId())
            {
                if(newAudienceYoukaiParameterList != null)
                {
                    // Rows of one id must come consecutively, because a later run with an id
                    // already stored makes Add throw; a level repeated within one id throws at the
                    // Add below.
                    AudienceYoukaiParameterExpTypeTable.Add(oldAudienceYoukaiId, newAudienceYoukaiParameterList);
                    newAudienceYoukaiParameterList = null;
                }

                oldAudienceYoukaiId = data.AudienceYoukaiId();
                newAudienceYoukaiParameterList = new Dictionary<int, MasterData.AudienceYoukaiParameter>();
            }

            newAudienceYoukaiParameterList.Add(data.Level(), data);
        }
        // Stores the final group, which no id change follows.
        if (newAudienceYoukaiParameterList != null)
        {
            AudienceYoukaiParameterExpTypeTable.Add(oldAudienceYoukaiId, newAudienceYoukaiParameterList);
        }
    }

    /// <summary>
    /// 妖怪IDとレベルから、該当妖怪のパラメータを取得する
    /// </summary>
    public static MasterData.AudienceYoukaiParameter GetYoukaiIdAndLevel(int youkaiId, int level)
    {
        if (AudienceYoukaiParameterExpTypeTable.ContainsKey(youkaiId))
        {
            Dictionary<int, MasterData.AudienceYoukaiParameter> levelAndAppealSkillData = AudienceYoukaiParameterExpTypeTable[youkaiId];
            if (levelAndAppealSkillData.ContainsKey(level))
            {
                return levelAndAppealSkillData[level];
            }
        }

        return null;
    }
}
