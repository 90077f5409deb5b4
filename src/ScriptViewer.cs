/*
 * Lists scenario script text assets loaded from Resources on a paged row of UI buttons and plays
 * the one tapped. RestartScene loads the texts and asset names into two lists. The arrow handlers
 * shift ScenarioButtonIndex with wraparound and redraw the labels. A tap turns the button slot
 * into a list index, parses that text and hands it to a newly created ScenarioScriptController.
 * isPlayScenario blocks further taps until Update sees the controller report IsEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ScriptViewer : SceneBase
{
	private string FilePath = "Test/ScriptData";

	/// <summary>
	/// Script texts and asset names are appended in step, so one index refers to the same asset in
	/// both lists.
	/// </summary>
	List<string> TextFileList = new System.Collections.Generic.List<string>();
	List<string> TextFileNameList = new System.Collections.Generic.List<string>();
	
	private ScenarioScriptController ScriptController;

	[SerializeField]
	private Text[] TextButtonScenario;

	private int ScenarioButtonIndex; 
	
	/// <summary>
	/// Set when a script starts and cleared by Update once the controller ends; while it is set,
	/// PressScenarioButton ignores taps.
	/// </summary>
	private bool isPlayScenario; 

	/*------------------------------------------------------------------*/
	/*																	*/
	/*	@brief	起動時処理												*/
	/*																	*/
	/*------------------------------------------------------------------*/
	public override IEnumerator RestartScene ()
	{
		LoadScenarioText();

		IsReadyScene = true;

		yield break;
	}

	// 開始時処理.
	protected override IEnumerator OnStart ()
	{
		IsReadyScene = true;

		yield break;
	}

	private void LoadScenarioText() {
		UnityEngine.Object[] loadObjs = Resources.LoadAll (FilePath, typeof(TextAsset));

		for( int i = 0; i < loadObjs.Length; i++)
		{
			TextFileList.Add(loadObjs[i].ToString());			
			TextFileNameList.Add(loadObjs[i].name);
		}

		if( loadObjs.Length > 0 )
		{
			DrawButtonScenarioText();
		}

	}

	private void OnClickScriptStartButton(string fileData)
	{
		// シナリオ再生.
		ParsedScript parsedScript = ScriptParser.ParseScript(fileData);
		// A new controller object is created for every start, and the parsed script is handed to
		// it before StartScript is called.
		GameObject scriptControllerObject = ScenarioScriptController.CreateScenarioScriptController();
		
		ScriptController = scriptControllerObject.GetComponent<ScenarioScriptController>();
		ScriptController.SetScript(parsedScript);
		// 演出開始
		ScriptController.StartScript();
		
		isPlayScenario = true;
	}
		
	private void Update()
	{
		if (this.isPlayScenario == true) {
			if ( ScriptController.IsEnd ) {
				isPlayScenario=false;
			}
		}
	}

	/*----------------------------------------------------------------------------*/
	/* @brief	シナリオボタンindex更新											  */
	/*----------------------------------------------------------------------------*/
	public void PressScenarioIndexChange(int add) {
		ScenarioButtonIndex += add;
		ScenarioButtonIndex = GetScenarioButtonIndexAdd(ScenarioButtonIndex);
		
		// ボタンテキスト描画更新.
		DrawButtonScenarioText();
	}
	
	/*----------------------------------------------------------------------------*/
	/* @brief	ボタンテキスト描画												  */
	/*----------------------------------------------------------------------------*/
	private void DrawButtonScenarioText() {
		// Fills the buttons from ScenarioButtonIndex onward and wraps past the last file, so with
		// three files and index 2 the buttons read files 2, 0 and 1. The loop stops when either
		// the files or the buttons run out.
		int index = ScenarioButtonIndex;
        for( int i=0; i < TextFileNameList.Count; i++)
        {
            // 各ボタンテキストにシナリオ名を代入.
            TextButtonScenario[i].text = TextFileNameList[index];
            index = GetScenarioButtonIndexAdd(index + 1);

            // ファイル数よりテキストボタンの数が少なかった場合に.
            if ( i + 1  >= TextButtonScenario.Length )
            {
                break;
            }
        }
	}
	
	/*----------------------------------------------------------------------------*/
	/* @brief	シナリオボタンindexの加算処理										  */
	/*----------------------------------------------------------------------------*/
	private int GetScenarioButtonIndexAdd(int index) {
		int calcIndex = index;
		// Wraps by one step only: with five files, -1 becomes 4, 5 becomes 0 and 6 becomes 1. Any
		// negative value maps to the last entry.
		if (0 > index) {
			calcIndex = TextFileList.Count - 1;
		} else if (index >= TextFileList.Count){
			calcIndex = calcIndex - TextFileList.Count;
		}
		
		return calcIndex;
	}
	
	/*----------------------------------------------------------------------------*/
	/* @brief	シナリオボタンタップ											  */
	/*----------------------------------------------------------------------------*/
	public void PressScenarioButton(int index) {
		if ( false == isPlayScenario ) {

            // The slot is relative to the current page, so slot 1 on index 4 of five files gives
            // 5, which wraps to 0. With no files the result is 0, which fails the range check
            // below and is logged as an error.
            int ID = GetScenarioButtonIndexAdd(ScenarioButtonIndex + index);

            if ( 0 <= ID && ID < TextFileList.Count )
            {
                OnClickScriptStartButton(TextFileList[ID]);
                Debug.Log("シナリオファイル名 = " + TextFileNameList[ID]);
            }
            else
            {
                Debug.LogError("Invalid Scenario Index = " + ID);
            }
		}
	}
	
	public void OnClickMoveHome()
	{
		if (false == Singleton<GameSceneManager>.Instance.IsLoading ()) {
			Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Home, null, false);
		}
	}

}
