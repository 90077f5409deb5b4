/*
 * Wraps the "youkai_skills" master table and builds a skill's description text by filling its
 * template with the time and parameter values for a level, taken from
 * YoukaiSkillParameterDatabase.
 */
using UnityEngine;
using MasterData;

public class YoukaiSkillDatabase : Database<MasterData.YoukaiSkill>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "youkai_skills";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.YoukaiSkill>.InitializeCommon(YoukaiSkillDatabase.Name);
    }

    /// <summary>
    /// Descriptionを取得する関数
    /// </summary>
    public static string GetDescription(int youkaiSkillId, int level)
    {
        MasterData.YoukaiSkill skill;
        if (TryGet(youkaiSkillId, out skill))
        {
            // Looks up the per-level parameters with the skill's own id and the requested level.
            MasterData.YoukaiSkillParameter skillParameter = YoukaiSkillParameterDatabase.GetDataFromIdAndLevel(skill.Id(), level);

            // Template placeholder {0} receives FunctionTime and {1} receives FunctionParameter,
            // both unscaled.
            string result = string.Format(skill.Description(), skillParameter.FunctionTime() ,skillParameter.FunctionParameter());

            return result;
        }

        // Null when the skill id is not in the table.
        return null;
    }
}
