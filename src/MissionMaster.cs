/// <summary>
/// ミッションマスターの定義値
/// </summary>
public static class MissionMaster
{
	/// <summary>
	/// 達成条件の種類（Mission.Condition）。値は MissionData.MissionCondition のもの
	/// </summary>
	public enum ConditionType
	{
		/// <summary>
		/// Each member copies the number of a MissionData.MissionCondition member, so a condition
		/// value means the same read as either enum; the names on the two sides differ, so match by
		/// the member on the right, not by the left name.
		/// </summary>
		StageCleanRhythm = (int)MissionData.MissionCondition.RhythmLiveFullCombe,
		StageCleanRhythmFullHp = (int)MissionData.MissionCondition.RhythmLiveFullHp,
		StageUnlockByMusic = (int)MissionData.MissionCondition.RhythmLiveAppointYoukai,
		StageCleanEasyNormalHard = (int)MissionData.MissionCondition.MusicClear,
		StageComplete = (int)MissionData.MissionCondition.LiveBattleFullCombe,
		StageNotDamage = (int)MissionData.MissionCondition.LiveBattleFullHp,
		Appeal = (int)MissionData.MissionCondition.LiveBattleAppealSkill,
		StageStautsChange = (int)MissionData.MissionCondition.LiveBattleStage,
		StageAppearYoukai = (int)MissionData.MissionCondition.LiveBattleStageAndAppointYoukai,
		StageCompleteCountWiththreeStart = (int)MissionData.MissionCondition.StageAchievementCount,
		StageThreeStar = (int)MissionData.MissionCondition.StageAchievementClear,
		UserYoukaiReachStageClearLevel = (int)MissionData.MissionCondition.AppointYoukaiLevel,
		/// <summary>
		/// The 30 here and the 15 in LevelUp15 are only in the names; each value is just the
		/// MissionCondition member on its right and holds no level number.
		/// </summary>
		LevelUp30 = (int)MissionData.MissionCondition.AppointYoukaiLevelCount,
		AppealLevel20 = (int)MissionData.MissionCondition.AppointYoukaieAppealSkillLevel,
		YoukaiSkillLevel20 = (int)MissionData.MissionCondition.AppointYoukaieRhythmSkillLevel,
		YoukaiChange = (int)MissionData.MissionCondition.AppointYoukai,
		LevelUp15 = (int)MissionData.MissionCondition.AppointYoukaiCount,
		SkillAcquisitionLimited = (int)MissionData.MissionCondition.AppointYoukaiMedalCollection,
		StageAllCleanLight = (int)MissionData.MissionCondition.MusicCollection,
		/// <summary>
		/// A MissionCondition value not cast here has no name in this enum; casting it to
		/// ConditionType still works but it prints as a number.
		/// </summary>
		TwitterLink = (int)MissionData.MissionCondition.MELMEZORink,
	}
}
