using UnityEngine;

/// <summary>
/// ライブバトル（アタックモード）の定義。
/// The artists stand on a panel grid of 5 columns (x = -2..2) and 3 rows (y = 0..2); the top row
/// (y = MaxVerticalMoveCnt) is the appeal zone. The audience stands on a grid of its own further
/// along -z.
/// </summary>
public class AttackModeDefine
{
	/// <summary>
	/// キャラクターの状態
	/// </summary>
	public enum CharacterStatus
	{
		None,
		Forward,
		ForwardAttack,
		Back,
		BackAttack,
		StayAttack,
		Damaged,
		SwapAttack,
		SwapMove,
		InAppealZone,
		InAppealZoneBack,
	}

	/// <summary>
	/// 入れ替え方向。Left and Right share their values with MoveDirection.Left and .Right, so a
	/// debug button's direction index casts straight to it. Max means "not given".
	/// </summary>
	public enum SwapDirection
	{
		Left,
		None,
		Right,
		Max,
	}

	/// <summary>
	/// 移動方向。Indexes AttackModeController's move-direction flags and MoveDirectionValues.
	/// </summary>
	public enum MoveDirection
	{
		Left,
		Up,
		Right,
		Down,
	}

	/// <summary>
	/// パネルの位置。Same order as MoveDirection, since the panel flags are copied from the
	/// move-direction flags one by one.
	/// </summary>
	public enum PanelPositionType
	{
		Left,
		Forward,
		Right,
		Back,
		Max,
	}

	/// <summary>
	/// 被弾時に逃げる方向
	/// </summary>
	public enum CharacterMoveDirection
	{
		Left,
		Right,
	}

	/// <summary>
	/// アピールゾーンの演出状態。Indexes the zone trigger names "appeal_off", "appeal_on",
	/// "appeal_full_on".
	/// </summary>
	public enum AppealZoneStatus
	{
		Off,
		On,
		Full,
	}

	/// <summary>
	/// ボス攻撃の警告パネルの状態。Safe, Pink and Red are 0..2 (the order of the bonus table and
	/// of BossAttackHitUIController.HitDamage); Middle is the medium hit, the same value as Pink.
	/// </summary>
	public enum PanelStatus
	{
		Safe = 0,
		Pink = 1,
		Red = 2,
		Middle = Pink,
	}

	/// <summary>
	/// 音撃の種類。The master value YoukaiModel.MusicImpactType is cast to it; the first three
	/// index MusicImpactPrefabNames. Through is the value of a bullet whose type was never set.
	/// </summary>
	public enum MusicImpactType
	{
		Ikkan = 0,
		Hyoshi = 1,
		Gou = 2,
		None,
		Through,
	}

	/// <summary>
	/// 音撃の強さ。Low..High are 0..2 and index the mob hit effects; None is outside them.
	/// </summary>
	public enum MusicInpactPower
	{
		None = -1,
		Low = 0,
		Middle = 1,
		High = 2,
	}

	/// <summary>
	/// おきゃくの攻撃の種類
	/// </summary>
	public enum AudienceAttackType
	{
		None,
		Normal,
		Boss,
		BossArea,
		Obj,
	}

	/// <summary>
	/// おきゃくの状態
	/// </summary>
	public enum AudienceYoukaiStatus
	{
		None,
		Move,
		Attack,
		Damage,
		Stop,
	}

	/// <summary>
	/// おきゃくの生存状態
	/// </summary>
	public enum AudienceYoukaiLifeStatus
	{
		Alive,
		Escape,
	}

	/// <summary>
	/// おきゃくの居るエリア。Front..Back are the audience rows 0..2 (the master start area 1..4,
	/// shifted down by one).
	/// </summary>
	public enum AudienceArea
	{
		Front,
		Center,
		Back,
		None,
	}

	/// <summary>
	/// 属性の相性
	/// </summary>
	public enum AttributeEffect
	{
		Normal,
		Resist,
		Weak,
	}

	/// <summary>
	/// ダメージ数字の種類。Also picks the block of 10 digit textures.
	/// </summary>
	public enum DamageScoreType
	{
		Normal,
		High,
	}

	/// <summary>
	/// ボスの種類。Same order as BossCaptureDefine's script list.
	/// </summary>
	public enum BossType
	{
		Mitsumatanozuchi,
		Daikokaisencho,
		Yamelinjasensei,
		Mosomonmon,
		Kabukiroid,
		Galactalian,
		Prisonbreaker,
		Gogogogodfather,
		Kusoyumemigachino,
	}

	/// <summary>
	/// ボスのおきゃく妖怪ID（the ids the boss tutorials are looked up by）
	/// </summary>
	public enum BossYoukaiId
	{
		Mitsumatanozuchi = 6,
		Daikokaisencho = 14,
		Yamelinjasensei = 98,
		Mosomonmon = 99,
		Kabukiroid = 100,
		Galactalian = 101,
		Prisonbreaker = 102,
		Gogogogodfather = 103,
		Kusoyumemigachino = 104,
	}

	/// <summary>
	/// カメラ位置。The attack-mode camera number is the smallest panel row it frames, so Far is row 0.
	/// </summary>
	public static class CameraPosition
	{
		public const int Far = 0;
	}

	#region タグ名
	public static readonly string ArtistYoukaiTagName = "ArtistYoukai";
	public static readonly string AudienceYoukaiTagName = "AudienceYoukai";
	public static readonly string BulletTagName = "Bullet";
	#endregion

	#region パネル
	/// <summary>横の移動上限（x = -2..2）</summary>
	public static readonly float MaxHorizontalMoveCnt = 2f;
	/// <summary>縦の移動上限（y = 0..2、2 がアピールゾーン）</summary>
	public static readonly float MaxVerticalMoveCnt = 2f;
	/// <summary>縦の移動回数（MinPositionZ から MaxPositionZ までの段数）</summary>
	public static readonly float MaxMoveCnt = 2f;
	public static readonly float MaxPositionZ = -16f;
	public static readonly float MinPositionZ = -19f;

	/// <summary>パネル1マスの横幅</summary>
	public static readonly float HorizontalMoveValue = 1.6f;
	/// <summary>パネル1マスの奥行き（(MaxPositionZ - MinPositionZ) / MaxMoveCnt）</summary>
	public static readonly float VerticalMoveValue = 1.5f;
	/// <summary>パネル (0, 0) の座標</summary>
	public static readonly Vector3 ReferencePos = new Vector3(0f, 0f, -16f);
	/// <summary>正面にいると見なす横の幅（半マス）</summary>
	public static readonly float TargetPosXThreshold = 0.8f;

	/// <summary>MoveDirection 順の1マス分の移動量</summary>
	public static readonly Vector2[] MoveDirectionValues = new Vector2[]
	{
		new Vector2(-1f, 0f),
		new Vector2(0f, 1f),
		new Vector2(1f, 0f),
		new Vector2(0f, -1f),
	};

	/// <summary>キャラ番号順の開始パネル（列 = 番号 - 2）</summary>
	public static readonly Vector2[] ArtistYoukaiInitPanelValues = new Vector2[]
	{
		new Vector2(-2f, 0f),
		new Vector2(-1f, 0f),
		new Vector2(0f, 0f),
		new Vector2(1f, 0f),
		new Vector2(2f, 0f),
	};

	/// <summary>ボス戦のキャラ番号順の開始パネル</summary>
	public static readonly Vector2[] ArtistYoukaiBossInitPanelValues = new Vector2[]
	{
		new Vector2(-2f, 0f),
		new Vector2(-1f, 0f),
		new Vector2(0f, 0f),
		new Vector2(1f, 0f),
		new Vector2(2f, 0f),
	};

	/// <summary>キャラ番号順の開始座標（ReferencePos から開始パネルへ）</summary>
	public static readonly Vector3[] AttackModeArtistYoukaiInitPositions = new Vector3[]
	{
		new Vector3(-3.2f, 0f, -16f),
		new Vector3(-1.6f, 0f, -16f),
		new Vector3(0f, 0f, -16f),
		new Vector3(1.6f, 0f, -16f),
		new Vector3(3.2f, 0f, -16f),
	};
	#endregion

	#region 矢印の角度（Z回転）
	public static readonly float ArrowRotZNone = 0f;
	public static readonly float ArrowRotZRight = 0f;
	public static readonly float ArrowRotZUp = 90f;
	public static readonly float ArrowRotZLeft = 180f;
	public static readonly float ArrowRotZDown = -90f;
	#endregion

	#region おきゃく
	/// <summary>おきゃくのパネル (0, 0) の座標</summary>
	public static readonly Vector3 AudienceReferencePos = new Vector3(0f, 0f, -22f);
	public static readonly float AudienceHorizontalMoveValue = 1.6f;
	public static readonly float AudienceVerticalMoveValue = 1.5f;
	/// <summary>歩く速さ（1秒あたり）</summary>
	public static readonly float AudienceMoveSpeed = 3f;

	/// <summary>ダミーのおきゃくようかいレベル（全員３）</summary>
	public static readonly int[] AudienceYoukaiLevelDummy = new int[] { 3, 3, 3 };
	/// <summary>ボス戦のダミーのおきゃくようかいレベル（ボスのみ）</summary>
	public static readonly int[] AudienceYoukaiLevelBossDummy = new int[] { 3, 0, 0 };
	#endregion

	/// <summary>DamageScoreType 順の数字の大きさ</summary>
	public static readonly Vector3[] DamageScoreTypeScales = new Vector3[]
	{
		Vector3.one,
		Vector3.one * 1.25f,
	};

	/// <summary>MusicImpactType 順の音撃プレハブ名</summary>
	public static readonly string[] MusicImpactPrefabNames = new string[]
	{
		"MusicImpact_Ikkan",
		"MusicImpact_Hyoshi",
		"MusicImpact_Gou",
	};

	/// <summary>
	/// ハードボスのID。A hard boss is its normal boss's id plus this offset (LastBossDefine: 104 → 113).
	/// </summary>
	public static readonly int HardBossIdOffset = LastBossDefine.HardLastBossYoukaiId - LastBossDefine.LastBossYoukaiId;

	/// <summary>
	/// 評価Bad時の通知先（ライブ側が登録する：キャラ番号、おきゃく番号、ボス攻撃物か）
	/// </summary>
	internal static System.Action<int, int, bool> ScoreResultBadCallback;

	internal static void CallScoreResultBad(int arrayYoukaiIndex, int arrayAudienceIndex, bool isObject)
	{
		if (ScoreResultBadCallback != null)
		{
			ScoreResultBadCallback(arrayYoukaiIndex, arrayAudienceIndex, isObject);
		}
	}

	/// <summary>
	/// min &lt;= value &lt;= max か
	/// </summary>
	internal static bool IsInclusive(float value, float min, float max)
	{
		return (min <= value && value <= max);
	}

	/// <summary>
	/// 攻撃側の属性から見た相性。Lovery beats Cool, Cool beats Wild and Wild beats Lovery; None
	/// on either side is Normal.
	/// </summary>
	internal static AttributeEffect GetAttributeEffective(YoukaiAttribute target, YoukaiAttribute attacker)
	{
		if (target == YoukaiAttribute.None || attacker == YoukaiAttribute.None || target == attacker)
		{
			return AttributeEffect.Normal;
		}
		// 1→2→3→1 の順に強い
		if ((int)target == (int)attacker % 3 + 1)
		{
			return AttributeEffect.Weak;
		}
		if ((int)attacker == (int)target % 3 + 1)
		{
			return AttributeEffect.Resist;
		}
		return AttributeEffect.Normal;
	}

	/// <summary>
	/// ハードボスのIDか
	/// </summary>
	internal static bool IsHardBoss(int audienceYoukaiId)
	{
		return System.Enum.IsDefined(typeof(BossYoukaiId), audienceYoukaiId - HardBossIdOffset);
	}

	/// <summary>
	/// ハードボスなら通常ボスのID、それ以外はそのまま
	/// </summary>
	internal static int GetHardBossNormalId(int audienceYoukaiId)
	{
		return IsHardBoss(audienceYoukaiId) ? audienceYoukaiId - HardBossIdOffset : audienceYoukaiId;
	}
}
