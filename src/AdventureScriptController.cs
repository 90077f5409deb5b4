/*
 * Drives a parsed script through the shared script base: a factory builds the controller from a
 * prefab, SetScript loads the script and resets its flags, and Update plays actions each frame
 * until the end flag is set, then closes the controller once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureScriptController : BaseScriptController
{
    private static readonly string PrefabResourceName = "Prefabs/CommonUI/AdventureController";

    //! 二重で発動するのを防ぐ
    private bool IsEndAdventure = false;

    public static GameObject CreateAdventureScriptController()
    {
        GameObject go = Instantiate((GameObject)Resources.Load(PrefabResourceName)) as GameObject;
        go.GetComponent<AdventureScriptController>().Init(go);
        return go;
    }

    public override void SetScript(ParsedScript parsedScript)
    {
        ParsedScript = parsedScript;
        // Playback starts from the first action, so the script needs at least one action.
        NextRunAction = parsedScript.ScriptCommandActions[0];
        IsStart = false;
        IsEnd = false;

        this.SetResourceNameListForCache();
    }

    /// <summary>
    /// ストーリー開始
    /// </summary>
    public override void StartScript()
    {
        //　今はそんなこと起こらない。
    }

    /// <summary>
    /// 毎フレームの処理
    /// </summary>
    private void Update()
    {
        if (IsStart)
        {
            this.UpdateViewText(false);
            this.PlayNextAction();
        }

        if (IsEnd == true && !this.IsEndAdventure)
        {
            if (this.IsFastForward == true) this.SetActiveMessageBox(false);

            Debug.Log("AdventureScriptCotrollerを終了します.");
            this.IsEndAdventure = true;
            StartCoroutine(EndAdventure());
        }
    }

    private IEnumerator EndAdventure()
    {
        Close();

        yield break;
    }

    /// <summary>
    /// それぞれのEffectr毎にケアするとき
    /// </summary>
    protected override bool NeedWaitActionIndividual()
	{
        // Returning false adds no extra wait for any action in this controller.
        return false;
	}

    protected override ScriptCommandAction PlayNextActionIndividual(ScriptCommandAction action)
    {
        //何もしない
        return action.NextAction;
    }

    public void CloseAdventure()
    {
    }
}
