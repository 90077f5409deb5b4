/*
 * Shows the full-combo message and its effect, then destroys the object 2.5 seconds after it is
 * first updated.
 */
using UnityEngine;

/// <summary>
/// フルコンボメッセージコントローラ
/// </summary>
public class MessageFullComboController : ControllerBase
{
	[SerializeField]
	private GameObject effect = null;

	//消滅時間
	private float DestroyCounter = 2.5f;

	/// <summary>
	/// 生成
	/// </summary>
	public void Create()
	{
		InitializeObj(gameObject);
		gameObject.SetActive(true);
		effect.gameObject.SetActive(true);

	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		// Counts down from the field's starting value, so the lifetime begins at the first frame
		// after activation.
		DestroyCounter -= Time.deltaTime;
		if (DestroyCounter <= 0)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
}
