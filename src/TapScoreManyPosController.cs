/*
 * Shows a tap judgement image at one of several preset slots, rotated and positioned to match a
 * source object. It optionally spawns a particle effect and then removes itself. Create picks the
 * slot and sprite, and starts a rise-and-fade-in tween. Update runs only after Create succeeds.
 * After 0.4 s, Update starts a short fade back to 0.3 alpha, and at 0.55 s it destroys the effect
 * and this object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タップエフェクト
/// </summary>
internal class TapScoreManyPosController : ControllerBase
{
	/// <summary>
	/// Coolプレハブ設定用画像（GUI入力）
	/// </summary>
	[SerializeField]
	private Sprite CoolImage = null;
	/// <summary>
	/// Greatプレハブ設定用画像（GUI入力）
	/// </summary>
	[SerializeField]
	private Sprite GreatImage = null;
	/// <summary>
	/// 良プレハブ設定用画像（GUI入力）
	/// </summary>
	[SerializeField]
	private Sprite GoodImage = null;
	/// <summary>
	/// 不プレハブ設定用画像（GUI入力）
	/// </summary>
	[SerializeField]
	private Sprite BadImage = null;
	/// <summary>
	/// スコア表示位置リスト（GUI入力）
	/// </summary>
	[SerializeField]
	private Image[] ScorePos = null;

	/// <summary>
	/// スコア表示位置
	/// </summary>
	private Image DispImage = null;

	/// <summary>
	/// Z角度
	/// </summary>
	private float AngleZ = 0.0f;

	/// <summary>
	/// 開始判定
	/// </summary>
	private bool IsStart = false;

	/// <summary>
	/// パーティクル
	/// </summary>
	private GameObject Effect = null;

	/// <summary>
	/// 透明化時間
	/// </summary>
	private float DispOutCounter = 0.4f;
	/// <summary>
	/// 消滅時間
	/// </summary>
	private float DestroyCounter = 0.5f;

	#region クラス外イベント処理
	/// <summary>
	/// エフェクトタップを生成
	/// </summary>
	/// <param name="tapImage">表示画像</param>
	/// <param name="tapScore">判定</param>
	/// <param name="count">表示ナンバー</param>
	public void Create(Image tapImage, MusicGameBase.ScoreResult tapScore, int count)
	{
		Create(tapImage.gameObject, tapScore, count);
	}
	/// <summary>
	/// エフェクトタップを生成
	/// </summary>
	/// <param name="obj">表示画像</param>
	/// <param name="tapScore">判定</param>
	/// <param name="count">表示ナンバー</param>
	public void Create(GameObject obj, MusicGameBase.ScoreResult tapScore, int count)
	{
		InitializeObj(gameObject);

		// Indexing past the end of ScorePos throws before this check; a null slot logs a warning
		// and returns with IsStart still false, so Update does nothing.
		if (ScorePos[count] == null)
		{
			Debug.LogWarning("This Count is not Image!! count=" + count);
			return;
		}
		DispImage = ScorePos[count];
		DispImage.gameObject.SetActive(true);

		//表示位置の微調整
		transform.localPosition = obj.transform.localPosition;
		transform.localEulerAngles = obj.transform.localEulerAngles;

		Vector3 angle = obj.transform.localEulerAngles;
		// This object copies the source rotation, and the image is turned by the opposite angle.
		// For example, a source z of 30 gives 330.
		AngleZ = 360.0f - angle.z;
		DispImage.transform.localEulerAngles = new Vector3(0.0f, 0.0f, AngleZ);

		// Starts at 0.3 alpha, matching the "from" value of the fade-in tween below.
		DispImage.color = new Color(1, 1, 1, 0.3f);
		switch (tapScore)
		{
			case MusicGameBase.ScoreResult.Bad:
				// Bad is scaled up twice over and sized at 1.5 times its texture, while the other
				// results use 2 times their texture with no scale change.
				DispImage.transform.localScale = Vector3.one * 2f;
				DispImage.sprite = BadImage;
				DispImage.rectTransform.sizeDelta = BadImage.textureRect.size * 1.5f * TapScoreController.SizeDeltaAdjust;
				break;
			case MusicGameBase.ScoreResult.Good:
				DispImage.sprite = GoodImage;
				DispImage.rectTransform.sizeDelta = GoodImage.textureRect.size * 2f * TapScoreController.SizeDeltaAdjust;
				break;
			case MusicGameBase.ScoreResult.Great:
				DispImage.sprite = GreatImage;
				DispImage.rectTransform.sizeDelta = GreatImage.textureRect.size * 2f * TapScoreController.SizeDeltaAdjust;
				break;
			case MusicGameBase.ScoreResult.Perfect:
				DispImage.sprite = CoolImage;
				DispImage.rectTransform.sizeDelta = CoolImage.textureRect.size * 2f * TapScoreController.SizeDeltaAdjust;
				break;
		}

		// Replaces the field's starting value, so the object lives 0.55 s: the 0.4 s visible
		// phase, then a 0.1 s fade, then a short pause.
		DestroyCounter = 0.55f;

		IsStart = true;

		// Rises 0.067 local units over 0.25 s while the alpha climbs from 0.3 to 1.
		iTween.MoveAdd(DispImage.gameObject, iTween.Hash("y", 0.067f, "time", 0.25f, "isLocal", true));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.3f, "to", 1.0f, "time", 0.25f, "onUpdate", "SetDispAlpha"));
		// No particle effect for Bad. The effect is placed under the image's parent, so it must be
		// destroyed separately in Update.
		if (tapScore != MusicGameBase.ScoreResult.Bad)
		{
			Effect = GameObject.Instantiate(Resources.Load<GameObject>(EFFECT_FOLDER_PATH + TAP_EFFECT2));
			Effect.transform.parent = DispImage.transform.parent.transform;
			Effect.transform.localScale = Vector3.one;
			Effect.transform.localPosition = DispImage.transform.localPosition;
			Effect.transform.localRotation = Quaternion.identity;
		}
	}
	#endregion

	#region クラス内イベント処理
	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		if (IsStart)
		{
			if (DispOutCounter > 0)
			{
				DispOutCounter -= Time.deltaTime;
				if (DispOutCounter <= 0)
				{
					// This second tween runs once, when the counter first crosses zero, and lifts
					// the image slightly while fading it back to 0.3 over 0.1 s.
					iTween.MoveAdd(DispImage.gameObject, iTween.Hash("y", 0.017f, "time", 0.1f, "isLocal", true));
					iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.3f, "time", 0.1f, "onUpdate", "SetDispAlpha"));
				}
			}
			DestroyCounter -= Time.deltaTime;
			if (DestroyCounter <= 0)
			{
				if (Effect != null)
				{
					Destroy(Effect);
				}
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// アルファ設定
	/// </summary>
	/// <param name="alpha">アルファ</param>
	private void SetDispAlpha(float alpha)
	{
		SetImageAlpha(DispImage, alpha);
	}
	#endregion
}
