/// <summary>
/// アイテムマスターの定義値
/// </summary>
public static class ItemUpdateData
{
	/// <summary>
	/// アイテムのカテゴリ（Item.Category、ItemCategory と同じ値）
	/// </summary>
	public enum ItemCategory
	{
		CONSUMPTION = 2,	// 消耗
		MUSIC = 5,			// 楽曲
		MUSIC_SCORE = 6,	// 楽曲チャート
	}

	/// <summary>
	/// アイテムの機能（Item.Function、ItemFunction と同じ値）
	/// </summary>
	public enum Function
	{
		OPERATION_EXP = 3,	// 経験値
	}
}
