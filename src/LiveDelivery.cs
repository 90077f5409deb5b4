/// <summary>
/// ライブ 遷移用データ
/// </summary>
public class LiveDelivery : SceneDeliveryData
{
	/// <summary>
	/// 背景音のナンバー (ステージ毎に変わる)
	/// </summary>
	public int BgmNumber { get; set; }

	/// <summary>
	/// ガシャのボスかどうか
	/// </summary>
	public bool isGuestBoss { get; set; }

	/// <summary>
	/// 出現したガシャのボスの難易度
	/// </summary>
	public int difficulty { get; set; }

	/// <summary>
	/// ユーザー妖怪ID(5匹分)
	/// </summary>
	public int[] UserYoukaiIds { get; set; }

	/// <summary>
	/// ステージID
	/// </summary>
	public int StageID { get; set; }

	/// <summary>
	/// 取引番号
	/// </summary>
	public string TransactionID { get; set; }

	/// <summary>
	/// ユーザー妖怪情報
	/// </summary>
	internal UserYoukai[] UserYoukais { get; set; }

	/// <summary>
	/// 客妖怪ID
	/// </summary>
	internal int[] AudienceYoukaiIds { get; set; }

	/// <summary>
	/// 客妖怪レベル
	/// </summary>
	internal int[] AudienceYoukaiLevels { get; set; }

	/// <summary>
	/// 妖怪アピールON/OFF
	/// </summary>
	internal int[] YoukaiAppealActivations { get; set; }
	
	/// <summary>
	/// ドロップアイテムID
	/// </summary>
	internal int[] DropItemIDs { get; set; }

	/// <summary>
	/// 攻撃モードの有無
	/// </summary>
	public bool IsAttackMode { get; set; }

	/// <summary>
	/// チュートリアル有無
	/// </summary>
	public bool IsTutorial { get; set; }

	/// <summary>
	/// プレビュー有無
	/// </summary>
	public bool IsPreview { get; set; }
}
