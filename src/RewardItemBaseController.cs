/*
 * Shows a reward item that fades in at a given position, drifts sideways while it lives, and fades
 * out and destroys itself after endTime. Update counts the elapsed time and calls End once. End
 * runs the fade-out coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// 報酬アイテムのコントローラー
/// </summary>
public class RewardItemBaseController : ControllerBase
{
	[SerializeField]
	private Image ItemImage = null;

	/// <summary>
	/// 終了までの合計時間
	/// </summary>
	private float TotalTime;
	/// <summary>
	/// 終了フラグ
	/// </summary>
	private bool IsEnd = false;

	/// <summary>
	/// 報酬アイテム終了時間
	/// </summary>
	public const float RewardItemEndTime = 2.0f;
	/// <summary>
	/// アイテムが上に上がって消えるまでの時間
	/// </summary>
	private float EndTime = RewardItemEndTime;
	/// <summary>
	/// 画像出現していてから透明になるまでの時間
	/// </summary>
	private readonly float ImageOutTime = 0.15f;

	/// <summary>
	/// 移動させる横幅のプラス量
	/// </summary>
	private float AddPosX;

	/// <summary>
	/// アイテムの画像リスト
	/// </summary>
	[SerializeField]
	private Sprite[] ItemSprites = new Sprite[MusicGameBase.RewardItemsMax];

	/// <summary>
	/// 生成
	/// </summary>
	public void Create(Image imagePos, int itemNum, float endTime)
	{
		InitializeObj(gameObject);
		EndTime = endTime;
		// Random factor between 0.2 and 0.5.
		var width = UnityEngine.Random.value * 0.3f + 0.2f;
		// Drift speed per second is opposite in sign to the start x, so the item moves toward x =
		// 0. For x = 100 it moves between 20 and 50 units per second toward the left.
		AddPosX = -imagePos.gameObject.transform.localPosition.x * width;
		transform.localPosition = imagePos.gameObject.transform.localPosition;
		ItemImage.sprite = ItemSprites[itemNum];
		gameObject.SetActive(true);
		SetAlpha(0.0f);
		// iTween calls SetAlpha by name each frame, fading the image in over 0.1 seconds.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.1f, "onUpdate", "SetAlpha"));
	}

	/// <summary>
	/// 終了する
	/// </summary>
	public void End()
	{
		StartCoroutine(EndDisp());
	}

	/// <summary>
	/// 終了した時の表示・処理をします
	/// </summary>
	private IEnumerator EndDisp()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", ImageOutTime, "onUpdate", "SetAlpha"));
		yield return new WaitForSeconds(ImageOutTime);
		ItemImage.gameObject.SetActive(false);
		Destroy(gameObject);
		yield break;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		TotalTime += Time.deltaTime;
		// IsEnd makes End run only once; movement continues during the fade-out.
		if (!IsEnd && TotalTime >= EndTime)
		{
			End();
			IsEnd = true;
		}

		//移動処理
		var moveX = AddPosX * Time.deltaTime;
		var localPos = ItemImage.transform.localPosition;
		localPos.x += moveX;
		ItemImage.transform.localPosition = localPos;
	}

	/// <summary>
	/// アルファ設定
	/// </summary>
	/// <param name="alpha">アルファ</param>
	private void SetAlpha(float alpha)
	{
		SetImageAlpha(ItemImage, alpha);
	}
}
