/// <summary>
/// 楽曲の定義
/// </summary>
public static class MusicManager
{
	/// <summary>
	/// 楽曲詳細を開いた処理の状態（MusicDetailController.Init の status）
	/// </summary>
	public enum Status
	{
		Enable = 1,		// 楽曲選択開始（試聴できる）
	}
}
