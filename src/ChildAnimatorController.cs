/*
 * Fires one trigger on every Animator under this object, inactive ones included, so the effect's
 * parts move together.
 */
using UnityEngine;

/// <summary>
/// 子のAnimatorをまとめて動かす（エフェクトの子パーツ用）
/// </summary>
public class ChildAnimatorController : MonoBehaviour
{
	/// <summary>
	/// 子（非アクティブを含む）の全Animatorにトリガーを立てる
	/// </summary>
	internal void SetTriggerChildAnimators(string triggerName)
	{
		// The result also holds an Animator on this object itself.
		Animator[] animators = GetComponentsInChildren<Animator>(true);
		for (int i = 0; i < animators.Length; i++)
		{
			animators[i].SetTrigger(triggerName);
		}
	}
}
