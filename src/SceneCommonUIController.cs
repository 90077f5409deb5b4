/*
 * Holds a one-shot callback for the shared back button: OnBackButton runs it and then clears it,
 * so each registration fires once, and it ignores taps made while more than one touch is down.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneCommonUIController : MonoBehaviour
{
	public delegate void OnBackCallback();

	/// 戻るボタン
	public Button CommonBackButton;
	public Image  CommonBackButtonTextImage;

	/// 戻るボタン押下時のコールバック
	private OnBackCallback BackCallback;

	private Coroutine CurrentUpdateCoroutine;

	/// <summary>
	/// 戻るボタンのコールバック指定
	/// </summary>
	/// <param name="callback">戻るボタンタップ時のコールバック</param>
	internal void SetBackCallBack(OnBackCallback callback, bool isWaitEnd = false)
	{
		if (isWaitEnd == false)
		{
			BackCallback = callback;
		}
		else
		{
			if (CurrentUpdateCoroutine == null)
			{
				CurrentUpdateCoroutine = StartCoroutine(CoWaitEndCallback(callback));
			}

		}
	}

	private System.Collections.IEnumerator CoWaitEndCallback(OnBackCallback callback)
	{
		while (true)
		{
			if (BackCallback == null)
			{
				break;
			}
			yield return null;
		}

		BackCallback = callback;
		CurrentUpdateCoroutine = null;
	}
	

	/// <summary>
	/// 戻るボタン選択時のイベントハンドラ
	/// </summary>
	public void OnBackButton()
	{
		if (IsTapBan())
		{
			return;
		}

		if (BackCallback != null)
		{
			BackCallback();
			BackCallback = null;
		}
		else
		{
			Debug.Log("戻るボタンタップ時のコールバックが登録されていません");
		}
	}

	/// <summary>
	/// 戻るボタンが押せない状態か
	/// </summary>
	/// <returns>
	/// 戻るボタンが押せない状態であればtrue
	/// </returns>
	private bool IsTapBan()
	{
		return (Input.touchCount > 1);
	}
}
