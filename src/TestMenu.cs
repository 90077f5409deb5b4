/*
 * Drives a debug menu scene. Its buttons toggle settings held in GameManager, SoundManager and
 * static fields, and each one relabels its own Text. Navigation handlers play the change sounds,
 * store a numeric target in nextScene, set isChangeScene and trigger the Animator. Update then
 * counts the elapsed time, plays a second sound at 1.2 seconds and dispatches on nextScene at 2.5
 * seconds. A music target either builds a LiveDelivery from the selected song, stage, difficulty,
 * boss and the user's first unit, or hands those choices to attack mode. RestartScene clears the
 * change flag and redraws every label from the current state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


internal class TestMenu : UseSceneBase
{
	//------------ private ------------
	//----- SerializeField -----
	[SerializeField]
	private Animator jivaTest;

	[SerializeField]
	private Text TextDeviceName;

	[SerializeField]
	private Text ExitType;

	[SerializeField]
	private Text Saving;

	[SerializeField]
	private Text SePlay;

	[SerializeField]
	private Text DebugIsCheckTapSeReq;

	[SerializeField]
	private Text BgmPlay;

	[SerializeField]
	private Text SavingLightStage;

	[SerializeField]
	private Text SavingEffect;

	[SerializeField]
	private Text[] SelectCharaName;

	[SerializeField]
	private Text TapOmenTimeText;

	[SerializeField]
	private Text TextButtonStartScaling;

	[SerializeField]
	private Text TextButtonDifficulty;

	[SerializeField]
	private Text TextButtonAppealWazaCount;

	[SerializeField]
	private Text TextButtonOmenNumber;

	[SerializeField]
	private Text TextButtonGameOver;

	[SerializeField]
	private Text TextButtonDebugWindow;

	[SerializeField]
	private Text TextButtonAttackMode;

	[SerializeField]
	private Text TextAutoPerfectCheckDataMode;

	[SerializeField]
	private Text TextIsDebugAttackModeTapSeFixed;

	[SerializeField]
	private Text TextAutoAppealWaza;

	[SerializeField]
	private Text TextButtonBossStage;

	[SerializeField]
	private Text TextButtonStageSelectName;

	[SerializeField]
	private Text TextBossSelect;

	[SerializeField]
	private Text TextBgmAdjustTime;

	// 楽曲ボタンのテキスト.
	[SerializeField]
	private Text[] TextButtonMusic;

	// 調整時間の最大値.
	private readonly int AdjustTimeLimit = 9990;

	//----- SerializeField -----

	// シーン遷移中フラグ
	private bool isChangeScene;

	// 遷移先のシーン
	private	int nextScene;

	// 遷移を開始してからの秒数.
	private float nextSceneCount;

	// ギター音.
	private bool	GuiterSe;

	// 表示中のキャラクター
	private int[] SelectChara = new int[5];

	// キャラクター名のリスト.
	private TextAsset nameText;
	/// <summary>
	/// Filled once by ReadName from the character list asset; RestartScene assumes it holds at
	/// least five names, one per character button.
	/// </summary>
	private List<string> CharaName = new List<string> ();

	// ステージのリスト.
	private static int CurentStageSelect;

	// ボス戦ステージ.
	private static bool IsGuestBoss;

	// 選択中のボス.
	private static int DebugCurrentBossID;

	// 楽曲ボタンの先頭index.
	private static int MusicButtonIndex;

	// 難易度.
	private int CurrentDifficulty = 1;

	/// <summary>
	/// Eleven labels, cycled through by the static CurentStageSelect, which keeps its value when
	/// the scene is reloaded. The index, not the text, goes into the live data.
	/// </summary>
	private string[] StageNames = new string[] {
		"妖怪紅白"
		, "ライブステージ"
		, "ゲラゲランド\n 野外ステージ"
		, "TVスタジオ"
		, "アオバハラ：\n アニメ堂前"
		, "サクラ中央シティ：\n ドルフィンカフェ"
		, "ひょうたん池"
		, "ニュー妖魔シティ"
		, "ノースピスタ地区\n サーカス前"
		, "さくら住宅街"
		, "ウォルナービレッジ"
	};
	/// <summary>
	/// Indexed by nextScene minus one for plain navigation codes, and directly with 2 (LiveRhythm)
	/// on the music-button route.
	/// </summary>
	private readonly GameSceneName[] SceneNames = new GameSceneName[]
	{
		GameSceneName.TestMenu,
		GameSceneName.TestMenu,

		GameSceneName.LiveRhythm,

		GameSceneName.TestMenu,

		GameSceneName.LiveRhythm,
		GameSceneName.LiveRhythm,
		GameSceneName.LiveRhythm,
		GameSceneName.LiveRhythm,
		GameSceneName.ModelViewerApk,
		GameSceneName.MusicSelect,
		GameSceneName.AreaSelect,
		GameSceneName.MusicSelect,
		GameSceneName.Home,
	};

	// ボス遷移のIDリスト
	private readonly int[] DebugBossIDs = new int[] {
		6,
		14,
		98,
		99,
		100,
		101,
		102,
		103,
		104,
	};
	// ボス名のリスト
	private readonly string[] DebugBossNames = new string[] {
		"ミツマタノヅチ",
		"大後悔船長",
		"ヤーメルン邪先生",
		"モーソーもんもん",
		"カブキロイド",
		"ガラクタリアン",
		"プリズンブレイカー",
		"ゴゴゴ・ゴッドファーザー",
		"空想ユメミガチーノ",
	};

	// 作品中に含まれているキャラクターリスト.
	public enum eCharaId
	{
		Fubukihime,
		Koma_san,
		Jiba_nyan,
		Usa_pyon,
		Burii_taicyou,
		Whisper,
		Toge_nyan,
		Robo_nyan,
		Honoborno,
		Gurerurin,
		Bushi_nyan,
		Koma_jiro,
		hikikoumori,
		Orochi,
		Melamelion,

		Max
	}

	/// <summary>
	/// Static, so the attack-mode choice survives a scene reload; both handlers that change it also
	/// copy it into GameManager.IsStartAttackMode.
	/// </summary>
	static bool IsAttackModeStart = false;
	
	//------------ private ------------

	/*------------------------------------------------------------------*/
	/*																	*/
	/*	@brief	起動時処理												*/
	/*																	*/
	/*------------------------------------------------------------------*/
	public override IEnumerator RestartScene ()
	{
		IsReadyScene = true;

		// Clearing this flag is what lets the navigation handlers queue a transition again;
		// otherwise they stay blocked once one has been queued.
		isChangeScene = false;
		CreateSoundSourceBgmName (SoundDefine.BgmNameMainTheme);

		TextDeviceName.text = "デバイス名:" + GetDeviceInfo.GetDeviceName ()
			+ "\nスクリーン幅:" + Screen.width + "   スクリーン高さ:" + Screen.height ;

		// Each label below mirrors a GameManager flag with the same wording that the matching
		// Press handler writes, so the two places must change together.
		if (Singleton<GameManager>.Instance.AutoPerfect == true) {
			ExitType.text = "オートフルコンボ\nON";
		} else {
			ExitType.text = "オートフルコンボ\nOff";
		}

		if (Singleton<GameManager>.Instance.Saving == true) {
			Saving.text = "モデル表示なし\nON";
		} else {
			Saving.text = "モデル表示なし\nOFF";
		}

		if (Singleton<GameManager>.Instance.SePlay == true) {
			SePlay.text = "SE ON";
		} else {
			SePlay.text = "SE OFF";
		}

		if (Singleton<GameManager>.Instance.DebugIsCheckTapSeReq == true) {
			DebugIsCheckTapSeReq.text = "タップSE表示\nON";
		} else {
			DebugIsCheckTapSeReq.text = "タップSE表示\nOFF";
		}
		
		if (Singleton<GameManager>.Instance.BgmPlay == true) {
			BgmPlay.text = "BGM ON";
		} else {
			BgmPlay.text = "BGM OFF";
		}

		if (Singleton<GameManager>.Instance.IsSavingLightStage == true) {
			SavingLightStage.text = "ステージ軽量\nON";
		} else {
			SavingLightStage.text = "ステージ軽量\nOFF";
		}

		if (Singleton<GameManager>.Instance.IsSavingEffect == true) {
			SavingEffect.text = "エフェクト軽量\nON";
		} else {
			SavingEffect.text = "エフェクト軽量\nOFF";
		}

		// Names load only while the list is empty, so entering again with the same instance adds
		// no second copy.
		if (0 == CharaName.Count) {
			nameText = (TextAsset)Resources.Load ("Test/Chara_Data_List") as TextAsset;
			ReadName(nameText);
		}
		int i;
		// Starts the five character buttons on names 0 to 4, which needs at least five names and
		// five entries in SelectCharaName.
		for (i = 0; i < SelectChara.Length; i++) {
			SelectChara [i] = i;
			SelectCharaName[i].text = CharaName[i];
		}

		DrawButtonGameConfig();
		DrawButtonMusicText();
		yield break;
	}

	// 開始時処理.
	protected override IEnumerator OnStart ()
	{
		yield break;
	}

	/// <summary>
	/// Queues target 0, which Update sends to ChangeGuiterPlay after the delay. Nothing happens
	/// while a transition is already queued.
	/// </summary>
	public void GuiterPlay(int code)
	{
		if (isChangeScene == false) {
			PlaySeChangeScene ();

			this.nextScene = 0;
			this.nextSceneCount = 0.0f;
			this.isChangeScene = true;
			this.GuiterSe = false;

			if (this.jivaTest != null) {
				this.jivaTest.SetTrigger("Win");
			}
		}
	}

	/// <summary>
	/// Target 1 resolves to SceneNames[0], the TestMenu scene itself.
	/// </summary>
	public void DancePlay()
	{
		if (isChangeScene == false) {
			PlaySeChangeScene ();

			this.nextScene = 1;
			this.nextSceneCount = 0.0f;
			this.isChangeScene = true;
			this.GuiterSe = false;
			
			if (this.jivaTest != null) {
				this.jivaTest.SetTrigger("Win");
			}
		}
	}

	/// <summary>
	/// Target 6 resolves to SceneNames[5], LiveRhythm, which loads without any LiveDelivery data.
	/// </summary>
	public void MultiPlay()
	{
		if (isChangeScene == false) {
			PlaySeChangeScene ();

			this.nextScene = 6;
			this.nextSceneCount = 0.0f;
			this.isChangeScene = true;
			this.GuiterSe = false;
			
			if (this.jivaTest != null) {
				this.jivaTest.SetTrigger("Win");
			}
		}
	}

	public void ModelViewer()
	{
		if (isChangeScene == false) {
			PlaySeChangeScene ();

			this.nextScene = 9;
			this.nextSceneCount = 0.0f;
			this.isChangeScene = true;
			this.GuiterSe = false;

			if (this.jivaTest != null) {
				this.jivaTest.SetTrigger("Win");
			}
		}
	}

	/// <summary>
	/// Takes the target from the button. It must be 0, 1 to 13, or 300; any other value makes
	/// Update index past SceneNames.
	/// </summary>
	public void PressButton(int code) {
		if (isChangeScene == false) {
			PlaySeChangeScene ();
			
			this.nextScene = code;
			this.nextSceneCount = 0.0f;
			this.isChangeScene = true;
			this.GuiterSe = false;
			
			if (this.jivaTest != null) {
				this.jivaTest.SetTrigger ("Win");
			}
		}
	}

	/*----------------------------------------------------------------------------*/
	/* @brief	楽曲ボタンindex更新												  */
	/*----------------------------------------------------------------------------*/
	public void PressMusicIndexChange(int add) {
		// The index is static and survives reloads. The sum is wrapped so that -1 becomes 65 and
		// 66 becomes 0.
		MusicButtonIndex += add;
		MusicButtonIndex = GetMusicButtonIndexAdd(MusicButtonIndex);

		// ボタンテキスト描画更新.
		DrawButtonMusicText();
	}
	
	/*----------------------------------------------------------------------------*/
	/* @brief	ボタンテキスト描画												  */
	/*----------------------------------------------------------------------------*/
	private void DrawButtonMusicText() {
		// Shows three consecutive song names starting at MusicButtonIndex and wraps past 65, so
		// index 65 shows songs 65, 0 and 1. It needs three Text entries and at least 66 names in
		// LiveDefine.ButtonTexts.
		int index = MusicButtonIndex;
		Text[] buttonText = TextButtonMusic;
		string[] buttonMusicNames = LiveDefine.ButtonTexts;

		// 各ボタンテキストに楽曲名を代入.
		buttonText [0].text = buttonMusicNames [index];
		index = GetMusicButtonIndexAdd (index + 1);
		buttonText [1].text = buttonMusicNames [index];
		index = GetMusicButtonIndexAdd (index + 1);
		buttonText [2].text = buttonMusicNames [index];
	}
	
	/*----------------------------------------------------------------------------*/
	/* @brief	楽曲ボタンindexの加算処理										  */
	/*----------------------------------------------------------------------------*/
	private int GetMusicButtonIndexAdd(int index) {
		// Song indices run from 0 to 65. One step of overflow is folded back, so 67 becomes 1, and
		// any negative value becomes 65.
		int calcIndex = index;
		if (0 > index) {
			calcIndex = 65;
		} else if (index >= 66){
			calcIndex = calcIndex - 66;
		}

		return calcIndex;
	}


	// 楽曲ボタンの次のシーン.
	private readonly int NextSceneMusicButtonSelect = 300;
	
	// 楽曲ボタンのindex.
	private int MusicButtonIndexSelect;
	
	/*----------------------------------------------------------------------------*/
	/* @brief	楽曲ボタンタップ												  */
	/*----------------------------------------------------------------------------*/
	public void PressMusicButton(int index) {
		if (isChangeScene == false) {
			// The slot is added to the page start and wrapped; a result of 0 queues no transition.
			MusicButtonIndexSelect = GetMusicButtonIndexAdd(MusicButtonIndex + index);
			if (0 != MusicButtonIndexSelect) {
				PlaySeChangeScene ();
				
				// Target 300 sends Update into the branch that builds live data.
				nextScene = NextSceneMusicButtonSelect;
				nextSceneCount = 0.0f;
				isChangeScene = true;
				GuiterSe = false;
				
				if (jivaTest != null) {
					jivaTest.SetTrigger ("Win");
				}
			}
		}
	}

	void Update()
	{
		if (this.isChangeScene == true) {
			// With a steady deltaTime of 0.5 s, the count reaches 2.5 on the fifth frame, where
			// the dispatch below runs. The next frame fails the 2.5 > count test, so the dispatch
			// runs once. isChangeScene stays set, so no new transition can be queued.
			if (2.5f > this.nextSceneCount) {

				this.nextSceneCount += Time.deltaTime;

				// From 1.2 seconds the second guitar sound and the voice play, and GuiterSe stops
				// them repeating on later frames.
				if (1.20f <= this.nextSceneCount) {
					if (this.GuiterSe == false) {
						this.GuiterSe = true;
						
						PlaySe (SoundDefine.SeNumber.Guitar2);
						PlayVoiceStr (SoundDefine.SeNumber.VoiceOutGameJibanyan4);
					}
				}

				if (2.50f <= this.nextSceneCount) {
					// Targets 0, 13 and 300 have their own branches; any other code loads the
					// SceneNames entry one below it (9 ModelViewerApk, 10 MusicSelect, 11 AreaSelect).
					if (0 == this.nextScene) {
						// ライブリズムに遷移する.
						this.ChangeGuiterPlay ();
					} else if (13 == this.nextScene){
						// Homeに遷移する.
						this.ChangeHomeScene();
					} else if (this.NextSceneMusicButtonSelect == this.nextScene) {
						// IsAttackModeStart chooses between loading LiveRhythm directly with
						// prepared data and handing the same choices to HomeController.
						if (false == IsAttackModeStart) {
							// ライブリズムに遷移する.
							LiveDelivery data = new LiveDelivery ();
							data.BgmNumber = MusicButtonIndexSelect;
							// Reused below as the SceneNames index: entry 2 is LiveRhythm.
							nextScene = 2;
							data.isGuestBoss = IsGuestBoss;
							data.difficulty = CurrentDifficulty;
							data.StageID = CurentStageSelect - MusicGameBase.DebugStageIDAddValue + 1; // 0-indexだからステージ名に合わせてプラス１

							// テンポラリ：自分のユーザーデータから取得
							int[] euid = Singleton<UserDataManager>.Instance.GetUserUnitList()[0].user_youkai_ids;
							data.UserYoukaiIds = euid;
							UserYoukai uy1 = Singleton<UserDataManager>.Instance.GetUserYoukai(euid[0]);
							UserYoukai uy2 = Singleton<UserDataManager>.Instance.GetUserYoukai(euid[1]);
							UserYoukai uy3 = Singleton<UserDataManager>.Instance.GetUserYoukai(euid[2]);
							UserYoukai uy4 = Singleton<UserDataManager>.Instance.GetUserYoukai(euid[3]);
							UserYoukai uy5 = Singleton<UserDataManager>.Instance.GetUserYoukai(euid[4]);
							UserYoukai[] uyArray = new UserYoukai[] { uy1, uy2, uy3, uy4, uy5 };
							data.UserYoukais = uyArray;

							// ボスの場合はそのボスのIDで上書き
							if (!data.isGuestBoss) {
								// Without a boss the audience is a fixed set of three ids; with a
								// boss, the chosen boss id fills the first slot and the other two
								// are 0.
								data.AudienceYoukaiIds = new int[] { 27, 42, 17 };
							}
							else {
								// DebugCurrentBossID is kept within DebugBossIDs by
								// pressButtonBossSelect.
								data.AudienceYoukaiIds = new int[] { DebugBossIDs[DebugCurrentBossID], 0, 0};
							}

							data.AudienceYoukaiLevels = AttackModeDefine.AudienceYoukaiLevelDummy;

							Singleton<GameSceneManager>.Instance.ChangeScene (SceneNames[nextScene], data);
						} else {
							//アタックモードに遷移
							int musicNum = MusicButtonIndexSelect;
							int stageNumber = CurentStageSelect;
							int bossNumber = DebugBossIDs[DebugCurrentBossID];
							// CurrentDifficulty (0 to 2) is cast to Difficulty. The stage index is
							// passed unchanged, without the adjustment applied to StageID in the
							// other branch.
							HomeController.UpdateChangeSceneInGame((Difficulty)CurrentDifficulty, true, IsGuestBoss, musicNum, stageNumber, bossNumber);
						}
						
						// BGM stops after either route.
						this.StopBgm ();
					} else {
						Singleton<GameSceneManager>.Instance.ChangeScene (SceneNames[this.nextScene - 1]);
					}
				}
			}
		}

		// While no transition is queued, the header is hidden again on every frame.
		if (false == isChangeScene) {
			Singleton<HeaderManager>.Instance.SetIsActiveHeader (false);
		}
	}
	
	private void ChangeGuiterPlay ()
	{
		// Sends song 0 only; no stage, difficulty or unit data is filled in.
		LiveDelivery data = new LiveDelivery ();
		data.BgmNumber = 0;
		Singleton<GameSceneManager>.Instance.ChangeScene (GameSceneName.LiveRhythm, data, true);
		
		this.StopBgm ();
	}
	
	public void ChangeHomeScene ()
	{
		// Skipped while GameSceneManager reports a load in progress.
		if (false == Singleton<GameSceneManager>.Instance.IsLoading ()) {	
			Singleton<GameSceneManager>.Instance.ChangeScene (GameSceneName.Home, null, true);
		}
	}

	public void PressExitConfig()
	{
		// Each toggle flips the GameManager flag first and then rewrites its label from the new
		// value, using the same text as RestartScene.
		Singleton<GameManager>.Instance.AutoPerfect = !Singleton<GameManager>.Instance.AutoPerfect;
		if (Singleton<GameManager>.Instance.AutoPerfect == true) {
			ExitType.text = "オートフルコンボ\nON";
		} else {
			ExitType.text = "オートフルコンボ\nOff";
		}
	}

	public void PressSavingConfig()
	{
		Singleton<GameManager>.Instance.Saving = !Singleton<GameManager>.Instance.Saving;
		if (Singleton<GameManager>.Instance.Saving == true) {
			Saving.text = "モデル表示なし\nON";
		} else {
			Saving.text = "モデル表示なし\nOFF";
		}
	}

	public void PressSePlay()
	{
		Singleton<GameManager>.Instance.SePlay = !Singleton<GameManager>.Instance.SePlay;
		if( Singleton<GameManager>.Instance.SePlay == true )
		{
			SePlay.text = "SE ON";
		}
		else
		{
			SePlay.text = "SE OFF";
		}
    }

	public void PressDebugIsCheckTapSeReq()
	{
		Singleton<GameManager>.Instance.DebugIsCheckTapSeReq = !Singleton<GameManager>.Instance.DebugIsCheckTapSeReq;
		if( Singleton<GameManager>.Instance.DebugIsCheckTapSeReq == true )
		{
			DebugIsCheckTapSeReq.text = "タップSE表示\nON";
		}
		else
		{
			DebugIsCheckTapSeReq.text = "タップSE表示\nOFF";
		}
	}

	public void PressBgmPlay()
	{
        Singleton<GameManager>.Instance.BgmPlay = !Singleton<GameManager>.Instance.BgmPlay;
        if (Singleton<GameManager>.Instance.BgmPlay == true)
        {
            BgmPlay.text = "BGM ON";
        }
        else
        {
            BgmPlay.text = "BGM OFF";
        }
    }

	public void PressSavingLightStage()
	{
		Singleton<GameManager>.Instance.IsSavingLightStage = !Singleton<GameManager>.Instance.IsSavingLightStage;
		if (Singleton<GameManager>.Instance.IsSavingLightStage == true) {
			SavingLightStage.text = "ステージ軽量\nON";
		} else {
			SavingLightStage.text = "ステージ軽量\nOFF";
		}
	}

	public void PressSavingEffect()
	{
		Singleton<GameManager>.Instance.IsSavingEffect = !Singleton<GameManager>.Instance.IsSavingEffect;
		if (Singleton<GameManager>.Instance.IsSavingEffect == true) {
			SavingEffect.text = "エフェクト軽量\nON";
		} else {
			SavingEffect.text = "エフェクト軽量\nOFF";
		}
	}

	/*----------------------------------------------------------------------------*/
	/* @brief	キャラクター選択ボタンを押した時の処理							  */
	/*----------------------------------------------------------------------------*/
	public void PressChara(int number) {
		// Advances this button's character and wraps to 0 after the last name; number must be 0 to
		// 4, the size of SelectChara.
		SelectChara [number]++;
		if (CharaName.Count <= SelectChara [number]) {
			SelectChara [number] = 0;
		}
		SelectCharaName[number].text = CharaName[SelectChara [number]];		
	}

	/*----------------------------------------------------------------------------*/
	/* @brief	選択状態を描画													  */
	/*----------------------------------------------------------------------------*/
	private void DrawButtonGameConfig()
	{
		// 予兆時間.
		this.UpdateTapOmenTimeText();
		
		//　ボタン出現演出.
		this.UpdateButtonStartScalingText();
		
		// 難易度.
		this.UpdateButtonDifficultyText();
		
		// 発動させるアピール数.
		this.UpdateButtonAppealWazaCount();
		
		// ボタン予兆中番号.
		this.UpdateButtonOnemNumberText();
		
		// ゲームオーバー.
		this.UpdateButtonGameOverText();
		
		// ステージ選択テキスト.
		this.UpdateButtonStageSelectText();

		// ボス戦ステージ.
		this.UpdateButtonBossStageText();
		
		// デバッグ情報表示.
		this.UpdateButtonDebugWindowText();
		
		// 調整時間.
		this.UpdateBgmAdjustTime();
		
		// アタックモード.
		this.UpdateButtonAttackModeText();
		
		//　譜面確認モード.
		this.UpdateButtonAutoPerfectCheckDataMode();
		
		// アタックモードタップSE固定表示.
		this.UpdateButtonIsDebugAttackModeTapSeFixed();

		// アピール技発動モード.
		this.UpdateButtonAutoAppealWazaCheckDataMode();

		// ボス選択.
		this.UpdateButtonBossSelectText();
	}
	
	// 予兆時間.
	public void pressTapOmenTime()
	{
		// Cycles 500, 1000, 1500 and back to 500, and a starting value of 0 also goes to 500. The
		// leading zero in 0500 is still decimal in C#.
		Singleton<GameManager>.Instance.ButtonOmenTime+=500;
		if(Singleton<GameManager>.Instance.ButtonOmenTime > 1500)
		{
			Singleton<GameManager>.Instance.ButtonOmenTime = 0500;
		}
		
		this.UpdateTapOmenTimeText();
	}
	
	private void UpdateTapOmenTimeText()
	{
		this.TapOmenTimeText.text = String.Empty;
		this.TapOmenTimeText.text = "ボタン予兆時間\n";
		
		// Only 500 and 1000 have their own text; any other value, 0 included, is shown as 1.5.
		if (Singleton<GameManager>.Instance.ButtonOmenTime == 0500) {
			this.TapOmenTimeText.text += "0.5" ;
		}
		else if( Singleton<GameManager>.Instance.ButtonOmenTime == 1000 )
		{
			this.TapOmenTimeText.text += "1";
		}
		else
		{
			this.TapOmenTimeText.text += "1.5" ;
		}
		
		this.TapOmenTimeText.text += "秒前" ;
	}
	
	//　ボタン出現演出.
	public void pressButtonStartScaling()
	{
		Singleton<GameManager>.Instance.IsButtonStartScaling = !Singleton<GameManager>.Instance.IsButtonStartScaling;
		
		this.UpdateButtonStartScalingText ();
	}
	
	private void UpdateButtonStartScalingText()
	{
		this.TextButtonStartScaling.text = String.Empty;
		this.TextButtonStartScaling.text = "ボタン表示演出\n";
		
		if (Singleton<GameManager>.Instance.IsButtonStartScaling == true) {
			this.TextButtonStartScaling.text += "ON";
		}
		else
		{
			this.TextButtonStartScaling.text += "OFF";
		}
	}
	
	// 難易度.
	public void pressButtonDifficulty()
	{
		// Cycles 1, 2, 0. The field belongs to the instance and starts at 1, so a new instance
		// shows the middle setting again.
		CurrentDifficulty+=1;
		if(CurrentDifficulty >= 3)
		{
			CurrentDifficulty = 0;
		}
		
		this.UpdateButtonDifficultyText ();
	}
	
	private void UpdateButtonDifficultyText()
	{
		this.TextButtonDifficulty.text = String.Empty;
		this.TextButtonDifficulty.text = "難易度\n";
		
		if (CurrentDifficulty == 0) {
			this.TextButtonDifficulty.text += "簡単";
		}
		else if (CurrentDifficulty == 1)
		{
			this.TextButtonDifficulty.text += "普通";
		}
		else
		{
			this.TextButtonDifficulty.text += "難しい";
		}
	}
	
	// 発動させるアピール数.
	public void pressButtonAppealWazaCount()
	{
		// Cycles 1 to 5, and 5 wraps back to 1.
		Singleton<GameManager>.Instance.AppealWazaCount+=1;
		if(Singleton<GameManager>.Instance.AppealWazaCount > 5)
		{
			Singleton<GameManager>.Instance.AppealWazaCount = 1;
		}
		
		this.UpdateButtonAppealWazaCount ();
	}
	
	private void UpdateButtonAppealWazaCount()
	{
		this.TextButtonAppealWazaCount.text = String.Empty;
		this.TextButtonAppealWazaCount.text = "アピール技発生数\n";
		this.TextButtonAppealWazaCount.text += Singleton<GameManager>.Instance.AppealWazaCount + "回";
	}
	
	// ボタン予兆中番号.
	public void pressButtonOnemNumber()
	{
		Singleton<GameManager>.Instance.ButtonOmenNumber = !Singleton<GameManager>.Instance.ButtonOmenNumber;
		
		this.UpdateButtonOnemNumberText ();
	}
	
	private void UpdateButtonOnemNumberText()
	{
		this.TextButtonOmenNumber.text = String.Empty;
		this.TextButtonOmenNumber.text = "ボタン予兆中番号\n";
		
		if (Singleton<GameManager>.Instance.ButtonOmenNumber == true) {
			this.TextButtonOmenNumber.text += "ON";
		}
		else
		{
			this.TextButtonOmenNumber.text += "OFF";
		}
	}
	
	// ゲームオーバー.
	public void pressButtonGameOver()
	{
		Singleton<GameManager>.Instance.GameOver = !Singleton<GameManager>.Instance.GameOver;
		
		this.UpdateButtonGameOverText ();
	}
	
	private void UpdateButtonGameOverText()
	{
		this.TextButtonGameOver.text = String.Empty;
		this.TextButtonGameOver.text = "ゲームオーバー\n";
		
		if (Singleton<GameManager>.Instance.GameOver == true) {
			this.TextButtonGameOver.text += "ON";
		}
		else
		{
			this.TextButtonGameOver.text += "OFF";
		}
	}

	// デバッグ情報表示.
	public void pressButtonDebugWindow()
	{
		Singleton<GameManager>.Instance.IngameDebugWindow = !Singleton<GameManager>.Instance.IngameDebugWindow;
		
		this.UpdateButtonDebugWindowText();
	}
	
	private void UpdateButtonDebugWindowText()
	{
		this.TextButtonDebugWindow.text = String.Empty;
		this.TextButtonDebugWindow.text = "デバッグ表示\n";
		
		if (Singleton<GameManager>.Instance.IngameDebugWindow == true) {
			this.TextButtonDebugWindow.text += "ON";
		}
		else
		{
			this.TextButtonDebugWindow.text += "OFF";
		}
	}
	
	// アタックモード.
	public void pressButtonAttackMode()
	{
		// Kept in the static field and mirrored into GameManager so the two stay equal.
		IsAttackModeStart = !IsAttackModeStart;
		Singleton<GameManager>.Instance.IsStartAttackMode = IsAttackModeStart ;
		
		this.UpdateButtonAttackModeText();
	}
	
	private void UpdateButtonAttackModeText()
	{
		this.TextButtonAttackMode.text = String.Empty;
		this.TextButtonAttackMode.text = "アタックモードから\n開始";
		
		if (IsAttackModeStart == true) {
			this.TextButtonAttackMode.text += "する";
		}
		else
		{
			this.TextButtonAttackMode.text += "しない";
		}
	}
	
	//　譜面確認モード.
	public void PressButtonAutoPerfectCheckDataMode (int code){
		
		// トグル反転
		Singleton<GameManager>.Instance.AutoPerfectCheckDataMode = !Singleton<GameManager>.Instance.AutoPerfectCheckDataMode;

		// 表示更新.
		this.UpdateButtonAutoPerfectCheckDataMode();
	}
	
	private void UpdateButtonAutoPerfectCheckDataMode()
	{
		if (Singleton<GameManager>.Instance.AutoPerfectCheckDataMode == true) {
			TextAutoPerfectCheckDataMode.text = "譜面確認モード\nON";
		}
		else
		{
			TextAutoPerfectCheckDataMode.text = "譜面確認モード\nOFF";
		}
	}

	//　アピール技発動モード
	public void PressButtonAutoAppealWazaMode (int code){

		// トグル反転
		Singleton<GameManager>.Instance.AutoAtackModeAppealWaza = !Singleton<GameManager>.Instance.AutoAtackModeAppealWaza;

        // 表示更新.
        this.UpdateButtonAutoAppealWazaCheckDataMode();
		
		// Turning automatic appeal on also forces check-data mode, attack-mode start, auto perfect
		// and the highest difficulty (2), and refreshes each label. Turning it off leaves those
		// settings as they are.
		if ( Singleton<GameManager>.Instance.AutoAtackModeAppealWaza == true ) {
			Singleton<GameManager>.Instance.AutoPerfectCheckDataMode = true;
			this.UpdateButtonAutoPerfectCheckDataMode();

			IsAttackModeStart = true;
			Singleton<GameManager>.Instance.IsStartAttackMode = IsAttackModeStart ;
			this.UpdateButtonAttackModeText();

            // オートフルコンボ＆難易度最強
            Singleton<GameManager>.Instance.AutoPerfect = true;
            // AutoPerfect was set just above, so this writes the ON label.
            if (Singleton<GameManager>.Instance.AutoPerfect == true)
            {
                ExitType.text = "オートフルコンボ\nON";
            }
            else
            {
                ExitType.text = "オートフルコンボ\nOff";
            }
            CurrentDifficulty = 2;
            this.UpdateButtonDifficultyText();
        }
    }

    private void UpdateButtonAutoAppealWazaCheckDataMode()
    {
        if ( Singleton<GameManager>.Instance.AutoAtackModeAppealWaza == true ) {
			TextAutoAppealWaza.text = "アピール技\n自動発動";
		}
		else
		{
			TextAutoAppealWaza.text = "アピール技\n手動発動";
		}
	}

	public void PressButtonIsDebugAttackModeTapSeFixed(int code){
		Singleton<GameManager>.Instance.IsDebugAttackModeTapSeFixed = !Singleton<GameManager>.Instance.IsDebugAttackModeTapSeFixed;
		
		this.UpdateButtonIsDebugAttackModeTapSeFixed();
	}

	private void UpdateButtonIsDebugAttackModeTapSeFixed()
	{
		if (Singleton<GameManager>.Instance.IsDebugAttackModeTapSeFixed == true) {
			TextIsDebugAttackModeTapSeFixed.text = "アタックモード\nタップSE 固定";
		}
		else
		{
			TextIsDebugAttackModeTapSeFixed.text = "アタックモード\nタップSE 楽曲別";
		}
	}

	// ステージ選択.
	public void pressButtonStageSelect()
	{
		// Wraps to 0 after the eleventh stage name.
		CurentStageSelect++;
		if(CurentStageSelect >= StageNames.Length)
		{
			CurentStageSelect = 0;
		}
		
		this.UpdateButtonStageSelectText ();
	}
	
	private void UpdateButtonStageSelectText()
	{
		this.TextButtonStageSelectName.text = CurentStageSelect.ToString() + ". " + StageNames[CurentStageSelect];
	}

	// ボス戦ステージ.
	public void pressButtonBossStage()
	{
		// Update copies this static flag into LiveDelivery.isGuestBoss or passes it to
		// HomeController.
		IsGuestBoss = !IsGuestBoss;
		
		this.UpdateButtonBossStageText();
	}
	
	private void UpdateButtonBossStageText()
	{
		this.TextButtonBossStage.text = String.Empty;
		this.TextButtonBossStage.text = "ボス戦ステージ\n";
		
		if (IsGuestBoss == true) {
			this.TextButtonBossStage.text += "ON";
		}
		else
		{
			this.TextButtonBossStage.text += "OFF";
		}
	}
	
	// ボス選択.
	public void pressButtonBossSelect()
	{
		// One index serves both DebugBossIDs and DebugBossNames, so the two arrays must keep the
		// same length; it wraps to 0 after the ninth entry.
		DebugCurrentBossID++;
		if (DebugCurrentBossID >= this.DebugBossIDs.Length) {
			DebugCurrentBossID = 0;
		}
		
		this.UpdateButtonBossSelectText ();
	}
	
	private void UpdateButtonBossSelectText()
	{
		this.TextBossSelect.text = String.Empty;
		this.TextBossSelect.text = "ボス選択\n";
		this.TextBossSelect.text += this.DebugBossNames [DebugCurrentBossID];
	}
	
	// 調整時間.
	public void pressTapBgmAdjustTime( int adjustTime) {
		// Reads the current offset from SoundManager, adds the step and clamps the result to ±9990
		// before storing it, so 9985 + 10 becomes 9990.
		int value = Singleton<SoundManager>.Instance.GetAdjustTimeConfig();
		value += adjustTime;

		// 上限下限制限
		value = Math.Max(value, -AdjustTimeLimit);
		value = Math.Min(value, AdjustTimeLimit);

		Singleton<SoundManager>.Instance.SetAdjustTimeConfig(value);
		
		this.UpdateBgmAdjustTime();
	}
	
	private void UpdateBgmAdjustTime()
	{
		this.TextBgmAdjustTime.text = Singleton<SoundManager>.Instance.GetAdjustTimeConfig().ToString();
	}

	public void MusicSelect()
	{
		if (isChangeScene == false) {
			PlaySeChangeScene ();

			this.nextScene = 10;
			this.nextSceneCount = 0.0f;
			this.isChangeScene = true;
			this.GuiterSe = false;
			
			if (this.jivaTest != null) {
				this.jivaTest.SetTrigger("Win");
			}
		}
	}
	public void AreaSelect()
	{
		if (isChangeScene == false) {
			PlaySeChangeScene ();

			this.nextScene = 11;
			this.nextSceneCount = 0.0f;
			this.isChangeScene = true;
			this.GuiterSe = false;
			
			if (this.jivaTest != null) {
				this.jivaTest.SetTrigger("Win");
			}
		}
	}
	public void StageSelect()
	{
		if (isChangeScene == false) {
			PlaySeChangeScene ();

			// Target 12 resolves to SceneNames[11], MusicSelect.
			this.nextScene = 12;
			this.nextSceneCount = 0.0f;
			this.isChangeScene = true;
			this.GuiterSe = false;
			
			if (this.jivaTest != null) {
				this.jivaTest.SetTrigger("Win");
			}
		}
	}

	private void PlaySeChangeScene()
	{
		// Plays at the moment a transition is queued; Update plays the second guitar sound and
		// voice 1.2 seconds later.
		PlaySe (SoundDefine.SeNumber.Ok);
		PlaySe
		 (SoundDefine.SeNumber.Guitar1);
		PlayVoiceStr (SoundDefine.SeNumber.VoiceOutGameJibanyan2);
	}

	/*----------------------------------------------------------------------------*/
	/* @brief	キャラクターの名前をテキストファイルから読み取る				  */
	/*----------------------------------------------------------------------------*/
	private void ReadName(TextAsset text) {
		// Splits the text into fields that end at a comma or a line-break character, and keeps
		// only fields seen while setCount is 2. Tracing "1,x,Name,y\r\n": 1 moves setCount to 1, x
		// to 2, and Name is added and moves it to 3. y ends at '\r', which resets setCount to 0
		// before y is counted, leaving 1. The '\n' then forms an empty field that resets it to 0
		// for the next line.
		string str = text.text;
		
		string tempStr = null;
		int index = 0;	// 行の目印のカウンター
		int setCount = 0;	// 取得済みの文字数カウンター
		int strCount = str.Length;
		while (index < strCount) {
			// The for increment appends the current character before advancing, so the comma or
			// line break that ends a field never becomes part of it.
			for (; index < strCount; tempStr = tempStr + str [index], index += 1) {
				if(str[index] == ','){
					break;
				}
				if( (str[index] == '\n') || (str[index] == '\r') || (str[index].ToString()== "\r\n") ){
					setCount = 0;
					break;
				}
				
			}
			if(tempStr != null){
				if(setCount == 2){
					CharaName.Add(tempStr);
				}
				setCount++;
			}else{
				index++;
				continue;
			}
			tempStr = null;
			index++;
		}
	}
}
