/// <summary>
/// Master-data table of skill parameters looked up by skill id and level. It also formats a skill's
/// description: the base text from the skill table, regular or unit-select, is used as a format
/// string. Its placeholders are filled with colored values from the matching parameter row, chosen
/// by the skill's function type.
/// </summary>
public class YoukaiSkillParameterDatabase : Database<MasterData.YoukaiSkillParameter>
{
  public static readonly string Name = "youkai_skill_parameters";

  public YoukaiSkillParameterDatabase()
  {
  }

  public static void Initialize()
  {
    Database<MasterData.YoukaiSkillParameter>.InitializeCommon(YoukaiSkillParameterDatabase.Name);
  }

  public static MasterData.YoukaiSkillParameter GetDataFromIdAndLevel(int skillId, int skillLevel)
  {
    // Scans a fresh copy of every row in order; the first row with matching id and level wins, or
    // null if none matches.
    System.Collections.Generic.List<MasterData.YoukaiSkillParameter> youkaiData = YoukaiSkillParameterDatabase.GetAllYoukaiData();
    MasterData.YoukaiSkillParameter skillParameter = null;
    foreach (MasterData.YoukaiSkillParameter skillParameterData in youkaiData)
    {
      if (skillParameterData.YoukaiSkillId() == skillId && skillParameterData.Level() == skillLevel)
      {
        skillParameter = skillParameterData;
        break;
      }
    }
    return skillParameter;
  }

  public static string GetSkillDescriptionFromIdAndLevel(int skillId, int skillLevel, string color = "#ffffff")
  {
    MasterData.YoukaiSkill youkaiSkill = Database<MasterData.YoukaiSkill>.Get(skillId);
    string DescriptionString = youkaiSkill.Description();
    return YoukaiSkillParameterDatabase.GetSkillDescription(skillId, skillLevel, color, youkaiSkill, DescriptionString);
  }

  public static string GetUnitSelectSkillDescriptionFromIdAndLevel(int skillId, int skillLevel, string color = "#ffffff")
  {
    MasterData.YoukaiSkill youkaiSkill = Database<MasterData.YoukaiSkill>.Get(skillId);
    string DescriptionString = youkaiSkill.DescriptionUnitselect();
    return YoukaiSkillParameterDatabase.GetSkillDescription(skillId, skillLevel, color, youkaiSkill, DescriptionString);
  }

  private static string GetSkillDescription(int skillId, int skillLevel, string color, MasterData.YoukaiSkill youkaiSkill, string baseDescriptionString)
  {
    string str = string.Empty;
    MusicGameBase.DatabaseSkillType skillType = (MusicGameBase.DatabaseSkillType) youkaiSkill.Function();
    MasterData.YoukaiSkillParameter dataFromIdAndLevel = YoukaiSkillParameterDatabase.GetDataFromIdAndLevel(skillId, skillLevel);
    // A row must exist for the id and level, since a null result from the scan throws here.
    // Probability is divided by 1000 and floored, so 25500 becomes 25, then wrapped in a color
    // tag.
    string colorProbabilityString = string.Format("<color={0}>{1}</color>", color, (int) System.Math.Floor((double) ((float) dataFromIdAndLevel.Probability() / 1000f)));
    switch (skillType)
    {
      // Placeholder {0} is always the probability. {1} is the function time, except for
      // HpRecovery, where it is the function parameter. ScoreUp adds the parameter as {2}.
      case MusicGameBase.DatabaseSkillType.TapPerfect:
        str = string.Format(baseDescriptionString, colorProbabilityString, "<color=" + color + ">" + dataFromIdAndLevel.FunctionTime() + "</color>");
        break;
      case MusicGameBase.DatabaseSkillType.ComboNotReset:
        str = string.Format(baseDescriptionString, colorProbabilityString, "<color=" + color + ">" + dataFromIdAndLevel.FunctionTime() + "</color>");
        break;
      case MusicGameBase.DatabaseSkillType.HpRecovery:
        str = string.Format(baseDescriptionString, colorProbabilityString, "<color=" + color + ">" + dataFromIdAndLevel.FunctionParameter() + "</color>");
        break;
      case MusicGameBase.DatabaseSkillType.ScoreUp:
        str = string.Format(baseDescriptionString, colorProbabilityString, "<color=" + color + ">" + dataFromIdAndLevel.FunctionTime() + "</color>", "<color=" + color + ">" + dataFromIdAndLevel.FunctionParameter() + "</color>");
        break;
      case MusicGameBase.DatabaseSkillType.HpNotSub:
        str = string.Format(baseDescriptionString, colorProbabilityString, "<color=" + color + ">" + dataFromIdAndLevel.FunctionTime() + "</color>");
        break;
    }
    // Skill types outside the five handled cases return an empty string.
    return str;
  }

  public static System.Collections.Generic.List<MasterData.YoukaiSkillParameter> GetAllYoukaiData()
  {
    System.Collections.Generic.List<MasterData.YoukaiSkillParameter> skillParameterList = new System.Collections.Generic.List<MasterData.YoukaiSkillParameter>();
    // Copies the values into a new list on each call, so callers can change it without touching
    // the table.
    foreach (MasterData.YoukaiSkillParameter allList in (System.Collections.Generic.IEnumerable<MasterData.YoukaiSkillParameter>) Database<MasterData.YoukaiSkillParameter>.AllList.Values)
      skillParameterList.Add(allList);
    return skillParameterList;
  }
}
