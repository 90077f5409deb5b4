/// <summary>
/// ステージ実績の達成状態（UserStage.is_achieved_N）
/// </summary>
public enum StageAchieveStatus
{
	Uncompleted = 0,
	Completed = 1,
}
