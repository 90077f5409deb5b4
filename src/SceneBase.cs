/*
 * Abstract Unity scene base: Start waits for GameManager initialization before running the
 * subclass's OnStart, while every enable launches RestartScene.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 各シーンクラスの親クラス
/// </summary>
public abstract class SceneBase: MonoBehaviour
{
	public bool IsReadyScene { get; protected set; }

	public List<GameObject> AddSceneObjectList = new List<GameObject>();

	[SerializeField]
	protected bool IsAutoLogin = true;

	private IEnumerator Start()
	{
		yield return StartCoroutine(GameManager.Instance.Initialize());

		yield return StartCoroutine(OnStart());
	}

	protected virtual IEnumerator OnStart()
	{
		yield break;
	}

	private void OnEnable()
	{
		// Unity calls OnEnable before Start, so the first RestartScene begins before GameManager
		// initialization has finished.
		StartCoroutine(RestartScene());
	}

	public abstract IEnumerator RestartScene();

	public virtual IEnumerator OnEnd(string nextScene)
	{
		yield break;
	}
}
