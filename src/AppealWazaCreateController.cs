using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// アピール技の演出物（エフェクト等）の生成。Loads run on GameManager's coroutine, so the result
/// only reaches the caller through the callback.
/// </summary>
public class AppealWazaCreateController
{
	/// <summary>
	/// 生成物の種類
	/// </summary>
	public enum Category
	{
		Effect,
	}

	/// <summary>
	/// 生成リクエスト。path is the full Resources path; the object is placed under parent when one
	/// is given, and the callback gets it with its Animator's controller (null if none).
	/// </summary>
	public static void SetReq(Category category, string path, GameObject parent, Action<GameObject, RuntimeAnimatorController> callback)
	{
		GameManager.Instance.StartCoroutine(Create(category, path, parent, callback));
	}

	/// <summary>
	/// 生成コルーチン
	/// </summary>
	private static IEnumerator Create(Category category, string path, GameObject parent, Action<GameObject, RuntimeAnimatorController> callback)
	{
		// A missing asset makes Instantiate throw, so the callback is not called.
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
		if (parent != null)
		{
			obj.transform.SetParent(parent.transform, false);
		}

		RuntimeAnimatorController controller = null;
		Animator animator = obj.GetComponent<Animator>();
		if (animator != null)
		{
			controller = animator.runtimeAnimatorController;
		}

		if (callback != null)
		{
			callback(obj, controller);
		}
		yield break;
	}
}
