using UnityEngine;

/// <summary>
/// アニメーションイベントの受け口。The clip's events call SetEventFlag1 at the moment the
/// scripts wait for (for example, the end of a slide-in).
/// </summary>
public class AnimatorEventController : MonoBehaviour
{
	[SerializeField]
	private Animator Anim;

	/// <summary>
	/// アニメーションイベント1が来たか
	/// </summary>
	internal bool IsEventFlag1 { get; private set; }

	/// <summary>
	/// アニメーションイベント1（クリップから呼ばれる）
	/// </summary>
	public void SetEventFlag1()
	{
		IsEventFlag1 = true;
	}

	/// <summary>
	/// トリガーを立てる
	/// </summary>
	internal void SetAnimeTrigger(string triggerName)
	{
		if (Anim == null)
		{
			Anim = GetComponent<Animator>();
		}
		Anim.SetTrigger(triggerName);
	}
}
