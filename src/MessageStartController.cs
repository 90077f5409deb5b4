using UnityEngine;

/// <summary>
/// スタートメッセージコントローラ
/// </summary>
public class MessageStartController : ControllerBase
{
	/// <summary>
	/// 消滅時間
	/// </summary>
	private float DestroyCounter = 2.0f;

	/// <summary>
	/// 生成
	/// </summary>
	public void Create()
	{
		// The start banner lives 2.0 seconds from Create before destroying itself.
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
