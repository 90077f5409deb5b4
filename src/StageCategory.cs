/// <summary>
/// ステージのカテゴリ（Stage.Category）
/// </summary>
public enum StageCategory
{
	Normal = 1,
	Boss = 2,
	Secret = 3,
	Tutorial = 4,
	Random = 5,
}
