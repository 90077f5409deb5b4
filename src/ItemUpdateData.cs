/// <summary>
/// アイテムマスターの定義値
/// </summary>
public static class ItemUpdateData
{
	/// <summary>
	/// アイテムのカテゴリ（Item.Category。値は ItemCategory のもの）
	/// </summary>
	public enum ItemCategory
	{
		CONSUMPTION = (int)global::ItemCategory.Consumable,	// 消耗
		MUSIC = (int)global::ItemCategory.Music,			// 楽曲
		MUSIC_SCORE = (int)global::ItemCategory.MusicScore,	// 楽曲チャート
	}

	/// <summary>
	/// アイテムの機能（Item.Function。値は ItemFunction のもの）
	/// </summary>
	public enum Function
	{
		OPERATION_EXP = (int)ItemFunction.Exp,	// 経験値
	}
}
