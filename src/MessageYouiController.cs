using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メッセージコントローラ
/// </summary>
public class MessageYouiController : ControllerBase
{
	/// <summary>
	/// 表示させる画像
	/// </summary>
	[SerializeField]
	private Image DispImage = null;
	/// <summary>
	/// 消滅時間
	/// </summary>
	private float DestroyCounter = 2.2f;

	/// <summary>
	/// 生成
	/// </summary>
	public void Create()
	{
		// Shown at creation; DispImage is serialized here but no shown code reads it. Lifetime is
		// 2.2 seconds.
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
