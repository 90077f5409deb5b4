/// <summary>
/// ライブの勝敗（ライブ保存の result）
/// </summary>
public enum GameResult
{
	Lose = 0,
	Win = 1,
}
