/*
 * Plays a parsed scenario script from a controller prefab. SetScript resets the state and points
 * at the first command. StartScript caches the needed resources before marking the script as
 * started. From then on, each Update refreshes the text and advances to the next command. Once the
 * base reports IsEnd, the end sequence runs exactly once: the end callback, Close, then a user
 * data save.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScenarioScriptController : BaseScriptController
{
	// 現在このController内でシナリオが終了したかどうかのステータス
	private bool IsEndScenario = false;

	// シナリオ終了時に実行するアクションのキャッシュ
	private Action EndScenarioCallback;

	private static readonly string PrefabResourceName = "Prefabs/CommonUI/ScenarioController";

	// ダイアログにScenarioScriptControllerをAddComponentして返す
	public static GameObject CreateScenarioScriptController()
	{
		// The prefab must carry a ScenarioScriptController; it is initialized with its own
		// GameObject before being returned.
		var go = Instantiate(Resources.Load(PrefabResourceName) as GameObject);
		var scenarioScriptController = go.GetComponent<ScenarioScriptController>();
		scenarioScriptController.Init(go);
		return go;
	}

	// 再生するスクリプトを設定する
	public override void SetScript(ParsedScript parsedScript)
	{
		ParsedScript = parsedScript;
		// Requires at least one command in the script; playback begins from the first one.
		NextRunAction = parsedScript.ScriptCommandActions[0];
		IsStart = false;
		IsEnd = false;
		SetResourceNameListForCache();
	}

	// スクリプトの再生を開始する
	public override void StartScript()
	{
		StartCoroutine(CoStartScript());
	}

	private IEnumerator CoStartScript()
	{
		// IsStart is only set once caching has finished, so Update does not advance commands
		// before the resources are loaded.
		yield return StartCoroutine(CacheResources(() =>
		{
			IsStart = true;
			PlayNextAction();
		}));
	}

	// 毎フレームの処理
	private void Update()
	{
		if (IsStart)
		{
			UpdateViewText(false);
			PlayNextAction();
		}

		// ScenarioScriptControllerの終了確認
		if (IsEnd && !IsEndScenario)
		{
			if (IsFastForward) { SetActiveMessageBox(false); }
			Debug.Log("ScenarioScriptCotrollerを終了します.");
			IsEndScenario = true;
			StartCoroutine(EndScenario());
		}
	}

	// スクリプトが終了するのと同時に実行する基底(このクラス)で行う終了処理
	private IEnumerator EndScenario()
	{
		// The callback runs before Close and before the save.
		if (EndScenarioCallback != null)
		{
			EndScenarioCallback();
		}

		Close();

		// ユーザーデータをセーブする
		UserDataManager.Instance.Save();
		yield break;
	}

	// スクリプトの次のコマンドを実行する前に他のコマンドの状態を待つかどうかを設定する
	protected override bool NeedWaitActionIndividual()
	{
		// This controller never holds the next command to wait for other commands.
		return false;
	}

	// スクリプトの次のコマンドを実行するかどうかを設定する
	protected override ScriptCommandAction PlayNextActionIndividual(ScriptCommandAction action)
	{
		// Always moves on to the action chained after the current one.
		return action.NextAction;
	}

	// スクリプト終了時のアクションを設定する
	public void SetEndScenarioCallback(Action endScenarioCallback = null)
	{
		EndScenarioCallback = endScenarioCallback;
	}

	// スクリプトが終了したかどうかを取得する
	public bool IsFinished()
	{
		return IsEnd;
	}

	// ScenarioDirectorからスクリプトを閉じるのに使用する
	public void CloseScenario()
	{
		Close();
	}

	public void SetTutorialArrowAdjustPosY(float adjustPosY)
	{
		TutorialArrowAdjustPosY = adjustPosY;
	}
}
