/// <summary>
/// 楽器の定義
/// </summary>
public class InstrumentDefine
{
	/// <summary>
	/// 楽器を決めるアーティストレベル
	/// </summary>
	public enum Level
	{
		One = 1,
	}
}
