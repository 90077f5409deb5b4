using UnityEngine;

/// <summary>
/// クリアメッセージコントローラ
/// </summary>
public class MessageClearController : ControllerBase
{
	/// <summary>
	/// 消滅時間
	/// </summary>
	private float DestroyCounter = 1.8f;

	/// <summary>
	/// 生成
	/// </summary>
	public void Create()
	{
		// Shown at creation and self-destroyed after 1.8 seconds.
		InitializeObj(gameObject);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		// Time.deltaTime ties the lifetime to scaled time, so a paused timeScale freezes the
		// banner.
		DestroyCounter -= Time.deltaTime;
		if (DestroyCounter <= 0)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
}
