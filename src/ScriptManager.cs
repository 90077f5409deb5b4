/*
 * Picks scenario scripts from the master script list by scene, timing and value fields, checks
 * whether each one has already been seen, and plays the first eligible one through a newly created
 * controller. Every CheckScriptStart overload loads the full list on its first use, filters it,
 * and passes the matches to PlayScript(List). That method tries the matches in order and stops at
 * the first one that plays. PlayScript destroys the previous controller object, loads and parses
 * the text asset, and starts it. It records the script id in user data when the scenario ends.
 * Close, IsFinished and the other helpers act on the one current controller.
 */
using System.Collections.Generic;
using UnityEngine;
using MasterData;

//チュートリアル進行管理クラス
internal sealed class ScriptManager : Singleton<ScriptManager>
{
	/// <summary>
	/// Master script list, filled by the first CheckScriptStart call; null means it has not been
	/// loaded yet (see IsInitialized).
	/// </summary>
	private List<Script> AllScriptList;
	/// <summary>
	/// Controller object for the running script. PlayScript and PlayDuplicateScript destroy it
	/// before creating a new one, so these paths keep at most one alive.
	/// </summary>
	private GameObject ScriptControllerGo;
	/// <summary>
	/// Component on ScriptControllerGo. Close, IsFinished, SetBgImageActive and the arrow
	/// adjustment all go through it, and each does nothing or reports finished when it is null.
	/// </summary>
	private ScenarioScriptController ScriptController;
	/// <summary>
	/// Stage-select instance stored by the first CheckScriptStart overload. It is handed to every
	/// controller that PlayScript creates afterwards, and nothing here resets it.
	/// </summary>
	private StageSelectPrefabBase StageSelect;

	/// <summary>
	/// Prefix joined with a script file name to form the Resources path; for example, file name "x"
	/// loads "Test/ScriptData/x".
	/// </summary>
	private readonly string ScriptRootPath = "Test/ScriptData/";

	/// <summary>
	/// Music score id whose user result CheckFirstPlayCleared and CheckFirstPlayFailed read.
	/// </summary>
	private readonly int TutorialMusicScoreID = 4;

	/// <summary>
	/// Compared against Script.Scene(). Title starts at 0, so data scene ids run from Title 0 to
	/// Shop 7, and -1 marks a scene with no scripts.
	/// </summary>
	private enum ScriptSceneID
	{
		Unmatched = -1,
		Title,
		Home,
		MusicSelect,
		StageSelect,
		UnitSelect,
		LastBoss,
		Mission,
		Shop
	}
	/// <summary>
	/// Compared against Script.Timing(). The explicit 0 makes Transition 0, InGame 7 and
	/// ScriptAfter 8.
	/// </summary>
	public enum ScriptTimingID
	{
		Transition = 0,		// 画面遷移開始時
		StageDetail,			// ステージ選択画面、ステージ詳細
		LiveAfterLose,		// ライブ負け後
		LiveAfterWin,			// ライブ勝ち後
		RythmAfterLose,		// リズムゲーム負け後
		RythmAfterWin,		// リズムゲーム勝ち後
		TutorialComplete,		// 個別チュートリアル終了後
		InGame,				// ゲーム内開始時
		ScriptAfter				// 参照スクリプト終了後
	};

	private bool IsInitialized
	{
		get { return (AllScriptList != null); }
	}

	public ScriptManager()
	{
	}

	///<summary>
	/// GameSceneNameをScriptSceneIDに変換する。
	/// @param sceneName GameSceneName
	/// @return ScriptSceneID
	///</summary>
	private int GameSceneNameToSceneID(GameSceneName sceneName)
	{
		// Maps exactly eight scene names one to one. Any other scene returns Unmatched (-1); some
		// overloads return early on that value, while others use -1 directly as a filter value.
		if(sceneName == GameSceneName.Title)
		{
			return(int) ScriptSceneID.Title;
		}
		else if(sceneName == GameSceneName.Home)
		{
			return(int) ScriptSceneID.Home;
		}
		else if(sceneName == GameSceneName.MusicSelect)
		{
			return(int) ScriptSceneID.MusicSelect;
		}
		else if(sceneName == GameSceneName.StageSelect)
		{
			return(int) ScriptSceneID.StageSelect;
		}
		else if(sceneName == GameSceneName.UnitSelect)
		{
			return(int) ScriptSceneID.UnitSelect;
		}
		else if(sceneName == GameSceneName.LastBoss)
		{
			return(int) ScriptSceneID.LastBoss;
		}
		else if(sceneName == GameSceneName.Mission)
		{
			return(int) ScriptSceneID.Mission;
		}
		else if(sceneName == GameSceneName.Shop)
		{
			return(int) ScriptSceneID.Shop;
		}
		else
		{
			return(int) ScriptSceneID.Unmatched;
		}
	}

	///<summary>
	/// スクリプトを閉じる。
	///</summary>
	public void Close()
	{
		// Stops the scenario and drops the component reference. ScriptControllerGo keeps its value
		// until the next PlayScript destroys it.
		if(ScriptController != null)
		{
			ScriptController.CloseScenario();
			ScriptController = null;
		}
	}
	
	///<summary>
	/// スクリプトを再生できるか判定する。
	/// @param script スクリプト
	/// @return true:	再生できる false:	再生できない
	///</summary>
	private bool IsPlayScript(Script script)
	{
		// Same eligibility rule as the top of PlayScript(Script), but with no side effects. A
		// script with TutorialID1 is blocked once that tutorial is marked executed. Any other
		// script is blocked once its id is recorded as played, except InGame-timing scripts. For
		// example, a Timing 7 script whose id is already recorded still returns true.
		bool canPlay = true;
		UserTutorial userTutorial = Singleton<UserDataManager>.Instance.GetUserTutorial();

		// チュートリアルIDが設定されている場合。
		if(script.TutorialID1() != 0)
		{
			if(userTutorial.GetIsExecuted((TutorialID) script.TutorialID1() ) == true)
			{
				canPlay = false;
			}
		}
		else
		{
			if(Singleton<UserDataManager>.Instance.IsUserScenarioScriptIdExist( script.Id() ) == true)
			{
				if(script.Timing() != (int)ScriptTimingID.InGame)
				{
					canPlay = false;
				}
			}
		}

		return canPlay;
	}
	
	///<summary>
	/// 再生できるスクリプトがリスト内に存在するか判定する。
	/// @param scripts スクリプトリスト
	/// @return true:	再生できる false:	再生できない
	///</summary>
	private bool IsPlayScript(List<Script> scripts)
	{
		// Returns true as soon as one entry is playable. A null or empty list gives false.
		if(scripts == null)
		{
			return false;
		}
		
		for(int i = 0; i < scripts.Count; ++i)
		{
			if(IsPlayScript(scripts[i]) == true)
			{
				return true;
			}
		}
		return false;
	}
	
	///<summary>
	/// スクリプトを再生する。再生済みのものは再生しない。
	/// @param script スクリプト
	/// @return true:	再生された false:	再生されませんでした
	///</summary>
	private bool PlayScript(Script script, System.Action playCallBack = null, System.Action playEndCallBack = null)
	{
		// If a script fails this check, it returns false before anything is loaded or destroyed.
		// That lets the list overload move on to the next candidate with the current controller
		// left as it is.
		UserTutorial userTutorial = Singleton<UserDataManager>.Instance.GetUserTutorial();

		// チュートリアルIDが設定されている場合。
		if(script.TutorialID1() != 0)
		{
			if(userTutorial.GetIsExecuted((TutorialID) script.TutorialID1() ) == true)
			{
				return false;
			}
		}
		else
		{
			if(Singleton<UserDataManager>.Instance.IsUserScenarioScriptIdExist( script.Id() ) == true)
			{
				if(script.Timing() != (int)ScriptTimingID.InGame)
				{
					return false;
				}
			}
		}

		// A script that passes the check replaces the previous controller object, even if that
		// controller is still running.
		if(ScriptControllerGo != null)
		{
			GameObject.Destroy(ScriptControllerGo);
			ScriptControllerGo = null;
		}

		//Scriptをロードして流す.
		string ScriptPath = ScriptRootPath + script.Filename();

		// The text asset is loaded synchronously from Resources at ScriptRootPath plus the
		// script's file name, and parsed into actions before the controller exists.
		TextAsset asset = Resources.Load<TextAsset>(ScriptPath);
		ParsedScript ps = ScriptParser.ParseScript(asset.ToString());

		ScriptControllerGo = ScenarioScriptController.CreateScenarioScriptController();
		// The controller is placed under the parent of this manager's own GameObject, as a sibling
		// of the manager rather than its child.
		ScriptControllerGo.transform.SetParent(gameObject.transform.parent.gameObject.transform);
		ScriptController = ScriptControllerGo.GetComponent<ScenarioScriptController>();
		ScriptController.SetScript( ps );
		ScriptController.StartScript();

		//終了時コールバックを登録
		ScriptController.SetEndScenarioCallback(
			()=>
			{
				// Runs when the controller reports the scenario's end. It stores the script id so
				// later checks treat the script as played, then calls the caller's end callback.
				Singleton<UserDataManager>.Instance.SetUserScenarioScriptId( script.Id() );

				if(playEndCallBack != null)
				{
					playEndCallBack();
				}
			});

		// チュートリアルが実行されたことを登録
		if ( script.TutorialID2() != 0)
		{
			// TutorialID2 is marked executed as soon as the script starts, not at its end. Because
			// TutorialID1 is what gates playback, playing one script can block another script
			// whose TutorialID1 equals this value.
			userTutorial.SetIsExecuted((TutorialID)script.TutorialID2(), true );
		}

		// sv対応
		if(StageSelect != null)
		{
			// Passes on the stage select stored by an earlier CheckScriptStart, which may come
			// from a previous call.
			ScriptController.StageSelect = StageSelect;
		}

		if(playCallBack != null)
		{
			// The start callback runs synchronously, right after the script starts and before it
			// finishes.
			playCallBack();
		}
		return true;
	}
	
	///<summary>
	/// リスト内で最初に再生できたスクリプトを再生する。
	/// @param scripts スクリプトリスト
	/// @return true:	再生された false:	再生されませんでした
	///</summary>
	private bool PlayScript(List<Script> scripts, System.Action playCallBack = null, System.Action playEndCallBack = null)
	{
		if(scripts == null)
		{
			return false;
		}
		
		// Tries the entries in list order and plays only the first one that passes. FindAll keeps
		// the master list's order, so that order decides priority when several scripts match.
		for(int i = 0; i < scripts.Count; ++i)
		{
			if(PlayScript(scripts[i], playCallBack, playEndCallBack) == true)
			{
				return true;
			}
		}
		return false;
	}
	
	///<summary>
	/// スクリプト再生を試して、再生成功したかどうか判定。
	/// 状態を見て再生できるスクリプトのみ再生。
	/// スクリプト終了後ユーザセーブファイルに再生済みを保存。
	/// @param scene シーンID
	/// @param isLastBoss
	/// @param stageSelect
	/// @param playedCallBack
	/// @return true:	再生された false:	再生されませんでした
	///</summary>
	public bool CheckScriptStart(GameSceneName scene, bool isLastBoss = false, StageSelectPrefabBase stageSelect = null, System.Action playedCallBack = null)
	{
		if(IsInitialized == false)
		{
			// Every overload performs this same lazy load, so whichever overload is called first
			// fills the list for all of them.
			AllScriptList = ScriptDatabase.GetAllScriptList();
		}

		int sceneID = GameSceneNameToSceneID(scene);

		// Scenes with no scene id stop here and return false before any filtering.
		if(sceneID == (int)ScriptSceneID.Unmatched)
		{
			return false;
		}

		// IsLastBossの時に作成するscriptのタイミングは0であること

		// Scriptの条件を満たしているものを探す。
		// 一致しているシーンのScript、Timing、Value2==0のものを抽出する。
		List<Script> list = AllScriptList.FindAll(n => n.Timing() == (int)ScriptTimingID.Transition && n.Scene() == sceneID && n.Value2() == 0);

		
		// When isLastBoss is true, the previous result is discarded and replaced by Transition
		// scripts for this scene whose Value2 is 813.
		if(isLastBoss == true)
		{
			// ラストボスの時はValue2が813のものを抽出する。
			list = AllScriptList.FindAll(n => n.Timing() == (int)ScriptTimingID.Transition && n.Scene() == sceneID && n.Value2() == 813);
		}
		
		// sv対応
		if(stageSelect != null)
		{
			// Stored in the field, so it applies to this play and every later one. A null argument
			// leaves any earlier value in place.
			StageSelect = stageSelect;
		}
		// Only the start callback is passed on; this overload has no end callback.
		return PlayScript(list, playedCallBack);
	}
	
	///<summary>
	/// スクリプト再生を試して、再生成功したかどうか判定。
	/// 状態を見て再生できるスクリプトのみ再生。
	/// スクリプト終了後ユーザセーブファイルに再生済みを保存。
	/// @param scene シーンID
	/// @param areaID
	/// @return true:	再生された false:	再生されませんでした
	///</summary>
	public bool CheckScriptStart(GameSceneName scene, int areaID)
	{
		if(IsInitialized == false)
		{
			AllScriptList = ScriptDatabase.GetAllScriptList();
		}

		int sceneID = GameSceneNameToSceneID(scene);

		if(sceneID == (int)ScriptSceneID.Unmatched)
		{
			return false;
		}

		// Scriptの条件を満たしているものを探す。
		// 一致しているシーンのScript、Timing、Value1のものを抽出する。
		List<Script> list = AllScriptList.FindAll(n => ((n.Timing() == (int)ScriptTimingID.Transition) && (n.Scene() == sceneID) && (n.Value1() == (int)areaID)) );

		return PlayScript(list);
	}
	
	///<summary>
	/// スクリプト再生を試して、再生成功したかどうか判定。
	/// 状態を見て再生できるスクリプトのみ再生。
	/// スクリプト終了後ユーザセーブファイルに再生済みを保存。
	/// @param areaID
	/// @param stageNumber
	/// @return true:	再生された false:	再生されませんでした
	///</summary>
	public bool CheckScriptStart(int areaID, int stageNumber)
	{
		if(IsInitialized == false)
		{
			AllScriptList = ScriptDatabase.GetAllScriptList();
		}

		// Scriptの条件を満たしているものを探す。
		// 一致しているTiming、Value1、Value2のものを抽出する。
		List<Script> list = AllScriptList.FindAll
		(
			n=> ((n.Timing() == (int)ScriptTimingID.StageDetail)
				  && (n.Value1() == areaID) && (n.Value2() == stageNumber))
		);

		return PlayScript(list);
	}
	
	///<summary>
	/// スクリプト再生を試して、再生成功したかどうか判定。
	/// 状態を見て再生できるスクリプトのみ再生。
	/// スクリプト終了後ユーザセーブファイルに再生済みを保存。
	/// @param timingID
	/// @param areaID
	/// @param stageNumber
	/// @param scene シーンID
	/// @param playEndCallback
	/// @return true:	再生された false:	再生されませんでした
	///</summary>
	public bool CheckScriptStart(ScriptTimingID timingID, int areaID, int stageNumber, GameSceneName scene, System.Action playEndCallback = null)
	{
		if(IsInitialized == false)
		{
			AllScriptList = ScriptDatabase.GetAllScriptList();
		}

		// This overload does not return early on Unmatched. An unknown scene gives -1, which
		// matches only scripts whose Scene() is -1.
		int sceneID = GameSceneNameToSceneID(scene);

		// Scriptの条件を満たしているものを探す。
		// 一致しているシーンのScript、Timing、Value1、Value2のものを抽出する。
		List<Script> list = AllScriptList.FindAll
			(n => (n.Scene() == sceneID) && (n.Timing() == (int)timingID)
			 && (n.Value1() == areaID) && (n.Value2() == stageNumber));

		// The callback is passed in the end-callback slot, so it runs when the scenario finishes,
		// not when it starts.
		return PlayScript(list, null, playEndCallback);
	}
	
	///<summary>
	/// スクリプト再生を試して、再生成功したかどうか判定。
	/// 状態を見て再生できるスクリプトのみ再生。
	/// スクリプト終了後ユーザセーブファイルに再生済みを保存。
	/// @param timingID タイミングID
	/// @param playCallBack
	/// @return true:	再生された false:	再生されませんでした
	///</summary>
	public bool CheckScriptStart(ScriptTimingID timingID, System.Action playCallBack = null)
	{
		if(IsInitialized == false)
		{
			AllScriptList = ScriptDatabase.GetAllScriptList();
		}
		
		// Scriptの条件を満たしているものを探す。
		// 一致しているTimingのものを抽出する。
		List<Script> list = AllScriptList.FindAll
			(n => (n.Timing() == (int)timingID));
		
		return PlayScript(list, playCallBack);
	}
	
	///<summary>
	/// _「TutorialID」が_同じもの_かつ_MusicIdが_条件を満たしているもののみ再生するためのファンクション
	/// @param timingID タイミングID
	/// @param tutorialID　チュートリアルID
	/// @param playedCallBack
	///</summary>
	public bool CheckScriptStart(ScriptTimingID timingID, TutorialID tutorialID, System.Action playedCallBack = null)
	{
		if(IsInitialized == false)
		{
			AllScriptList = ScriptDatabase.GetAllScriptList();
		}

		UserTutorial userTutorial = Singleton<UserDataManager>.Instance.GetUserTutorial();
		
		// Returns false unless the given tutorial is already marked executed, so these scripts
		// only play after that tutorial.
		if( userTutorial.GetIsExecuted(tutorialID) == false){ return false;	}//実行する前に必ずチュートリアルIDが予定通り参照しているかどうか確認する

		// Here Value1 holds the tutorial id, not an area id.
		List<Script> list = AllScriptList.FindAll(n => (n.Timing() == (int)timingID)&& (n.Value1() == (int)tutorialID));
		return PlayScript(list,null,playedCallBack);
	}
	
	///<summary>
	/// シーン内で「ScriptTimingID」は_同じ_で_TutorialIDで見分けるもの用(Value１をチュートリアルIDの数値の設定で同じですが、sceneIDも含めて参照する)
	/// @param scene シーンID
	/// @param timingID タイミングID
	///</summary>
	public bool CheckScriptStart(GameSceneName scene, ScriptTimingID timingID, System.Action playCallBack = null)
	{
		if(IsInitialized == false)
		{
			AllScriptList = ScriptDatabase.GetAllScriptList();
		}

		int sceneID = GameSceneNameToSceneID(scene);

		// Candidates are those with Value1 above 0; in this overload Value1 is the id of another
		// script.
		List<Script> list = AllScriptList.FindAll(n => (n.Scene() == sceneID) && 
		                                          	(n.Timing() == (int)timingID) &&
		                                          	(n.Value1() > 0));
		
		// Looks up the script referenced by each candidate's Value1. If any referenced script is
		// still playable, nothing plays. For example, a candidate with Value1 10 waits until
		// script 10 is recorded as played. A reference to an id not in the list gives an empty
		// lookup, which counts as not playable and does not block.
		bool HasCleared = true;
		foreach(var script in list)
		{
			List<Script> l2 = AllScriptList.FindAll(n => n.Id() == script.Value1());
			HasCleared = IsPlayScript(l2);
			if(HasCleared == true)
			{
				break;
			}
		}

		// Because HasCleared starts true, an empty candidate list also returns false here.
		if(HasCleared == true) { return false; }


		return PlayScript(list,playCallBack);
	}


	///<summary>
	/// 指定ファイル名のスクリプトを再生する。
	/// 状態を見て再生できるスクリプトのみ再生。
	/// スクリプト終了後ユーザセーブファイルに再生済みを保存。
	/// @param liveTutorial ライブチュートリアル
	/// @param scriptFileName スクリプトファイル名
	/// @return true:	再生された false:	再生されませんでした
	///</summary>
	public bool CheckScriptStart(ILiveTutorial liveTutorial, string scriptFileName)
	{
		if(IsInitialized == false)
		{
			AllScriptList = ScriptDatabase.GetAllScriptList();
		}

		// Scriptの条件を満たしているものを探す。
		// ファイル名が一致しているものを抽出する。
		List<Script> list = AllScriptList.FindAll(n => n.Filename() == scriptFileName);

		bool ret = PlayScript(list);
		// The live tutorial is attached only after a successful play, to the controller that play
		// just created.
		if( ret == true && ScriptController != null )
		{
			ScriptController.SetLiveTutorial( liveTutorial );
		}
		return ret;
	}

	public bool CheckFirstPlayCleared()
	{
		// Cleared means a result exists for TutorialMusicScoreID and clear_times is above 0.
		UserMusicResult userMusicResult = Singleton<UserDataManager>.Instance.GetUserMusicResult(TutorialMusicScoreID);
		if(userMusicResult != null && userMusicResult.clear_times > 0)
		{
			return true;
		}
		return false;
	}

	public bool CheckFirstPlayFailed()
	{
		UserMusicResult userMusicResult = Singleton<UserDataManager>.Instance.GetUserMusicResult(TutorialMusicScoreID);
		// Failed means played at least once but never cleared. A missing result counts as neither
		// cleared nor failed.
		if(userMusicResult != null && userMusicResult.play_times > 0 && userMusicResult.clear_times <= 0)
		{
			return true;
		}
		return false;
	}


	public bool IsCheckLastBossClear()
	{
		// Reads user stage 813 and treats state 1 as cleared. A missing record gives false.
		UserStage userSage = Singleton<UserDataManager>.Instance.GetUserStageData(813);
		if (userSage != null && userSage.state == 1)
		{
			return true;
		}

		return false;
	}

	///<summary>
	/// 再生中かどうか判定するファンクション。
	/// 再生されていない場合はtrueを返す。
	///</summary>
	public bool IsFinished()
	{
		// With no controller, this reports finished, so a caller polling it does not wait when
		// nothing is playing.
		if(ScriptController != null)
		{
			return ScriptController.IsFinished();
		}

		return true;
	}

	public void SetBgImageActive(bool isActive)
	{
		if(ScriptController != null)
		{
			ScriptController.SetActiveBg(isActive);
		}
	}

	/// <summary>
	/// 特定のスクリプトファイルを呼ぶためのメソッドです。
	/// 購入したリズムゲームインストラクションなどを参照するために作成しました。
	/// </summary>
	/// <param name="scriptFileName">スクリプトファイル名</param>
	/// <param name="playCallBack">コールバック</param>
	internal void PlayDuplicateScript(string scriptFileName, System.Action playCallBack = null)
	{
		// Unlike PlayScript, this skips the eligibility check, marks no tutorial, registers no end
		// callback and does not pass StageSelect. The file plays even if it was seen before.
		if( ScriptControllerGo != null )
		{
			GameObject.Destroy( ScriptControllerGo );
			ScriptControllerGo = null;
		}

		string ScriptPath = ScriptRootPath + scriptFileName;
		
		TextAsset asset = Resources.Load<TextAsset>(ScriptPath);
		ParsedScript ps = ScriptParser.ParseScript(asset.ToString());
		
		ScriptControllerGo = ScenarioScriptController.CreateScenarioScriptController();
		ScriptControllerGo.transform.SetParent(gameObject.transform.parent.gameObject.transform);
		ScriptController = ScriptControllerGo.GetComponent<ScenarioScriptController>();
		ScriptController.SetScript( ps );
		ScriptController.StartScript();

		
		if(playCallBack != null)	// コールバック
		{
			playCallBack();
		}
	}

	/// <summary>
	/// スクリプトコントローラークラスのインスタンスを削除するメソッドです。
	/// </summary>
	public void ClearScriptController()
	{
		// Destroys the controller object and drops the component reference, so IsFinished returns
		// true afterwards.
		if( ScriptControllerGo != null )
		{
			GameObject.Destroy( ScriptControllerGo );
			if( ScriptController != null )
			{
				ScriptController = null;
			}
		}
	}

	/// <summary>
	/// チュートリアル矢印の座標を動的に調整するメソッド
	/// </summary>
	/// <param name="adjustPosY"></param>
	public void SetTutorialArrowAdjustPosY( float adjustPosY )
	{
		// Expects a controller created by an earlier play; ScriptController is used directly here.
		ScriptController.SetTutorialArrowAdjustPosY( adjustPosY );
	}
}
