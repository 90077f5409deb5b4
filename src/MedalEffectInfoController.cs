using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メダル効果情報コントローラ
/// </summary>
public class MedalEffectInfoController : ControllerBase
{
	#region イベント
	/// <summary>
	/// 妖怪顔アイコン
	/// </summary>
	[SerializeField]
	private Image CharaFace = null;
	/// <summary>
	/// 妖怪顔アイコンベース
	/// </summary>
	[SerializeField]
	private Image CharaFaceBase = null;
	/// <summary>
	/// 妖怪名テキスト
	/// </summary>
	[SerializeField]
	private Text CharaNameText = null;
	/// <summary>
	/// 効果名テキスト
	/// </summary>
	[SerializeField]
	private Text EffectText = null;
	/// <summary>
	/// アニメーター
	/// </summary>
	[SerializeField]
	private Animator Animator = null;
	#endregion

	/// <summary>
	/// 妖怪効果名称リスト
	/// </summary>
	private readonly string[] MedalYoukaiEffectTexts =
	{
		string.Empty,
		"ボタンタップでかんぺき",
		"コンボが切れない",
		"ヒットポイントかいふく",
		"スコアアップ",
		"みかたステータスアップ",
		"てきステータスダウン",
		"ヒットポイントへらない"
	};

	/// <summary>
	/// 妖怪効果情報表示時間
	/// </summary>
	private readonly float MedalEffectInfoDispTime = 2.0f;
	/// <summary>
	/// 妖怪効果情報非表示までの時間
	/// </summary>
	private readonly float MedalEffectInfoHideTime = 0.1f;

	/// <summary>
	/// 現在の妖怪効果表示時間
	/// </summary>
	private float DispTimer = TimerStop;
	/// <summary>
	/// 現在の妖怪効果終了時間
	/// </summary>
	private float EndTimer = TimerStop;

	/// <summary>
	/// スタート
	/// </summary>
	void Start()
	{
		// The panel starts hidden and is only shown through DispMedalEffectInfo.
		SetActive(false);
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// 表示タイマー
		if (TimerStart <= DispTimer && DispTimer <= MedalEffectInfoDispTime)
		{
			// Timers count up from TimerStart; TimerStop is assumed outside the checked range so a
			// stopped timer is skipped.
			DispTimer += Time.deltaTime;
			if (DispTimer >= MedalEffectInfoDispTime)
			{
				// After 2 seconds the End animation plays and the 0.1 second hide timer takes
				// over.
				Animator.SetTrigger("End");    // 終了アニメーション開始
				DispTimer = TimerStop;    // スキル効果表示停止
				EndTimer = TimerStart;  // ターゲット終了開始
			}
		}

		// 終了タイマー
		if (TimerStart <= EndTimer && EndTimer <= MedalEffectInfoHideTime)
		{
			EndTimer += Time.deltaTime;
			if (EndTimer >= MedalEffectInfoHideTime)
			{
				// Hiding waits 0.1 seconds after the End trigger so the closing animation can
				// start before deactivation.
				SetActive(false);
				EndTimer = TimerStop;   // ターゲット終了停止
			}
		}
	}

	/// <summary>
	/// メダル効果情報表示
	/// </summary>
	internal void DispMedalEffectInfo(Sprite charaSprite, Sprite[] attributeSprites, int charaID, MusicGameBase.SkillType type)
	{
		var youkai = MasterData.Youkai.Get(charaID);                        // 妖怪ごとのマスターデータ取得

		CharaNameText.text = youkai.Name();                             // 妖怪名テキスト設定
		CharaFace.sprite = charaSprite;                         // 妖怪アイコン設定
		// The attribute value indexes attributeSprites directly, so the array must cover every
		// attribute.
		CharaFaceBase.sprite = attributeSprites[youkai.YoukaiAttribute()];  // 妖怪顔アイコンベースに妖怪属性を設定
		// SkillType is cast to an index into the effect text table; index 0 shows an empty string.
		EffectText.text = MedalYoukaiEffectTexts[(int)type];    // スキル名テキスト設定

		SetActive(true);

		// Setting the timer after activation restarts the 2 second display even if the panel was
		// already showing.
		DispTimer = TimerStart;
	}

	/// <summary>
	/// 表示切り替え
	/// </summary>
	internal void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	/// <summary>
	/// 表示中か判定
	/// </summary>
	internal bool IsActive()
	{
		return gameObject.activeSelf;
	}
}
