using UnityEngine;

/// <summary>
/// クリア未達成メッセージコントローラ
/// </summary>
public class MessageNotClearController : ControllerBase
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
		// The not-cleared banner destroys itself after 1.8 seconds, matching the clear banner.
		InitializeObj(gameObject);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		DestroyCounter -= Time.deltaTime;
		if (DestroyCounter <= 0)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
}
