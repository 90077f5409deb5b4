/// <summary>
/// ミッションマスターの定義値
/// </summary>
public static class MissionMaster
{
	/// <summary>
	/// 達成条件の種類（Mission.Condition）
	/// </summary>
	public enum ConditionType
	{
		StageCleanRhythm = 1,
		StageCleanRhythmFullHp = 2,
		StageUnlockByMusic = 3,
		StageCleanEasyNormalHard = 4,
		StageComplete = 5,
		StageNotDamage = 6,
		Appeal = 7,
		StageStautsChange = 8,
		StageAppearYoukai = 9,
		StageCompleteCountWiththreeStart = 10,
		StageThreeStar = 11,
		UserYoukaiReachStageClearLevel = 12,
		LevelUp30 = 13,
		AppealLevel20 = 14,
		YoukaiSkillLevel20 = 15,
		YoukaiChange = 16,
		LevelUp15 = 17,
		SkillAcquisitionLimited = 18,
		StageAllCleanLight = 19,
		TwitterLink = 20,
	}
}
