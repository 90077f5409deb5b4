/*
 * Runs the live rhythm scene as a per-state update loop plus coroutines. DoRestartScene picks the
 * normal or the tutorial update delegate and starts resource loading, and each DoUpdate call runs
 * that delegate. The opening-presentation coroutine ends by setting IsAudiencePlayStartEnd, which
 * lets the WaitStart states move on toward Play; the play-end coroutine moves LiveState to
 * PlayEnd_2, and the medal sequence hands control back through IsResultEnd. Tutorial steps are
 * command objects: Start launches a rhythm chart, a battle chart or a demo, and IsFinished turns
 * true once that chart's callback fires. Demo input is a time-sorted list of TutorialAutoInputData
 * replayed against the BGM clock.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

///////////////////////////////////////////////////////////////////
//
// ライブのシーン
//
///////////////////////////////////////////////////////////////////

sealed class Live : MusicGameBase, ILiveTutorial
{
	/////////////////////////////////////////////////////////////////
	//
	// シーン共通
	//
	/////////////////////////////////////////////////////////////////

	protected override void  DoRestartScene()
	{
		Debug.Log( "Live.DoRestartScene!" );

		// Cleared on every restart so the WaitStart1 state waits again for the opening coroutine
		// instead of reusing the previous run's flag.
		IsAudiencePlayStartEnd = false;
		// DoUpdate calls whichever delegate is stored here, so this choice decides for the whole
		// scene whether the full live loop or the tutorial loop runs.
		OnUpdate = this.DoUpdateLive;
		if (IsTutorial()) {
			OnUpdate = this.DoUpdateTutorial;
		}

		// Runs as a coroutine because the guest-boss path has to wait for the audience characters
		// before it can build the boss name.
		StartCoroutine(CoLoadEtcResources());
	}

	/// <summary>
	/// その他のリソース読み込み
	/// </summary>
	private IEnumerator CoLoadEtcResources()
	{
		// 煙エフェクトの生成を開始 (少し時間かかるので早く始めてしまう)
		CreateSmokeEffects();

		// The boss name needs the audience characters, so this waits frame by frame until
		// IsCreateAudienceCharacters turns true; the other branches never wait.
		if (IsGuestBoss)
		{
			while (IsCreateAudienceCharacters == false) yield return null;
			CreateBossName();	// ボス名前生成
			// Reset to None so the first SetBossReaction call is never dropped as a repeat of an
			// earlier motion.
			CurrentBossMotionType = BossMotionType.None;
		}
		else if (IsLiveAttackMode())
		{
			// 妖怪メダルResource読み込み
			LoadAudienceYoukaiMedals();
		}


		// Only the tutorial run loads a tutorial script: attack mode loads the battle one, any
		// other mode the rhythm one. The skip button is set up for both.
		if (IsTutorial())
		{
			if (IsLiveAttackMode())
			{
				// 妖怪バトルチュートリアルのロード開始
				ScriptManager.Instance.CheckScriptStart(this, "TutorialLiveBattle");
				// Only the battle tutorial passes this scene's arrow Y offset to the script
				// manager.
				ScriptManager.Instance.SetTutorialArrowAdjustPosY( TutorialArrowAdjustPosY );
			}
			else
			{
				// リズムチュートリアルのロード開始
				ScriptManager.Instance.CheckScriptStart(this, "TutorialLiveRhythm");
			}
			// The skip button starts hidden and is shown by ActiveTutorialSkipButtonAtReadyScene
			// only after the scene is ready and the fade has finished.
			TutorialSkipButton = Instantiate(TutorialSkipPrefab);
			if (TutorialSkipButton != null)
			{
				TutorialSkipButton.SetActive(false);
				// Passing false keeps the prefab's local layout, so it is not shifted to hold its
				// world position under the canvas.
				TutorialSkipButton.transform.SetParent(MainDrawCanvas.transform, false);
				if (IsiPhoneX )
				{
					// On IsiPhoneX devices the button is moved 100 units left.
					AddPositionGo( TutorialSkipButton, new Vector3( -100, 0.0f, 0.0f ) );
				}

				//---

				Button button = TutorialSkipButton.GetComponent<Button>();
				if(button != null)
				{
					// A skip sets IsTutorialSkipped, which the running chart reads through
					// UpdateMusicScoreList, and then StopLiveTutorial raises IsExitGame.
					button.onClick.AddListener(() => 
					{
						IsTutorialSkipped = true;
						StopLiveTutorial();
					});
				}

				// This coroutine only activates the button. Pressing it before it is shown cannot
				// happen, because the button is inactive until then.
				StartCoroutine(ActiveTutorialSkipButtonAtReadyScene());
			}

			//---
			
			SetActiveTapCatch(false);
		}

		// On the non-boss path the coroutine runs to the end in the frame it was started.
		yield break;
	}

	/// <summary>
	/// Polls each frame and shows the skip button only when IsReadyScene is true and the fade has
	/// finished; if either never happens, the button stays hidden.
	/// </summary>
	private IEnumerator ActiveTutorialSkipButtonAtReadyScene()
	{
		while(IsReadyScene == false || Singleton<GameSceneManager>.Instance.IsFadeFinished() == false)
		{
			yield return null;
		}
		//---

		TutorialSkipButton.SetActive(true);
	}

	//=========================================================================
	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void DoOnEnd(string nextScene)
	{
		Debug.Log( "Live.DoOnEnd!" );

		//表示中のタップリング、フリックリングを破棄
		foreach (MusicScore item in CurrentButtonList)
		{
			// Every ring still in CurrentButtonList is hidden or destroyed before leaving, so no
			// tap or flick ring is left on screen for the next scene.
			SetActiveFalseOrDestroyRing( item );
		}
        // Closes the script manager that CoLoadEtcResources may have started for the tutorial.
        ScriptManager.Instance.Close();
	}

	//=========================================================================
	/// <summary>
	/// 更新処理
	/// </summary>
	protected override void DoUpdate()
	{
		// 各シーンに移行
		if (OnUpdate != null)
		{
			// OnUpdate is null until DoRestartScene sets it, and updates are skipped until then.
			OnUpdate();
		}
	}

	/// <summary>
	/// Per-frame loop for a normal or attack-mode live. It moves LiveState through the pre-play
	/// waits, play, play end, medal and result states, then refreshes score, combo and gauges.
	/// </summary>
	private void DoUpdateLive()
	{
		// Once the game is exiting, nothing here runs, gauge refreshes included.
		if (IsExitGame)
		{
			return;
		}

		// The start-wait timer only advances after the opening coroutine has set
		// IsAudiencePlayStartEnd.
		if (IsAudiencePlayStartEnd)
		{
			//演出の終了後に開始してのスタートウェイト時間更新
			UpdateStartWaitTime();	// スタートウェイト時間の更新
		}

		// ゲームのパラメータ
		switch (LiveState)
		{
			// Starts the opening coroutine for the current mode and leaves this state in the same
			// frame, so the coroutine is started once per run.
			case SceneState.WaitYoukaiAudience:
				if (IsLiveNormal())
				{
					StartCoroutine(UpdateAudiencePlayStartWaitNormal());
				}
				else
				{
					StartCoroutine(UpdateAudiencePlayStartAttackMode());
				}
				// WaitStart1 then waits for the coroutine's IsAudiencePlayStartEnd before
				// UpdateStartWait1 runs.
				LiveState = SceneState.WaitStart1;
				break;

			// Play前ウェイト１
			case SceneState.WaitStart1:
				// Until the opening presentation ends, only the camera is updated here.
				if (IsAudiencePlayStartEnd)
				{
					UpdateStartWait1();	// プレイ前ウェイト１
				}
				// 更新要求
				UpdatePlay_MoveCameraTarget( MusicGameBase.CameraKind.Main, ref MainCameraTransform );
				break;

			// Play前ウェイト２
			case SceneState.WaitStart2:
				// WaitStart2 and PlayStart have no gate, so they run their step in the first frame
				// the state is reached.
				UpdateStartWait2(); // プレイ前ウェイト２
				// 更新要求
				UpdatePlay_MoveCameraTarget( MusicGameBase.CameraKind.Main, ref MainCameraTransform );
				break;

			// プレイ開始
			case SceneState.PlayStart:
				SetPlayStart();
				// 更新要求
				UpdatePlay_MoveCameraTarget( MusicGameBase.CameraKind.Main, ref MainCameraTransform );
				break;

			// プレイ中
			case SceneState.Play:
				// While the BGM is not enabled, the Play state does nothing, not even the camera
				// update.
				if (IsBgmEnable())
				{
					// Rings are removed over time here in both live types before the camera or
					// appeal step.
					RemoveCurrentButtonListOverTime(); // 時間とともに消える演出がある場合
					if (IsLiveNormal())
					{
						// 通常ライブなら
						if (CameraMode == MusicGameBase.eCameraMode.MoveTarget)
						{
							UpdatePlay_MoveCameraTarget(MusicGameBase.CameraKind.Main, ref MainCameraTransform);
						}
						else
						{
							// In AppealResult mode neither branch matches, so the camera is left
							// to MngAppealResult until it sets the mode back to Normal.
							if (CurrentMusicMode == MusicGameBase.MusicMode.Normal)
							{
								UpdatePlay_MoveCamera();
							}
							else if (CurrentMusicMode == MusicGameBase.MusicMode.AppealWaza)
							{
								// UpdateAppealWaza reports true when the appeal move finishes, and
								// the result sequence then starts in the same frame.
								if (AppealController.UpdateAppealWaza(SelectWhellNumber))
								{
									StartAppealWazaResult();
								}
							}
						}
					}
					else
					{
						// 討伐モードなら
						if (CurrentMusicMode == MusicGameBase.MusicMode.Normal)
						{
							// Attack mode checks no camera mode: Normal music mode always follows
							// the target.
							UpdatePlay_MoveCameraTarget(MusicGameBase.CameraKind.Main, ref MainCameraTransform);
						}
						else if (CurrentMusicMode == MusicGameBase.MusicMode.AppealWaza)
						{
							// When the appeal move finishes in attack mode, the attack-mode result
							// sequence runs instead of the normal one.
							if (AppealController.UpdateAppealWaza(SelectWhellNumber))
							{
								StartAppealWazaResultAttackMode();
							}
						}
					}
				}
				break;

            // プレイ終了
            case SceneState.PlayEnd:
                // IsPlayEnd makes the play-end coroutine start once, although this state stays
                // current for several frames until the coroutine sets PlayEnd_2.
                if (!IsPlayEnd)
                {
                    StartCoroutine(UpdateAudiencePlayEnd());
					IsPlayEnd = true;
                }
                // 更新要求
                UpdatePlay_MoveCameraTarget( MusicGameBase.CameraKind.Main, ref MainCameraTransform );
                break;

			// プレイ終了後
			case SceneState.PlayEnd_2:
				// 更新要求
				UpdatePlay_MoveCameraTarget( MusicGameBase.CameraKind.Main, ref MainCameraTransform );
				// The camera is updated before UpdatePlayEnd in each of the closing states.
				UpdatePlayEnd();
				break;

			// プレイ終了妖怪メダル獲得
			case SceneState.PlayEndGetMedal:
				// 更新要求
				UpdatePlay_MoveCameraTarget(MusicGameBase.CameraKind.Main, ref MainCameraTransform);
				// This state moves to Result inside UpdatePlayEndGetMedal once IsResultEnd reports
				// that the earlier step finished.
				UpdatePlayEndGetMedal();
				break;

			// リザルト
			case SceneState.Result:
				// 更新要求
				UpdatePlay_MoveCameraTarget( MusicGameBase.CameraKind.Main, ref MainCameraTransform );
				UpdateResult();
				break;

			// クリア・失敗　結果表示、リプレイ　or　戻る　を選択できる画面
			case SceneState.SceneChange:
				// The selection screen state does no per-frame work here, but the gauge refreshes
				// below still run.
				break;

			default:
				// An unknown state is only logged; the loop keeps running the refreshes below.
				Debug.LogWarning( "sceneState=" + LiveState );
				break;
		}

		//---

		UpdateDspScoreSmall();						// スコア小を更新
		// These refreshes run every frame after the state step, in every state, as long as the
		// game is not exiting.
		UpdateDspCombo();							// コンボを更新
		UpdateClearGauge();							// クリアゲージを更新
		UpdateHitPointGauge();						// 討伐ゲージを更新
		UpdateAudienceGauge();						// 観客のヒットポイント更新
		UpdateDebugDispBgmTime();					// デバッグ用のBGM時間
	}

	/// <summary>
	/// Tutorial per-frame loop. It ends the scene when the script finishes, drives the demo
	/// animation or the playable chart, and handles only the pre-play states and attack-mode Play.
	/// </summary>
	private void DoUpdateTutorial()
	{
		// チュートリアルが終了したらライブを終了させる
		if (ScriptManager.Instance.IsFinished() && IsTutorialFinished == false)
		{
			// The flag makes the scene change run once, although ScriptManager stays finished on
			// later frames.
			IsTutorialFinished = true;
			StageSelectDelivery delivery = null;
			// Only attack mode sends delivery data: it returns to the music select with icon index
			// 0. Other modes pass null.
			if (IsLiveAttackMode())
			{
				delivery = new StageSelectDelivery();
				delivery.DeliveryType = StageSelectDelivery.Type.MusicSelect;
				delivery.SelectedStageIconIndex = 0;
			}
			// The scene returned to is the previous scene name given by GameSceneManager.
			GameSceneManager.Instance.ChangeScene(GameSceneManager.Instance.GetPrevSceneName(false), delivery, false, true, true, false, false);
			// Setting IsExitGame also makes a later skip press return at once from
			// StopLiveTutorial.
			IsExitGame = true;
			StopBgm();
			SetActivevFadePanelEnd(true);
			return;
		}

		// 表示アニメの更新のみ
		if (IsTutorialAnimation)
        {
			// The demo ignores skips and passes false. When the chart reports done, the time
			// counter starts and the BGM is restarted once TutorialBgmAfterTime is reached, so the
			// demo loops until EndRhythmAnimation.
			if (UpdateMusicScoreList(false))
            {
				TutorialAnimationTime += Time.deltaTime;
				// With an after time of 0.0 the first frame passes the check, so the song restarts
				// at once; mode 2 waits 1.0 s first.
				if (TutorialAnimationTime >= TutorialBgmAfterTime)
                {
					// Score counters and BGM time are reset with the restart, so
					// CoTutorialAutoInput sees the BGM time drop and replays its inputs from the
					// start.
					ClearMusicScoreCounter();
					StartBgm(MusicDatabase.GetBgmCueNameFromID(TutorialAnimeBgmNumber));
					TutorialAnimationTime = 0.0f;
					Singleton<SoundManager>.Instance.SetBgmTime(0);
				}
			}
			RemoveCurrentButtonListOverTime();
			UpdateDebugDispBgmTime();
		}
		// リズムとバトルのみの更新
		else if (IsTutorialPlaying)
        {
            // The playable chart ends when UpdateMusicScoreList reports done; a skip passes true,
            // which ends the chart too.
            if (UpdateMusicScoreList(IsTutorialSkipped))
			{
				// The callback sets the running command's CommandState, which its IsFinished
				// reports.
				TutorialCallback();
				// Leftover rings are removed at once after the callback, without waiting for their
				// timeout.
				RemoveCurrentButtonListForce();
				IsTutorialPlaying = false;
				SetActiveTapCatch(false);
			}

			RemoveCurrentButtonListOverTime();
			UpdateDebugDispBgmTime();
		}

		// ゲームのパラメータ
		switch (LiveState)
		{
			// Only these states are handled in tutorial mode. Any other state falls through with
			// no default, so nothing is logged.
			case SceneState.WaitYoukaiAudience:
				if (IsLiveNormal())
				{
					StartCoroutine(UpdateAudiencePlayStartWaitNormal());
				}
				else
				{
					StartCoroutine(UpdateAudiencePlayStartAttackMode());
				}
				LiveState = SceneState.WaitStart1;
				break;

			// Play前ウェイト１
			case SceneState.WaitStart1:
				if (IsAudiencePlayStartEnd)
				{
					UpdateStartWait1();	// プレイ前ウェイト１
				}
				// 更新要求
				UpdatePlay_MoveCameraTarget( MusicGameBase.CameraKind.Main, ref MainCameraTransform );
				break;

			// プレイ中
			case SceneState.Play:
				if (IsBgmEnable())
				{
					// Only attack mode has Play-state work in the tutorial; a normal-mode tutorial
					// needs no camera or appeal update here.
					if (IsLiveNormal() == false)
					{
						// 討伐モードなら
						if (CurrentMusicMode == MusicGameBase.MusicMode.Normal)
						{
							UpdatePlay_MoveCameraTarget(MusicGameBase.CameraKind.Main, ref MainCameraTransform);
						}
						else if (CurrentMusicMode == MusicGameBase.MusicMode.AppealWaza)
						{
							if (AppealController.UpdateAppealWaza(SelectWhellNumber))
							{
								StartAppealWazaResultAttackMode();
							}
						}
					}
				}
				break;
		}

		// チュートリアル用のゲージ
		UpdateDspTutorialGauge();
	}

	/// <summary>
	/// Sets AppealResult so the Play state stops its camera and appeal updates while
	/// MngAppealResult runs.
	/// </summary>
	protected override void StartAppealWazaResult()
	{
		CurrentMusicMode = MusicGameBase.MusicMode.AppealResult;
		PlaySe(SoundDefine.SeNumber.Cheer);
		// MngAppealResult sets the mode back to Normal when it finishes.
		StartCoroutine(MngAppealResult());
	}

	/// <summary>
	/// Attack-mode counterpart of StartAppealWazaResult. It sets up the post-appeal camera, may
	/// show a white fade, and starts MngAppealResultAttackMode.
	/// </summary>
	private void StartAppealWazaResultAttackMode()
	{
		// SetCameraAfterAppealWaza, called next, sets CurrentMusicMode to Normal, so after this
		// method the mode is Normal.
		CurrentMusicMode = MusicGameBase.MusicMode.AppealResult;
		Singleton<SoundManager>.Instance.PlaySe( SoundDefine.SeNameAppealWazaCheer );// @バトル必殺技演出の歓声SE
		// 討伐モードでの必殺技のアラートに関する情報を設定してモード変更
		// 敵にダメージを与える演出
		SetCameraAfterAppealWaza();
		// The camera is updated in the same frame, right after its data is set.
		UpdatePlay_MoveCameraTarget(MusicGameBase.CameraKind.Main, ref MainCameraTransform);
		//---
		LandingEffectData landingEffectData = LiveDefineAppealWaza.GetLandingEffectData( CurrentAppealWazaInfo.CharaNum );
		// The fade panel is shown only when the landing data asks for a white fade-in.
		// MngAppealResultAttackMode hides it after the landing effect.
		if( landingEffectData.IsWhiteFadeIn )
		{
			FadePanelAfterAppealWaza.SetActive( true );
		}
		StartCoroutine(MngAppealResultAttackMode());
	}

	/// <summary>
	/// Starts a playable rhythm chart for a tutorial command. bgmIndex selects the song from
	/// TutorialLiveRhythmBgmTable, and callback is stored for DoUpdateTutorial to call when the
	/// chart ends.
	/// </summary>
	private void StartRhythmTutorial(int bgmIndex, System.Action callback)
	{
		IsTutorialPlaying = true;
		IsTutorialSkipped = false;
		// bgmIndex must be 0 to 7; the table holds eight music IDs. Commands pass 0, 2, 4 or 6
		// plus their mode.
		int musicID = TutorialLiveRhythmBgmTable[bgmIndex];
		// Rhythm charts are loaded from the song's folder with false; the battle variant adds the
		// attack subfolder and passes true.
		InitMusicScore(LiveDefine.MusicDataPath + MusicDatabase.GetMusicDataFolderNameFromID(musicID), false);
		Singleton<SoundManager>.Instance.LoadExternalSoundDataToInGameForTutorial(musicID);
		//---
		StartBgm(MusicDatabase.GetBgmCueNameFromID(musicID));
		Singleton<SoundManager>.Instance.SetBgmTime(0);
		// Counters are cleared after the BGM is set to time 0 so scoring starts from the first
		// note.
		ClearMusicScoreCounter();
		//---
		StartWaitTime = 0.0f;
		TutorialCallback = callback;
		//---
		SetActiveTapCatch(true);
		// SetPlayStart runs last, after score, sound, callback and tap catch are ready.
		SetPlayStart();
	}

	/// <summary>
	/// Same as StartRhythmTutorial, but it loads the attack-mode chart and sets the artist panel
	/// position. Battle commands pass fixed indexes 0, 2, 4 or 6 into the rhythm song table.
	/// </summary>
	private void StartBattleTutorial(int bgmIndex, System.Action callback)
	{
		IsTutorialPlaying = true;
		IsTutorialSkipped = false;
		int musicID = TutorialLiveRhythmBgmTable[bgmIndex];
		InitMusicScore(LiveDefine.MusicDataPath + MusicDatabase.GetMusicDataFolderNameFromID(musicID) + LiveDefine.MusicDataFolderAttack, true);
		Singleton<SoundManager>.Instance.LoadExternalSoundDataToInGameForTutorial(musicID);
		//---
		StartBgm(MusicDatabase.GetBgmCueNameFromID(musicID));
		Singleton<SoundManager>.Instance.SetBgmTime(0);
		ClearMusicScoreCounter();
		//---
		StartWaitTime = 0.0f;
		TutorialCallback = callback;
		//---
		SetActiveTapCatch(true);
		// The panel position is set after the tap catch and before SetPlayStart.
		SetTutorialLiveBattleArtistYoukaiPanelPosForce();
		SetPlayStart();
	}

    /// <summary>
    /// Starts a demo where hand animations and automatic inputs play a chart without the player.
    /// mode indexes both the demo song table and the after-time table, so it must be 0 to 3.
    /// </summary>
    private void StartRhythmAnimation(int mode, System.Action callback)
	{
		// These flags route DoUpdateTutorial into its animation branch and keep
		// CoTutorialAutoInput running until EndRhythmAnimation.
		IsTutorialAnimation = true;
		IsTutorialSkipped = false;
		IsTutorialAnimationPlaying = true;
		IsTutorialAutoInputTerminate = false;
		TutorialAnimeBgmNumber = TutorialLiveRhythmAnimeBgmTable[mode];

		InitMusicScore(LiveDefine.MusicDataPath + MusicDatabase.GetMusicDataFolderNameFromID(TutorialAnimeBgmNumber), false);
		//---

		CreateSoundSource(TutorialAnimeBgmNumber, null, true);
		StartBgm(MusicDatabase.GetBgmCueNameFromID(TutorialAnimeBgmNumber));
		Singleton<SoundManager>.Instance.SetBgmTime(0);
		ClearMusicScoreCounter();

		List<MusicScore> musicScoreList = GetMusicScoreList();
		MusicScore lastScore = musicScoreList[musicScoreList.Count - 1];

		// Wait after the chart ends before the demo song restarts, read by DoUpdateTutorial.
		TutorialBgmAfterTime = TutorialLiveRhythmAnimeAfterTimeTable[mode];
		TutorialAnimationTime = 0.0f;

		List<TutorialAutoInputData> autoInputList = new List<TutorialAutoInputData>();
		// Each note becomes one or more inputs with their own times; a note whose tag matches more
		// than one kind gets the inputs of every kind that matches.
		for (int i = 0; i < musicScoreList.Count; i++)
		{
			MusicScore score = musicScoreList[i];
			// Tap: the hand shows 0.75 s early and the tap fires on the note time. A note at 3000
			// ms gives inputs at 2.25 s and 3.0 s.
			if (IsTagTap(score.nTag))
			{
				// Prefab slot 0 is the tap hand, 1 the flick hand and 2 the long-tap hand.
				LiveTutorialHand hand = Instantiate(TutorialHandPrefabs[0]);
				hand.gameObject.transform.SetParent(TutorialHandRoot.transform, false);
				autoInputList.Add(new TutorialAutoInputHandAnimation(this, musicScoreList[i], -0.75f, hand));	// 手の表示はタップの先行で実施
				autoInputList.Add(new TutorialAutoInputTap(this, musicScoreList[i]));
			}
			if (IsTagFlick(score.nTag))
			{
				LiveTutorialHand hand = Instantiate(TutorialHandPrefabs[1]);
				hand.gameObject.transform.SetParent(TutorialHandRoot.transform, false);
				autoInputList.Add(new TutorialAutoInputHandAnimation(this, musicScoreList[i], -1.0f, hand));	// 手の表示はフリックの先行で実施
				// A flick is a press 0.1 s early, a drag 0.05 s early and a release on time. A
				// note at 3000 ms presses at 2.90 s, drags at 2.95 s and releases at 3.00 s.
				autoInputList.Add(new TutorialAutoInputFlickPointerDown(this, musicScoreList[i], -0.1f));
				autoInputList.Add(new TutorialAutoInputFlickDrag(this, musicScoreList[i], -0.05f));
				autoInputList.Add(new TutorialAutoInputFlickPointerUp(this, musicScoreList[i]));
			}
			if (IsTagLong(score.nTag))
			{
				LiveTutorialHand hand = Instantiate(TutorialHandPrefabs[2]);
				hand.gameObject.transform.SetParent(TutorialHandRoot.transform, false);
				// EventTime is shifted by the BGM latency before the long-tap inputs are built, so
				// the hand, press and release all use the shifted time. The change is made on the
				// score object itself.
				musicScoreList[i].EventTime += (int)(Singleton<SoundManager>.Instance.GetBgmTimeLatency());
				// The long-tap hand gets 1.6 as its wait time argument to Play.
				autoInputList.Add(new TutorialAutoInputHandAnimation(this, musicScoreList[i], -0.75f, hand, 1.6f));	// 手の表示はロングタップの先行で実施
				autoInputList.Add(new TutorialAutoInputLongTapPointerDown(this, musicScoreList[i]));
				// Release is 1.0 s after the note, so the press is held for one second.
				autoInputList.Add(new TutorialAutoInputLongTapPointerUp(this, musicScoreList[i], 1.0f));
			}
		}
		// Inputs are sorted by time because CoTutorialAutoInput only ever looks at the next one in
		// the list.
		autoInputList.Sort((item1, item2) => { return (item1.InputTime < item2.InputTime ? -1 : 1); });// タイミング順にソート

		//---

		TutorialAnimationCallback = callback;
		// The raycaster is disabled so player touches do not reach the live canvas during the
		// demo; EndRhythmAnimation enables it again.
		LiveCanvasRaycaster.enabled = false;
		// The coroutine handle is stored in TutorialAutoInput.
		TutorialAutoInput = StartCoroutine(CoTutorialAutoInput(autoInputList));
	}

	/// <summary>
	/// Replays the sorted inputs against the BGM clock until IsTutorialAutoInputTerminate is set,
	/// then destroys every input, which removes the hand objects.
	/// </summary>
	private IEnumerator CoTutorialAutoInput(List<TutorialAutoInputData> autoInputList)
	{
		int current = 0;
		float lastTime = 0.0f;
		// EndRhythmAnimation sets the flag; each check happens after a yield or after an executed
		// input.
		while (IsTutorialAutoInputTerminate == false)
		{
			float bgmTime = GetBgmTimeThis();
			// The BGM time going down means the song was restarted, so the index rewinds and the
			// inputs replay with it.
			if (bgmTime < lastTime)
			{
				current = 0;	// 曲戻し対応
				lastTime = 0.0f;
				yield return null;
				continue;
			}
			lastTime = bgmTime;

			if (current < autoInputList.Count)
			{
				TutorialAutoInputData data = autoInputList[current];
				// The BGM time is in milliseconds and InputTime in seconds, hence the divide by
				// 1000. An input at 2.25 s fires once the BGM passes 2250 ms.
				if (data.InputTime < lastTime / 1000.0f)
				{
					// After an input runs, the loop continues without yielding, so inputs due in
					// the same frame all fire in that frame.
					data.Execute();
					if ((data is TutorialAutoInputTap) && (TutorialGauge != null))
					{
						// Each executed tap adds one point when a gauge exists, clamped to 0–100;
						// other inputs add nothing.
						TutorialGaugePoint = Mathf.Clamp(TutorialGaugePoint + 1.0f, 0.0f, 100.0f);
					}
					current++;
					continue;
				}
			}

			if (TutorialGauge != null)
			{
				// The gauge bar moves toward the current points over ClearGaugeMovePosXBarTime,
				// once per frame with no input due.
				TutorialGauge.MovePosXBar(TutorialGaugePoint, ClearGaugeMovePosXBarTime);
			}
			yield return null;
		}
		// Destroy only matters for hand animations, which remove their hand object; the other
		// input kinds keep the empty base Destroy.
		for (int i = 0; i < autoInputList.Count; i++)
		{
			autoInputList[i].Destroy();
		}
	}

	/// <summary>
	/// Ends the demo. It calls the start command's callback so its IsFinished turns true, stops the
	/// auto-input coroutine, removes the gauge and rings, and gives input back to the canvas.
	/// </summary>
	private void EndRhythmAnimation()
	{
		// TutorialAnimationCallback must have been set by StartRhythmAnimation before this runs.
		TutorialAnimationCallback();
		// The coroutine sees this flag on its next check and then destroys its inputs.
		IsTutorialAutoInputTerminate = true;
		if (TutorialGauge != null)
		{
			Destroy(TutorialGauge.gameObject);
			TutorialGauge = null;
		}
		// Rings are removed at once, and the animation flags are cleared so DoUpdateTutorial stops
		// looping the demo song.
		RemoveCurrentButtonListForce();
		IsTutorialAnimation = false;
		IsTutorialAnimationPlaying = false;
		Singleton<SoundManager>.Instance.StopTapSe();
		// Re-enables the canvas input disabled in StartRhythmAnimation.
		LiveCanvasRaycaster.enabled = true;
	}

	/// <summary>
	/// Creates the tutorial gauge that CoTutorialAutoInput fills with tap points. It sits at the
	/// local origin of TutorialGaugeRoot and stays until EndRhythmAnimation destroys it.
	/// </summary>
	private void StartClearGauge()
	{
		TutorialGauge = Instantiate(ClearGaugeController);
		TutorialGauge.gameObject.transform.SetParent(TutorialGaugeRoot, false);
		TutorialGauge.gameObject.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// The tap-catch object is toggled only in attack mode; in other modes the call does nothing.
	/// </summary>
	private void SetActiveTapCatch(bool isActive)
	{
		if (IsLiveAttackMode())
		{
			TapCatch.SetActive(isActive);
		}
	}

	/// <summary>
	/// Each GetXxxCommand returns a new command bound to this scene. Its Start launches the step,
	/// and its IsFinished reads the CommandState set by the step's callback.
	/// </summary>
	public ILiveTutorialCommand GetRhythmTapCommand(int mode)
	{
		return new LiveTutorialRhythmTapCommand(this, mode);
	}

	public ILiveTutorialCommand GetRhythmFlickCommand(int mode)
	{
		return new LiveTutorialRhythmFlickCommand(this, mode);
	}

	public ILiveTutorialCommand GetRhythmLongTapCommand(int mode)
	{
		return new LiveTutorialRhythmLongTapCommand(this, mode);
	}

	public ILiveTutorialCommand GetRhythmSameTimeTapCommand(int mode)
	{
		return new LiveTutorialRhythmSameTimeTapCommand(this, mode);
	}

	public ILiveTutorialCommand GetRhythmAnimationStartCommand(int mode)
	{
		return new LiveTutorialRhythmAnimationStartCommand(this, mode);
	}

	public ILiveTutorialCommand GetRhythmAnimationEndCommand()
	{
		return new LiveTutorialRhythmAnimationEndCommand(this);
	}

	public ILiveTutorialCommand GetRhythmGaugeCommand()
	{
		return new LiveTutorialRhythmGaugeCommand(this);
	}

	public ILiveTutorialCommand GetBattleTapCommand(int mode)
	{
		return new LiveTutorialBattleTapCommand(this, mode);
	}

	public ILiveTutorialCommand GetBattleFlickCommand(int mode)
	{
		return new LiveTutorialBattleFlickCommand(this, mode);
	}

	public ILiveTutorialCommand GetBattleReplaceCommand(int mode)
	{
		return new LiveTutorialBattleReplaceCommand(this, mode);
	}

	public ILiveTutorialCommand GetBattleApealCommand(int mode)
	{
		return new LiveTutorialBattleApealCommand(this, mode);
	}

	public ILiveTutorialCommand GetBattleAnimationCommand(int mode)
	{
		return new LiveTutorialBattleAnimationCommand(this, mode);
	}

	/// <summary>
	/// Stops the tutorial on a skip press. IsExitGame makes a second press return at once, and it
	/// also halts the normal live loop.
	/// </summary>
	private void StopLiveTutorial()
	{
		if (IsExitGame)
		{
			return;
		}
		IsExitGame = true;
		StopSe();
		Singleton<SoundManager>.Instance.StopTapSe();
		// Clears the script controller after the sound effects are stopped.
		ScriptManager.Instance.ClearScriptController();
	}

	interface ITutorialAutoInputData
	{
		void Execute();
	}

	/// <summary>
	/// One timed automatic input. InputTime is in seconds from the song start; Index is whatever
	/// the subclass's action expects, and hand animations pass 0.
	/// </summary>
	abstract class TutorialAutoInputData : ITutorialAutoInputData
	{
		public TutorialAutoInputData(Live liveClass, int index, float inputTime)
		{
			LiveClass = liveClass;
			Index = index;
			InputTime = inputTime;
		}
		/// <summary>
		/// Compared with BGM milliseconds divided by 1000 in CoTutorialAutoInput, and used as the
		/// sort key.
		/// </summary>
		public float InputTime { get; private set; }
		protected int Index { get; private set; }
		protected Live LiveClass { get; private set; }

		// 廃棄、abstractにするとオーバーライドしなくてはならず、何も書かなくてよい場合があるので
		public virtual void Destroy()
		{
		}

		// 実行、abstractにして、オーバーライドしてもらう
		abstract public void Execute();
	}

	/// <summary>
	/// Passes the raw note tag as the index to TutorialTapAction, with no offset taken off, unlike
	/// the flick and long-tap inputs.
	/// </summary>
	class TutorialAutoInputTap : TutorialAutoInputData
	{
		public TutorialAutoInputTap(Live liveClass, MusicScore score, float timeOffset = 0.0f)
		: base(liveClass, score.nTag, (float)score.EventTime / 1000.0f + timeOffset)
		{
		}

		public override void Execute()
		{
			LiveClass.TutorialTapAction(Index);
		}
	}

	class TutorialAutoInputFlickPointerDown : TutorialAutoInputData
	{
		/// <summary>
		/// The index passed on is the note tag minus TagFlick for flicks and minus TagLong for long taps; this
		/// assumes the tag ranges of IsTagFlick and IsTagLong start at those offsets.
		/// </summary>
		public TutorialAutoInputFlickPointerDown(Live liveClass, MusicScore score, float timeOffset = 0.0f)
		: base(liveClass, score.nTag - (int)MusicDataTag.TagFlick, (float)score.EventTime / 1000.0f + timeOffset)
		{
		}

		public override void Execute()
		{
			LiveClass.TutorialFlickActionPointerDown(Index);
		}
	}

	class TutorialAutoInputFlickDrag : TutorialAutoInputData
	{
		public TutorialAutoInputFlickDrag(Live liveClass, MusicScore score, float timeOffset = 0.0f)
			: base(liveClass, score.nTag - (int)MusicDataTag.TagFlick, (float)score.EventTime / 1000.0f + timeOffset)
		{
		}

		public override void Execute()
		{
			LiveClass.TutorialFlickActionDrag(Index);
		}
	}

	class TutorialAutoInputFlickPointerUp : TutorialAutoInputData
	{
		public TutorialAutoInputFlickPointerUp(Live liveClass, MusicScore score, float timeOffset = 0.0f)
			: base(liveClass, score.nTag - (int)MusicDataTag.TagFlick, (float)score.EventTime / 1000.0f + timeOffset)
		{
		}

		public override void Execute()
		{
			LiveClass.TutorialFlickActionPointerUp(Index);
		}
	}

	class TutorialAutoInputLongTapPointerDown : TutorialAutoInputData
	{
		public TutorialAutoInputLongTapPointerDown(Live liveClass, MusicScore score, float timeOffset = 0.0f)
		: base(liveClass, score.nTag - (int)MusicDataTag.TagLong, (float)score.EventTime / 1000.0f + timeOffset)
		{
		}

		public override void Execute()
		{
			LiveClass.TutorialLongTapActionPointerDown(Index);
		}
	}

	class TutorialAutoInputLongTapPointerUp : TutorialAutoInputData
	{
		public TutorialAutoInputLongTapPointerUp(Live liveClass, MusicScore score, float timeOffset = 0.0f)
		: base(liveClass, score.nTag - (int)MusicDataTag.TagLong, (float)score.EventTime / 1000.0f + timeOffset)
		{
		}

		public override void Execute()
		{
			LiveClass.TutorialLongTapActionPointerUp(Index);
		}
	}

	/// <summary>
	/// Shows the tutorial hand at the note's position ahead of the input. It owns the hand object
	/// and destroys it in Destroy.
	/// </summary>
	class TutorialAutoInputHandAnimation : TutorialAutoInputData
	{
		LiveTutorialHand Hand;
		float WaitTime;
		/// <summary>
		/// The hand is positioned here, at build time, so it already sits on the note when Play
		/// runs later.
		/// </summary>
		public TutorialAutoInputHandAnimation(Live liveClass, MusicScore score, float timeOffset, LiveTutorialHand hand, float waitTime = 0.0f)
		: base(liveClass, 0, (float)score.EventTime / 1000.0f + timeOffset)
		{
			Hand = hand;
			WaitTime = waitTime;
			// 座標設定
			hand.SetPosition(score.Xpos, score.Ypos);
		}

		public override void Execute()
		{
			Hand.Play(WaitTime);
		}

		/// <summary>
		/// The null check and reset make a second Destroy call do nothing.
		/// </summary>
		public override void Destroy()
		{
			if(Hand != null)
			{
				GameObject.Destroy(Hand.gameObject);
				Hand = null;
			}
		}
	}

	/// <summary>
	/// Base for tutorial commands. CommandState starts false and only a step's completion callback
	/// sets it true, so IsFinished stays false until then.
	/// </summary>
	abstract class LiveTutorialCommand : ILiveTutorialCommand
	{
		protected Live LiveClass;
		protected int PlayMode;	// コマンドを使用する場合、追加で渡す値。音楽固有の番号かチュートリアル種別に変換する
		/// <summary>
		/// Set true from the callback that the command passes to the scene.
		/// </summary>
		protected bool CommandState;

		public LiveTutorialCommand(Live live, int mode)
		{
			LiveClass = live;
			PlayMode = mode;
			CommandState = false;
		}
		public bool IsFinished()
		{
			return CommandState;
		}

		abstract public void Start();
	}

	class LiveTutorialRhythmTapCommand : LiveTutorialCommand
	{
		public LiveTutorialRhythmTapCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
			// The rhythm tap command uses its mode directly as the song index, so mode 0 or 1
			// picks table entry 0 or 1.
			LiveClass.StartRhythmTutorial( PlayMode, delegate() { CommandState = true; } );
		}
	}

	class LiveTutorialRhythmFlickCommand : LiveTutorialCommand
	{
		public LiveTutorialRhythmFlickCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
			// Flick songs start at index 2, matching TutorialLiveRhythmID.Flick; mode 1 gives
			// index 3.
			LiveClass.StartRhythmTutorial(2 + PlayMode, delegate () { CommandState = true; });
		}
	}
	class LiveTutorialRhythmLongTapCommand : LiveTutorialCommand
	{
		public LiveTutorialRhythmLongTapCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
			// Long-tap songs start at index 4, so mode 0 or 1 gives 4 or 5.
			LiveClass.StartRhythmTutorial(4 + PlayMode, delegate () { CommandState = true; });
		}
	}
	class LiveTutorialRhythmSameTimeTapCommand : LiveTutorialCommand
	{
		public LiveTutorialRhythmSameTimeTapCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
			// Same-time tap songs start at index 6, so mode 0 or 1 gives 6 or 7, the last entries
			// of the eight-entry table.
			LiveClass.StartRhythmTutorial(6 + PlayMode, delegate () { CommandState = true; });
		}
	}
    class LiveTutorialRhythmAnimationStartCommand : LiveTutorialCommand
    {
        public LiveTutorialRhythmAnimationStartCommand(Live live, int mode = 0) : base(live, mode) { }

        public override void Start()
        {
            // This command's callback runs only when EndRhythmAnimation is called, so it reports
            // finished once the demo is ended, not when the song ends.
            LiveClass.StartRhythmAnimation(PlayMode, delegate () { CommandState = true; });
        }
    }
    class LiveTutorialRhythmAnimationEndCommand : LiveTutorialCommand
    {
        public LiveTutorialRhythmAnimationEndCommand(Live live, int mode = 0) : base(live, mode) { }

        public override void Start()
        {
            // Ends the demo started by the animation start command; it passes no callback of its
            // own.
            LiveClass.EndRhythmAnimation();
        }
    }
    class LiveTutorialRhythmGaugeCommand : LiveTutorialCommand
	{
		public LiveTutorialRhythmGaugeCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
			// Only creates the gauge object; it passes no callback.
			LiveClass.StartClearGauge();
		}
	}


	/// <summary>
	/// Battle commands set the battle tutorial ID and start a fixed song index; their mode argument
	/// is stored but not used in Start.
	/// </summary>
	class LiveTutorialBattleTapCommand : LiveTutorialCommand
	{
		public LiveTutorialBattleTapCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
			Debug.Log("Tap!");
			MusicGameBase.SetTutorialLiveBattleID(TutorialLiveBattleID.Tap);
			LiveClass.StartBattleTutorial(0, delegate () { CommandState = true; });
		}
	}
	class LiveTutorialBattleFlickCommand : LiveTutorialCommand
	{
		public LiveTutorialBattleFlickCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
			Debug.Log("Flick!");
			MusicGameBase.SetTutorialLiveBattleID(TutorialLiveBattleID.Flick);
			LiveClass.StartBattleTutorial(2, delegate () { CommandState = true; });
		}
	}
	class LiveTutorialBattleReplaceCommand : LiveTutorialCommand
	{
		public LiveTutorialBattleReplaceCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
			Debug.Log("Replace!");
			MusicGameBase.SetTutorialLiveBattleID(TutorialLiveBattleID.Replace);
			LiveClass.StartBattleTutorial(4, delegate () { CommandState = true; });
		}
	}
	class LiveTutorialBattleApealCommand : LiveTutorialCommand
	{
		public LiveTutorialBattleApealCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
			Debug.Log("Apeal!");
			MusicGameBase.SetTutorialLiveBattleID(TutorialLiveBattleID.Apeal);
			LiveClass.StartBattleTutorial(6, delegate () { CommandState = true; });
		}
	}

	class LiveTutorialBattleAnimationCommand : LiveTutorialCommand
	{
		public LiveTutorialBattleAnimationCommand(Live live, int mode = 0) : base(live, mode) { }

		public override void Start()
		{
		}
	}

	/// <summary>
	/// Values match the index offsets the rhythm commands add into TutorialLiveRhythmBgmTable.
	/// </summary>
	enum TutorialLiveRhythmID
	{
		Tap = 0,
		Flick = 2,
		LongTap = 4,
		SameTimeTap = 6,
	}

	/// <summary>
	/// Values match the fixed indexes the battle commands pass to StartBattleTutorial; None is -1.
	/// </summary>
	public enum TutorialLiveBattleID
	{
		None = -1,
		Tap = 0,
		Flick = 2,
		Replace = 4,
		Apeal = 6,
	}

	/// <summary>
	/// Music IDs for playable tutorial charts, indexed 0–7 by the rhythm offsets plus mode and by
	/// the fixed battle indexes.
	/// </summary>
	private readonly int[] TutorialLiveRhythmBgmTable = new int[]
	{
		52,
		53,
		54,
		55,
		56,
		57,
		58,
		59,
	};

	/// <summary>
	/// Music IDs for the four demo animations, indexed by the demo mode.
	/// </summary>
	private readonly int[] TutorialLiveRhythmAnimeBgmTable = new int[]
	{
		60,
		61,
		62,
		63
	};

	/// <summary>
	/// Wait in seconds before each demo song restarts, one entry per mode in
	/// TutorialLiveRhythmAnimeBgmTable. Only mode 2 waits, 1.0 s.
	/// </summary>
	private readonly float[] TutorialLiveRhythmAnimeAfterTimeTable = new float[]
	{
		0.0f,
		0.0f,
		1.0f,
		0.0f,
	};

	/// <summary>
	/// Duration passed to the tutorial gauge bar move on each update.
	/// </summary>
	private readonly float ClearGaugeMovePosXBarTime = 0.5f;

	[SerializeField]
	private GameObject TutorialSkipPrefab;
	[SerializeField]
	private GraphicRaycaster LiveCanvasRaycaster;
	[SerializeField]
	private LiveTutorialHand[] TutorialHandPrefabs;
	[SerializeField]
	private Transform TutorialHandRoot;
	[SerializeField]
	private Transform TutorialGaugeRoot;
	/// <summary>
	/// Instance of TutorialSkipPrefab made in CoLoadEtcResources, or null if none was created.
	/// </summary>
	private GameObject TutorialSkipButton;

	/// <summary>
	/// Set by either opening coroutine when the presentation ends; it gates WaitStart1 and the
	/// start-wait timer.
	/// </summary>
	private bool IsAudiencePlayStartEnd = false;

	/// <summary>
	/// Update delegate chosen in DoRestartScene: DoUpdateLive or DoUpdateTutorial.
	/// </summary>
	private System.Action OnUpdate;

	/// <summary>
	/// True while a playable tutorial chart runs; DoUpdateTutorial clears it when the chart reports
	/// done.
	/// </summary>
	private bool IsTutorialPlaying = false;
	/// <summary>
	/// Passed to UpdateMusicScoreList so a skip ends the chart; each chart or demo start resets it.
	/// </summary>
	private bool IsTutorialSkipped = false;
	/// <summary>
	/// Makes the scene change at script end run once.
	/// </summary>
	private bool IsTutorialFinished = false;
	/// <summary>
	/// Completion callback of the running chart command, called once when the chart ends.
	/// </summary>
	System.Action TutorialCallback;

	/// <summary>
	/// Routes DoUpdateTutorial into the demo branch, which takes priority over the chart branch.
	/// </summary>
	bool IsTutorialAnimation = false;
	System.Action TutorialAnimationCallback;
	int TutorialAnimeBgmNumber;
	/// <summary>
	/// Copied from TutorialLiveRhythmAnimeAfterTimeTable for the current demo mode.
	/// </summary>
	float TutorialBgmAfterTime;
    /// <summary>
    /// Seconds since the demo chart reported done; reset to 0 when the song restarts.
    /// </summary>
    float TutorialAnimationTime;

	/// <summary>
	/// Tutorial gauge points, clamped to 0–100 with one point per automatic tap.
	/// </summary>
	float TutorialGaugePoint = 0.0f;
	ClearGaugeController TutorialGauge = null;

	/// <summary>
	/// Set by EndRhythmAnimation to stop CoTutorialAutoInput. StartRhythmAnimation clears it, so
	/// each demo gets a fresh run.
	/// </summary>
	bool IsTutorialAutoInputTerminate = false;	// 演出終了フラグ

	Coroutine TutorialAutoInput = null;

	/// <summary>
	/// Created in CoLoadEtcResources for a guest boss, shown during the boss appearance, and
	/// released by EndBossName.
	/// </summary>
	BossNameController BossNameCtlr;

	// 障害物コライダー状態
	internal const string BossAttackCollisionStart = "Start";

	//モーション
	internal const string AudienceMotionAppear = "Appear";
	/// <summary>
	/// Trigger and bool names passed to the audience and boss animators; they must match the
	/// animator parameter names.
	/// </summary>
	internal const string AudienceMotionGood = "Good";
	internal const string AudienceMotionBad = "Bad";
	internal const string AudienceMotionDamage = "Damage";
	internal const string AudienceMotionStand = "Stand";
	internal const string AudienceMotionWalk = "Walk";
	internal const string AudienceMotionTalk = "Talk";
	internal const string AudienceMotionDeath = "Death";
	internal const string AudienceMotionBoolStand = "BoolStand";
	internal const string AudienceMotionAttack = "Attack";
	internal const string AudienceMotionAttackStart = "Attack_start";
	internal const string AudienceMotionAttackEnd = "Attack_end";
	internal const string AudienceMotionAlert = "Warning";
	internal const string AudienceMotionObjectCall = "Object_call";


	/// <summary>
	/// Used as the duration of the boss play-end camera move.
	/// </summary>
	static readonly float ResultMoveCameraTime = 5.0f;	// リザルト時のカメラの動く時間。
	/// <summary>
	/// Used as the duration of both climax camera moves.
	/// </summary>
	static readonly float AudienceClimaxMoveCameraTime = 3.0f;	// 妖怪メダル獲得時のカメラの動く時間。

	//-------------------------------------------------------------------------
	// ライブ必殺技共通
	enum AudienceMessageType {
		Damage,
		Fun,
	}

	//-------------------------------------------------------------------------
	// 討伐モードのボス動作
	enum BossMotionType { None = -1, Appear = 0, Damage, Good, Bad, Idle, Max };
	/// <summary>
	/// Last motion sent to the boss. SetBossReaction skips a trigger equal to this to avoid firing
	/// it again.
	/// </summary>
	BossMotionType CurrentBossMotionType = BossMotionType.None;
	/// <summary>
	/// Indexed by (int)BossMotionType: Appear 0, Damage 1, Good 2, Bad 3, Idle 4. The order must
	/// follow the enum, and None must never be used as an index.
	/// </summary>
	string[] BossMotionTrigger = {  AudienceMotionAppear,
									AudienceMotionDamage,
									AudienceMotionGood,
									AudienceMotionBad,
									"Idle"
	};

	//-------------------------------------------------------------------------
	// 妖怪メダル
	List<Sprite> AudienceYoukaiMedalList = new List<Sprite>();
	/// <summary>
	/// Z offset for the medal effect clone in CoPlayEndGetMedal.
	/// </summary>
	readonly float MedalEffectAddPosZ = 300.0f;

	//---
	GameObject[] SmokeEffects = new GameObject[AudienceDispCountMax];   // 煙エフェクト


	// 観客の0アニメーションのタイミング (SE と 表示開始) これより、後に AudienceAllZeroWaitTime の時間ウェイトがある
	readonly float AudienceAllZeroWaitTimeSe = 0.5f;
	/// <summary>
	/// In CoAudienceAllZero the SE plays 0.5 s after the camera move starts, then 2.3 s more pass,
	/// 2.8 s in all after the first 0.2 s wait.
	/// </summary>
	readonly float AudienceAllZeroWaitTime = 2.3f;	// 少し延長した 2.3秒
	readonly string ArtistMotionWin = "Win";
    readonly string ArtistMotionLose = "Lose";

    /// <summary>
    /// Each MoveCameraData holds two Vector3 pairs, a field of view and a move time. This one is
    /// used before play in a normal live and takes 4.0 s.
    /// </summary>
    readonly MoveCameraData MoveCameraDataPlayBefore = new MoveCameraData
	( new Vector3( 0.0f, 2.0f, -5.0f )
	  , new Vector3( 10.0f, 0.0f, 0.0f )
	  , PlayingCameraFov
	  , new Vector3( 0.0f, 1.1f, -1.3f )
	  , new Vector3( 10.0f, 0.0f, 0.0f )
	  , 4.0f
	);

	/// <summary>
	/// Pre-play camera for attack mode. Its 180 degree Y turn faces the other way from the normal
	/// live cameras.
	/// </summary>
	readonly MoveCameraData MoveCameraDataPlayBeforeAttackMode = new MoveCameraData
	( new Vector3( 0.0f, 4.3f, 6.9f )
		, new Vector3( 22.41f, 180.0f, 0.0f )
		, PlayingCameraFov
		, new Vector3( 0.0f, 3.2f, 6.3f )
		, new Vector3( 23.0f, 180.0f, 0.0f )
		, 2.5f
	);

	/// <summary>
	/// Indoor climax camera used by MngAppealResult when a stage gimmick plays.
	/// </summary>
	readonly MoveCameraData MoveCameraDataAudienceClimax = new MoveCameraData
	( new Vector3( 0.0f, 2.0f, -6.0f )
	  , new Vector3( 7.0f, 0.0f, 0.0f )
	  , NormalCameraFovAudience
	  , new Vector3( 0.0f, 2.5f, -8.0f )
	  , new Vector3( 9.0f, 0.0f, 0.0f )
	  , AudienceClimaxMoveCameraTime
	);

	/// <summary>
	/// Outdoor version of the climax camera. Only the first pose and its angle differ from the
	/// indoor one.
	/// </summary>
	readonly MoveCameraData MoveCameraDataAudienceClimaxOutDoor = new MoveCameraData
	( new Vector3( 0.0f, 2.0f, -2.0f )
	  , new Vector3( 5.0f, 0.0f, 0.0f )
	  , NormalCameraFovAudience
	  , new Vector3( 0.0f, 2.5f, -6.5f )
	  , new Vector3( 9.0f, 0.0f, 0.0f )
	  , AudienceClimaxMoveCameraTime
	);

	/// <summary>
	/// Boss camera at play end, used by SetMoveCameraPlayEndAppear.
	/// </summary>
	readonly MoveCameraData MoveCameraDataPlayEndBoss = new MoveCameraData
	( new Vector3( 0.0f, 1.6f, -5.0f )
	  , new Vector3( 0.0f, 0.0f, 0.0f )
	  , NormalCameraFovAudience
	  , new Vector3( 0.0f, 1.5f, -6.0f )
	  , new Vector3( 0.0f, 0.0f, 0.0f )
	  , ResultMoveCameraTime
	);

	/// <summary>
	/// Play-end camera for a normal live, set by UpdateAudiencePlayEnd.
	/// </summary>
	readonly MoveCameraData MoveCameraDataPlayEnd = new MoveCameraData
	( new Vector3( 0.0f, 1.7f, -1.0f )
	  , new Vector3( 10.0f, 0.0f, 0.0f )
	  , PlayingCameraFov
	  , new Vector3( 0.0f, 0.85f, -0.8f )
	  , new Vector3( 3.0f, 0.0f, 0.0f )
	  , 4.0f
	);

	/// <summary>
	/// Attack-mode win camera. The lose data below uses the same two poses in swapped order.
	/// </summary>
	readonly MoveCameraData MoveCameraDataPlayEndAttackModeWin = new MoveCameraData
	( new Vector3( 0.0f, 3.0f, 6.0f )
		, new Vector3( 23.0f, 180.0f, 0.0f )
		, PlayingCameraFov
		, new Vector3( 0.0f, 2.0f, 5.0f )
		, new Vector3( 16.0f, 180.0f, 0.0f )
		, 4.0f
	);

	readonly MoveCameraData MoveCameraDataPlayEndAttackModeLose = new MoveCameraData
	( new Vector3( 0.0f, 2.0f, 5.0f )
		, new Vector3( 16.0f, 180.0f, 0.0f )
		, PlayingCameraFov
		, new Vector3( 0.0f, 3.0f, 6.0f )
		, new Vector3( 23.0f, 180.0f, 0.0f )
		, 4.0f
	);

	/// <summary>
	/// ライブ開始時演出
	/// </summary>
	private IEnumerator UpdateAudiencePlayStartWaitNormal()
	{
		// When SpeedingUp is true, the wait for characters, stage and sound install is skipped
		// along with the reset trigger.
		if (SpeedingUp == false)
		{
			// キャラ出現待ち
			while (true)
			{
				// All three must be ready in the same frame before the characters get the Reset
				// trigger.
				if (IsCreateCharasEnd() && GetIsCreateStage() && Singleton<SoundManager>.Instance.IsInstallFinishedFlag())
				{
					SetTriggerCharaAnim("Reset");
					break;
				}
				yield return null;
			}
		}
		// IsInitEnd and IsReadyScene are set here; IsReadyScene lets the tutorial skip button
		// appear.
		IsInitEnd = true;

		//---

		if (IsPreviewMode == false)
		{
			// The exit button is shown only outside preview mode, and only if GameManager's
			// ExitDisp says so; the pause button is always shown.
			SetActiveExitButton(GameManager.Instance.ExitDisp);
		}
		SetActivePauseButton(true);
		//---
		IsReadyScene = true;

		//エンディング時にカメラが動作しないため座標セットしなおします。  
		IsEndAudience = true;
		// Camera counters are cleared before the pre-play move is set, so the move starts from its
		// first step.
		CameraType = 0;
		Bunshi = 0;
		SetMoveCamera(MoveCameraDataPlayBefore, true);
		CameraMode = MusicGameBase.eCameraMode.Normal;

		// The cheer SE runs as its own coroutine, so this one does not wait for it.
		StartCoroutine(PlaySeCoroutine(SoundDefine.SeNumber.CheerShort));	// 観客の声

		// 観客妖怪の名前表示を消去
		if (AudienceYoukaiNameController != null)
		{
			// Every audience character is hidden and its name display ended before the name
			// controller is destroyed and cleared.
			for (int i = 0; i < AudienceDispCount; i++)
			{
				if (AudienceCharacters[i] != null) {
					AudienceCharacters[i].SetActive(false);
					AudienceYoukaiNameController.EndAppearance(i);
				}
			}
			Destroy(AudienceYoukaiNameController.gameObject);
			AudienceYoukaiNameController = null;
		}

		// Stage and character setup is skipped when SpeedingUp; otherwise only indoor stages
		// restore positions and stage objects, while the characters and instruments are shown in
		// both cases.
		if (SpeedingUp == false)
		{
			if (IsOutdoorStage == false)
			{
				// キャラを画面に戻す 
				SetCharaOffScreenPos(false);

				// ステージのオブジェクトを有効にしておく
				SetActiveAudienceStageBg(false);
				SetStageBgOnScreen(true);
				SetActiveLiveStage(true);
			}
			SetActiveCharasGakkis(true);
		}

		//---

		bool isTutorial = false;
		if (IsTutorial())
		{
			// In a tutorial the 1 s pause is followed by the whole rhythm tutorial run, and the
			// usual 2 s wait is skipped.
			yield return new WaitForSeconds(1.0f);
			//---
			yield return StartCoroutine(CoStartTutorial(TutorialID.LiveRhythm));
			isTutorial = true;
		}

		if (isTutorial == false)
		{
			if (IsPreviewMode)
			{
				SetActiveNoteDispChangeUI();
			}
			// Preview mode shows the note display UI before the 2 s wait.
			yield return new WaitForSeconds(2.0f);
		}

		// Reached only after the tutorial or the wait has finished; this is what lets WaitStart1
		// call UpdateStartWait1.
		IsAudiencePlayStartEnd = true;
	}

	/// <summary>
	/// Opening sequence for attack mode. The timeline is: wait for loading, show the audience or
	/// boss, smoke, the optional tutorial, the pre-play camera, the boss tutorial, and finally
	/// IsAudiencePlayStartEnd.
	/// </summary>
	private IEnumerator UpdateAudiencePlayStartAttackMode()
	{
		if (SpeedingUp == false)
		{
			// キャラ出現待ち
			while (true)
			{
				// Attack mode also waits for the audience characters, unlike the normal opening.
				if (IsCreateAudienceCharactersEnd() && IsCreateCharasEnd() && GetIsCreateStage() && Singleton<SoundManager>.Instance.IsInstallFinishedFlag())
				{
					SetTriggerCharaAnim("Reset");
					break;
				}
				yield return null;
			}
		}

		// Unlike the normal opening, the exit button is set here even in preview mode.
		IsInitEnd = true;

		SetActiveExitButton(GameManager.Instance.ExitDisp);
		SetActivePauseButton(true);
		//---
		IsReadyScene = true;
		CameraMode = MusicGameBase.eCameraMode.Normal;
		SetMoveCamera(MoveCameraDataAttackModeBefore, true);
		// Only the first audience present plays the appearance SE; it is cleared after the first
		// one.
		bool isSeCall = true;
		StartCoroutine(PlaySeCoroutine(SoundDefine.SeNumber.Cheer));	// 観客の歓声

		if (IsGuestBoss == false)
		{
			if (IsTutorial() == false)
			{
				// The name controller is set up only outside the tutorial and without a boss, and
				// StartAppearance and EndAppearance below follow the same rule.
				AudienceYoukaiNameController.Init(AudienceDispCount, DeliveryAudienceYoukaiIds, ScreenPosYAdjust);
			}
		}
		else
		{
			// The boss gets the start fog instead of audience names; it is hidden again after the
			// smoke and tutorial phase.
			BossStartFog.SetActive(true);
		}

		// ステージのオブジェクトを無効化
		SetStageBgOnScreen(false);
		SetActiveAudienceStageBg(false);
		SetActiveAudiences(false);
		SetActiveCharasGakkis(true);

		// アーティスト　ステージのオブジェクトを有効にしておく
		SetAttackModeStageBgOnScreen(false);
		// The attack stage background is set off, then on.
		SetAttackModeStageBgOnScreen(true);
		// ポジション設定
		SetAttackModePosition();

		SetAttackModeScale();

		//ボス以外のとき
		if(IsGuestBoss == false)
		{
			// Every present audience character gets a shadow and its Appear trigger; empty slots
			// are skipped.
			for (int i = 0; i < AudienceDispCount; i++)
			{
				if (StageAudienceYoukais[i] != null)
				{
					if(IsTutorial() == false)
					{
						AudienceYoukaiNameController.StartAppearance(i, isSeCall);
					}
					isSeCall = false;
					GameObject tempObj = StageAudienceYoukais[i].gameObject;
					DispShadow(ref tempObj);
					StageAudienceYoukais[i].SetTriggerAnim(AudienceMotionAppear);
				}
			}
		}

		//全ての妖怪に登録する
		AppealWazaAttack.SetStageAudienceYoukais(StageAudienceYoukais);

		//妖怪演出
		yield return new WaitForSeconds(AudienceCharaDisableTime);

		// After AudienceCharaDisableTime the boss name is shown and the boss plays its appear
		// step, with the SE pair in its own coroutine.
		if(IsGuestBoss)
		{
			BossNameCtlr.SetActive(true);
			//テラモト戦専用コード
			if (GetBossModelId() == 104)
			{
				//VFXがついてるオブジェクトがSetActive(false)されているため呼び出すことが出来ません
				BossController.gameObject.SetActive(true);
			}
			// For boss model 104 the controller object is activated first, so Appear runs on an
			// active object.
			BossController.Appear();
			StartCoroutine(CoCallBossAppearSound());
		}

		// Total wait is DispSmokeEffectTime plus SmokeDeleteTime before the smoke objects are
		// destroyed.
		yield return new WaitForSeconds(DispSmokeEffectTime);	// 煙の表示時間

		yield return new WaitForSeconds(SmokeDeleteTime);		// 煙を消していく

		//煙エフェクトの削除
		for ( int i = 0;i < SmokeEffects.Length;i++ )
		{
			// Each slot is nulled after its destroy, so a later CreateSmokeEffects call would make
			// it again.
			if ( SmokeEffects[i] != null )
			{
				Destroy( SmokeEffects[i] );
				SmokeEffects[i] = null;
			}
		}

		// isTutorial starts as IsTutorial() here, so the 2 s and AudienceCharaEnableTime waits
		// below run only outside the tutorial.
		bool isTutorial = IsTutorial();
		if (IsTutorial())
		{
			// After the battle tutorial, AudienceManager is initialised again with the delivered
			// IDs and levels.
			yield return new WaitForSeconds(1.0f);
			//---
			yield return StartCoroutine(CoStartTutorial(TutorialID.LiveBattle));
			isTutorial = true;

			//チュートリアル中に妖怪をセットしなおします。
			AudienceManager.Init(DeliveryAudienceYoukaiIds, DeliveryAudienceYoukaiLevels);
		}

		if (isTutorial == false)
		{
			yield return new WaitForSeconds(2.0f);
			// Outside the tutorial the wait before the camera move is 2 s plus
			// AudienceCharaEnableTime.
			yield return new WaitForSeconds(AudienceCharaEnableTime);
		}

		//---

		if (IsGuestBoss)
		{
			// The boss name and fog end only after the smoke and the optional battle tutorial.
			EndBossName();	// ボス名前破棄
			BossStartFog.SetActive(false);
		}

		//カメラ座標の更新
		CameraType = 0;
		Bunshi = 0;
		// Camera counters are cleared before the attack pre-play move, as in the normal opening.
		SetMoveCamera(MoveCameraDataPlayBeforeAttackMode, true);

		//このタイミングでないと消せないので時間指定で消しました。
		for (int i = 0; i < AudienceDispCount; i++)
		{
			// Name displays are ended only at this point, after the camera is set, and only
			// outside the tutorial.
			if (StageAudienceYoukais[i] != null && IsTutorial() == false)
			{
				AudienceYoukaiNameController.EndAppearance(i);
			}
		}

		if (IsGuestBoss)
		{
			// A boss stage may run a boss-specific tutorial after the camera is set and before
			// play can start.
			if (IsLoadTutorial())
			{
				yield return StartCoroutine(CoStartTutorial(BossIDToTutorialID()));
				isTutorial = true;
			}
		}

		//---

		IsEndAudience = true;

		//---
		//アニメーションの終了時フラグ
		//継承先のUpdateStartWait1で判定
		IsAudiencePlayStartEnd = true;

		// 観客妖怪の名前表示を破棄
		Destroy(AudienceYoukaiNameController.gameObject);
		// The name controller is destroyed after IsAudiencePlayStartEnd is set.
		AudienceYoukaiNameController = null;
	}

	/// <summary>
	/// Plays the boss telop SE, then the name SE 0.8 s later.
	/// </summary>
	private IEnumerator CoCallBossAppearSound()
	{
		// ボス登場
		PlaySe(SoundDefine.SeNameAppearBossTerop);
		yield return new WaitForSeconds(0.8f);
		PlaySe(SoundDefine.SeNameAppearAudienceName);
	}
	
	
	/// <summary>
	/// 観客全員のHPが0になった時の演出
	/// </summary>
	private IEnumerator CoAudienceAllZero()
	{
		// ボスならボスの撃破演出を開始
		if(IsGuestBoss)
		{
			// The boss defeat effect starts at once, before the 0.2 s wait and the cheer.
			StartBossDeadEffect();
		}

		yield return new WaitForSeconds(0.2f);

		PlaySe(SoundDefine.SeNumber.Cheer);	// 歓声

		if (!IsGuestBoss)
		{
			// Without a boss, the camera turns to the audience whose HP hit zero last, given by
			// LastZeroIndex; the SE and the waits are timed to that camera move.
			SetMoveCameraAttackModeAllZero( StageAudienceYoukais[LastZeroIndex].GetPos() );

			// カメラアニメーションに合わせたSE出力タイミング
			yield return new WaitForSeconds(AudienceAllZeroWaitTimeSe);
			// 観客のHPがゼロになったときのSE
			PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);

			// カメラアニメーションに合わせた演出タイミング
			yield return new WaitForSeconds(AudienceAllZeroWaitTime);
		} else
		{
			// For a boss, the sequence waits for the boss defeat coroutine instead of the camera
			// timing.
			yield return StartCoroutine(CoMngBossDead());
		}
	}

	/// <summary>
	/// プレイ終了→リザルトへ移行
	/// </summary>
	private IEnumerator UpdateAudiencePlayEnd()
	{
		// ポーズボタン無効
		SetActivePauseButton(false);

        // 観客妖怪の演出
        if (IsLiveAttackMode())
        {
            // The attack-mode cleanup runs first. On a clear, the whole all-zero sequence plays
            // before the 0.5 s wait.
            if (IsGuestBoss)
            {
                FavoriteBalloon.CloseBalloon();
            }
            if (HpDamageFlashController != null)
            {
                HpDamageFlashController.StopHpDamageFlash();
            }
            SetActiveOffPlayEnd();
            // GetIsGameClearAttackMode also picks the win or lose artist sequence further down.
            if (GetIsGameClearAttackMode())
            {
                yield return StartCoroutine(CoAudienceAllZero());
            }
        }
        // This 0.5 s wait applies to every mode.
        yield return new WaitForSeconds(0.5f);

		// クリアしていなければバッドスコア扱い
		if ( IsBadScore == false && IsGameClear()==false )
		{
			// Any run that did not clear is marked as a bad score, unless the flag was already
			// set.
			IsBadScore = true ;
		}

		// With SpeedingUp the characters and instruments keep their current state.
		if (SpeedingUp == false)
		{
			// キャラクターと楽器を表示
			SetActiveCharasGakkis(true);

			// キャラを画面に戻す
			SetCharaOffScreenPos(false);
		}

		//MusicMode.AppealWaza中にAudienceManager等を値がnullになっていることがあるためnullチェック
		if (AudienceManager != null)
		{
			// The null check matters because AudienceManager can be null here, as the comment
			// above notes.
			AudienceManager.SetStopAudience(true);
		}


		//---

		// ステージのオブジェクトを有効化
		if (IsLiveAttackMode() == false && IsOutdoorStage == false)
		{
			// Only indoor normal lives restore the stage objects; attack mode and outdoor stages
			// skip this.
			if (StageBg != null)
			{
				SetActiveLiveStage(true);
			}
			SetStageBgOnScreen(true);	// ステージ描画
			SetActiveAudienceStageBg(false);
		}

        // UI非表示
        SetActiveAppealZone(false);
        // The appeal zone and alert area are hidden before any camera move.
        SetActiveFalseAlertArea();

		//---

        // カメラ移動
        if (IsLiveNormal())
        {
			// A normal live only sets its camera move; attack mode waits for the win or lose
			// sequence before moving on.
			SetMoveCamera(MoveCameraDataPlayEnd, true);
        }
        else if (GetIsGameClearAttackMode())
        {
			// Blocks here until the win sequence ends, about 1.4 s of waits.
			yield return StartCoroutine(CoStartAttackModeArtistWin());
        }
        else
        {
			yield return StartCoroutine(CoStartAttackModeArtistLose());
        }

        // Moving to PlayEnd_2 hands control back to DoUpdateLive, which then calls UpdatePlayEnd
        // each frame.
        LiveState = SceneState.PlayEnd_2;	// 次の状態へ
		yield break;
	}

    /// <summary>
    /// Turns every artist controller, sets the win camera and plays Win on the Side, Middle and
    /// Center panels, 0.5 s apart, with 0.4 s at the end.
    /// </summary>
    private IEnumerator CoStartAttackModeArtistWin()
    {
        //プレイ終了後、少し遅らせてカメラを動かす
        for (int i = 0; i < AttackModeControllerList.Length; i++)
        {
            // Each controller in AttackModeControllerList gets SetTurn(true) before the camera
            // move.
            AttackModeControllerList[i].ActionController.SetTurn(true);
        }
        SetMoveCamera(MoveCameraDataPlayEndAttackModeWin, true);
        //---

		// 勝利時は3ターゲット演出する
        SetTriggerTargetArtist(ArtistMotionWin, MusicGameBase.TargetPanelPattern.Side);
        yield return new WaitForSeconds(0.5f);
        SetTriggerTargetArtist(ArtistMotionWin, MusicGameBase.TargetPanelPattern.Middle);
        yield return new WaitForSeconds(0.5f);
        SetTriggerTargetArtist(ArtistMotionWin, MusicGameBase.TargetPanelPattern.Center);
        yield return new WaitForSeconds(0.4f);
	}

    /// <summary>
    /// Lose version: it hides the reward items, turns the artists, sets the lose camera and plays
    /// Lose on Center, Middle and Side with the same 0.5, 0.5 and 0.4 s waits.
    /// </summary>
    private IEnumerator CoStartAttackModeArtistLose()
    {
        SetActiveOffRewardItems();
        
        //プレイ終了後、少し遅らせてカメラを動かす
        for (int i = 0; i < AttackModeControllerList.Length; i++)
        {
            AttackModeControllerList[i].ActionController.SetTurn(true);
        }
        SetMoveCamera(MoveCameraDataPlayEndAttackModeLose, true);
        //---

        // ゲームオーバー時は1ターゲット演出する
        SetTriggerTargetArtist(ArtistMotionLose, MusicGameBase.TargetPanelPattern.Center);
        yield return new WaitForSeconds(0.5f);
        // The not-clear SE plays 0.5 s into the sequence, together with the Middle panel motion.
        PlaySe(SoundDefine.SeNameAttackModeNotClear);// 失敗SE　プレイ終了
        SetTriggerTargetArtist(ArtistMotionLose, MusicGameBase.TargetPanelPattern.Middle);
        yield return new WaitForSeconds(0.5f);
        SetTriggerTargetArtist(ArtistMotionLose, MusicGameBase.TargetPanelPattern.Side);
        yield return new WaitForSeconds(0.4f);
    }

    /// <summary>
    /// リザルトからの移行妖怪メダル獲得待ちから終了へ移行
    /// </summary>
    private void UpdatePlayEndGetMedal()
	{
		// 演出が終了していたら
		if (IsResultEnd)
		{
			// リザルトから移行してきたら
			IsResultEnd = false;
			// IsResultEnd is taken and cleared here, and the state moves to Result. The medal
			// coroutine or the else branch sets it true again when done.
			LiveState = SceneState.Result;

			// The medal sequence runs only when a medal was won, the game is not over, there is no
			// guest boss and the mode is attack.
			if (IsGetMedal() && !IsGameOver() && IsGuestBoss == false && IsLiveAttackMode())
			{
				// メダル獲得演出開始
				StartCoroutine(CoPlayEndGetMedal());
			} else {
				// With no medal sequence, the SE is stopped and IsResultEnd is set again in the
				// same frame.
				StopSe();
				// 演出終了
				IsResultEnd = true;
			}
		}
	}

	/// <summary>
	/// プレイ終了妖怪メダル獲得演出
	/// 暗転→メダルゲット演出
	/// </summary>
	private IEnumerator CoPlayEndGetMedal()
	{
		// 入手報酬妖怪の獲得演出
		int audienceIndex = -1;
		// The slot comes from the first reward's no, which counts from 1. no = 1 gives slot 0; no
		// = 4 or an empty MedalItems list leaves -1.
		if(0 < MedalItems.Count)
		{
			// Only slots 0 to 2 play the sequence; any other value skips to the final SE stop and
			// the 0.5 s wait.
			audienceIndex = MedalItems[0].no - 1;
		}

		// 報酬妖怪があれば
		if (0 <= audienceIndex && audienceIndex <= 2)
		{
			// 暗転
			yield return StartCoroutine(BlackFadeOut(0.5f));
			// 妖怪メダル獲得演出
			IsGetMedalSkip = false;

			// The skip button is shown so a skip ends the CoWaitOrSkip waits early.
			SkipButton.SetActive(true);

			// UI消し
			SetActiveGauges(false);
			AudienceYoukaiHpGaugesManager.SetActiveAll(false);
			SetActiveAppealZone(false);

			//---

			// ステージのオブジェクトを無効化
			if (SpeedingUp == false)
			{
				SetActiveCharasGakkis(false);
			}
			SetActiveAudiences(false);
			if (AudienceManager != null)
			{
				AudienceManager.SetStopAudience(true);
				AudienceManager.SetUnderFloor();
			}

			//---

			if (StageAudienceYoukais[audienceIndex] != null)
			{
				StageAudienceYoukais[audienceIndex].SetActive(true);      // 観客描画
				StageAudienceYoukais[audienceIndex].SetInitSetting();		// ポーズをニュートラルに戻す。

				//アーティストと場所被らない対応
				Vector3 tempPosition = StageAudienceYoukais[audienceIndex].gameObject.transform.localPosition;
				// The current position read on the line above is replaced with the first entry of
				// AudiencePositionList[1], and only its z and y are adjusted below.
				tempPosition = AudiencePositionList[1][0];
				if (!IsOutdoorStage){
					// Z is 2.5 indoors and 1.0 outdoors.
					tempPosition.z = 2.5f;
				} else {
					tempPosition.z = 1.0f;
				}
				// A 0.01 lift so the shadow is shown.
				tempPosition.y += 0.01f; // 影が出ないので上げておく
				StageAudienceYoukais[audienceIndex].gameObject.transform.localPosition = tempPosition;

				if (IsOutdoorStage) {
					StageAudienceYoukais[audienceIndex].SetRot(0.0f, 0.0f, 0.0f);
				} else {
					StageAudienceYoukais[audienceIndex].SetRot(0.0f, 180.0f, 0.0f);
				}
				// The character is scaled to 0.65 for the medal scene.
				StageAudienceYoukais[audienceIndex].SetScale( 0.65f, 0.65f, 0.65f );
				StageAudienceYoukais[audienceIndex].SetRotYAnimGameObject( 0.0f );
				if (!IsGuestBoss) {
					StartCoroutine(CoSetAnimeAudience(audienceIndex, AudienceMotionWalk, 0.7f));
				} else {
					SetBossReaction(MusicGameBase.ScoreCountResult.Ok);
				}
			}

			// ステージを表示
			if (IsOutdoorStage == false && IsGuestBoss)
			{
				SetStageBgOnScreen(false);
				SetActiveAudienceStageBg(true);
			}

			// カメラ設定
			SetMoveCameraGetMedal(DeliveryAudienceYoukaiIds[audienceIndex], false);

			// 明転
			yield return StartCoroutine(BlackFadeIn(1.0f));

			string audienceName = Database<MasterData.AudienceYoukai>.Get(DeliveryAudienceYoukaiIds[audienceIndex]).Name();
			// Names of 8 or more characters get a line break before the rest of the message; a
			// 7-character name stays on one line.
			string kaigyou = audienceName.Length < 8 ? string.Empty : "\n";
			string message = !IsGuestBoss ? audienceName + "が" + kaigyou + "近づいてきた！" : "しんさいんはよろこんでいる！";

			SystemWindow.SetTextMessage(message);
			SystemWindow.OpenWindow();
			// The while(true) loops act as blocks that can be left early: each wait is followed by
			// a skip check that breaks out, and the final break ends the block after one pass.
			while (true)
			{
				// The string form of StartCoroutine is used to run CoWaitOrSkip with its wait
				// time.
				yield return StartCoroutine("CoWaitOrSkip", 1.5f);
				if (IsGetMedalSkip)
				{
					break;
				}
				if (!IsGuestBoss)
				{
					DrawAudienceMessage(DeliveryAudienceYoukaiIds[audienceIndex], AudienceMessageType.Fun, true);
				}
				SystemWindow.CloseWindow();
				if (!IsGuestBoss)
				{
					// 喋るアニメ再生
					StartCoroutine(CoSetAnimeAudience(audienceIndex, AudienceMotionTalk, 2.5f));
				}
				else
				{
					// CurrentBossMotionType is reset to None so SetBossReaction fires Good again
					// even though Good was sent earlier.
					CurrentBossMotionType = BossMotionType.None;
					SetBossReaction(MusicGameBase.ScoreCountResult.Ok);
				}
				yield return StartCoroutine("CoWaitOrSkip", 2.0f);

				if (IsGetMedalSkip)
				{
					break;
				}
				// This 0.3 s pause follows the 2.0 s talk wait, so the fan message appears 2.3 s
				// after the talk animation starts.
				yield return StartCoroutine("CoWaitOrSkip", 0.3f);
				if (IsGetMedalSkip)
				{
					break;
				}

				message = !IsGuestBoss ? audienceName + "が" + kaigyou + "ファンになった！" : "ミツマタノヅチがファンになった！";
				SystemWindow.SetTextMessage(message);
				SystemWindow.OpenWindow();

				yield return StartCoroutine("CoWaitOrSkip", 2.2f);
				break;
			}
			// On a skip the camera is set with true, in place of the normal move.
			if (IsGetMedalSkip)
			{
				SetMoveCameraGetMedal(DeliveryAudienceYoukaiIds[audienceIndex], true);
			}
			// The skip state is kept in isSkip and the flag cleared. A skip in the first phase
			// then bypasses the rank and message phase below, while the medal itself still shows.
			bool isSkip = IsGetMedalSkip;
			IsGetMedalSkip = false;

			SystemWindow.CloseWindow();
			{
				MasterData.AudienceYoukai audienceYoukai = Database<MasterData.AudienceYoukai>.Get(DeliveryAudienceYoukaiIds[audienceIndex]);
				// The medal sprites are stored by audience slot, so the list lines up with
				// audienceIndex.
				MedalFace.sprite = AudienceYoukaiMedalList[audienceIndex];

				// The medal shown always comes from master data; a mismatch with the server's
				// item_id is only logged.
				int itemId = audienceYoukai.MedalItemId();
				if (MedalItems.Count > 0)
				{
					// Only the first reward is compared.
					if (MedalItems[0].item_id != itemId)
					{
						Debug.LogWarning("Invalid itemId Server = " + MedalItems[0].item_id + ", MasterData = " + itemId);
					}
				}

				MasterData.Item medalItem = Database<MasterData.Item>.Get(itemId);
				int medalId = medalItem.MedalId();
				MasterData.Medal medal = Database<MasterData.Medal>.Get(medalId);
				int medalRank = medal.MedalRank();

				// Ranks 1–6 map to SpriteMedalRanks entries 0–5, so rank 3 uses index 2. Any other
				// rank leaves the sprite unchanged and logs a warning.
				if (1 <= medalRank && medalRank <= 6)
				{
					MedalRank.sprite = SpriteMedalRanks[medalRank - 1];
				}
				else
				{
					Debug.LogWarning("Invalid MedalRank = " + medalRank);
				}
			}

			MedalBase.SetActive(true);
			Medal.gameObject.SetActive(true);

			MedalEffect = GetInstantiateGoEffect( MusicGameBase.EffectsForCloneNum.MedalGetEffect_01 );
			MedalEffect.SetActive( true );
			// The medal effect clone is placed at the medal base's local position, moved by
			// MedalEffectAddPosZ.
			CreateEffectClone( MedalEffect, MainDrawCanvas, MedalBase.transform.localPosition, false, MedalEffectAddPosZ );

			PlaySe(SoundDefine.SeNameMedalEffect);		// メダルエフェクト

			RankBase.gameObject.SetActive(true);

			// Runs only when the first phase was not skipped. A skip here stops the remaining
			// waits, but the medal stays shown.
			while (true)
			{
				if (isSkip == false)
				{
					yield return StartCoroutine("CoWaitOrSkip", 0.5f);
					if (IsGetMedalSkip)
					{
						break;
					}
					PlaySe(SoundDefine.SeNameMedalRank);	//報酬メダルレア度表示
					StageAudienceYoukais[audienceIndex].SetTriggerAnim(AudienceMotionGood);
					yield return StartCoroutine("CoWaitOrSkip", 1.0f);
					if (IsGetMedalSkip)
					{
						break;
					}
					SystemWindow.SetTextMessage("<color=#8888ffff>" + audienceName + "</color><color=white>の\n妖怪メダルを手に入れた！</color>");
					SystemWindow.SetMultiLineWindow(2, false);
					SystemWindow.OpenWindow();

					yield return StartCoroutine("CoWaitOrSkip", 2.5f);
					if (IsGetMedalSkip)
					{
						break;
					}

					StopSe();
					yield return StartCoroutine("CoWaitOrSkip", 0.5f);
					break;
				}
				// Leaves the block on the first pass when isSkip was true.
				break;
			}
			// The skip flag is cleared so it does not carry into a later use.
			IsGetMedalSkip = false;
		}

		// SEを止める
		StopSe();

		// A final 0.5 s wait before IsResultEnd tells UpdatePlayEndGetMedal the sequence is done.
		yield return new WaitForSeconds(0.5f);

		// 演出終了
		IsResultEnd = true;
	}

	/// <summary>
	/// Waits waitTime seconds of frame time or until IsGetMedalSkip is set. Time is added before
	/// the check, so if the flag is already set, it returns in the same frame without yielding.
	/// </summary>
	private IEnumerator CoWaitOrSkip(float waitTime)
	{
		float timer = 0.0f;
		while (true)
		{
			timer += Time.deltaTime;
			// At 60 fps, 0.5 s takes about 30 frames; a skip in any of them ends the wait that
			// frame.
			if (timer >= waitTime || IsGetMedalSkip)
			{
				break;
			}
			else
			{
				yield return null;
			}
		}
	}

	// 観客のアニメーション再生
	private IEnumerator CoSetAnimeAudience(int index, string animeName, float waitTime)
	{
		// Clears the Stand bool, fires the trigger, waits, then sets Stand again. With a guest
		// boss nothing happens.
		if (!IsGuestBoss)
		{
			// 先にStand解除
			StageAudienceYoukais[index].SetBool(AudienceMotionBoolStand, false);

			// 指定のアニメーション開始
			StageAudienceYoukais[index].SetTriggerAnim(animeName);
			// The Stand bool stays false for waitTime seconds, for example 2.5 s for the talk
			// motion.
			yield return new WaitForSeconds(waitTime);

			// 終了したら体を戻す
			StageAudienceYoukais[index].SetBool(AudienceMotionBoolStand, true);
		}
	}

	/// <summary>
	/// アピール必殺技の結果（通常）
	/// </summary>
	private IEnumerator MngAppealResult()
	{
		// Camera counters and leftover effects are reset before the climax step.
		SetStageBgOnScreen(true);

		CameraType = 0;
		Bunshi = 0;

		//アピール必殺技前に出ていたエフェクトが残っていたら消去
		for (int i = 0; i < effectwatch.Count; i++)
		{
			// Each effect object is destroyed and its entry nulled, then the list is cleared, so
			// none is left for the next appeal.
			GameObject.Destroy(effectwatch[i].effect);
			effectwatch[i] = null;
		}

		effectwatch.Clear();

		SetCharaOffScreenPos(false);

		//ステージギミック処理を追加
		if (IsStageGimmick())
		{
			SetStageGimmickAudience(true);

			// The climax camera depends on whether the stage is outdoors, and only plays when the
			// stage has a gimmick.
			MoveCameraData moveCameraData = !IsOutdoorStage ? MoveCameraDataAudienceClimax : MoveCameraDataAudienceClimaxOutDoor;
			SetMoveCamera(moveCameraData, true);
			//クライマックスボーナススコア表示
			if(AppealWazaScore > 0)
			{
				// The appeal score is shown once and then zeroed, so it is not shown twice.
				CreateScoreOnce(AppealWazaScore, false);
				AppealWazaScore = 0;
			}

			// The gimmick audience stays on for AudienceClimaxTime before it is turned off.
			yield return new WaitForSeconds(AudienceClimaxTime);

			SetStageGimmickAudience(false);
		}

		// Setting Normal here lets the Play state resume its camera and appeal updates;
		// IsAppealWaza is cleared too.
		CameraMode = MusicGameBase.eCameraMode.Normal;
		CurrentMusicMode = MusicGameBase.MusicMode.Normal;
		IsAppealWaza = false;
	}

	/// <summary>
	/// Attack-mode appeal result sequence. It lands the move on the target or on the artists, then
	/// applies debuff, heal or status-up at fixed delays, and finally gives control back through
	/// SetIsUpdateAfterAppeal(false).
	/// </summary>
	private IEnumerator MngAppealResultAttackMode()
	{
		// IsAppealResultAttackMode is true for the first part of this sequence and cleared before
		// the heal and status step.
		IsAppealResultAttackMode = true;

		//アピール必殺技前に出ていたエフェクトが残っていたら消去
		for (int i = 0; i < effectwatch.Count; i++)
		{
			GameObject.Destroy(effectwatch[i].effect);
			effectwatch[i] = null;
		}

		effectwatch.Clear();

		// The audience is stopped during the landing and started again after the 0.4 s and 0.6 s
		// waits.
		AudienceManager.SetStopAudience( true );
		AppealWazaTapGaugeController.SetAppealWazaAfter();

        // バルーン表示
		if(IsLiveAttackMode() && IsGuestBoss)
		{
			FavoriteBalloon.DispBalloon();
		}

		//---

		int charaNum = CurrentAppealWazaInfo.CharaNum;
		LandingEffectData landingEffectData = LiveDefineAppealWaza.GetLandingEffectData( charaNum );
		bool isHpUp      = false;
		bool isStatusUp = false;
		float addHpGauge = 0.0f;
        // The parameter is scaled by 0.1 and the input count effect by 0.01. With a parameter of
        // 50 and an input effect of 80, effectParam is 5.0 and appealWazaTapAdjust is 0.8.
        float effectParam = ArtistYoukaiAppealParameters[charaNum].AttackFunctionParameter() * 0.1f;

		//---

		float appealWazaTapAdjust = GetAppealWazaInputCountEffect() * 0.01f;

		//---

		if( landingEffectData.IsTargetArtist == false )
		{
            // アピール必殺技を当てる
			Vector3 startPos;
			// The move hits the targeted audience member, or the boss when there is one.
			if(! IsGuestBoss)
			{
				startPos =  StageAudienceYoukais[CurrentAppealWazaInfo.TargetAudienceYoukaiNum].GetPos();
			}
			else
			{
				startPos = BossController.GetPos();
			}

			AppealWazaAttack.SetCharaLandingEffect( charaNum, startPos );

			// The before-appeal effect is on from here until the hit, about 1 s later.
			AppealController.SetBeforeAppealEffect( IntensivelineAttackModeIndex, true );
			yield return new WaitForSeconds( 0.2f );
			// The camera switches to AfterAppealWaza 0.2 s in; the hit comes 0.8 s after that.
			CurrentAttackModeCameraNum = AttackModeCameraNum.AfterAppealWaza;
			yield return new WaitForSeconds( 0.8f );
			// The target's position is read again after the 1 s of waits, so the hit is placed
			// where the target is at that moment.
			if(! IsGuestBoss)
			{
				startPos =  StageAudienceYoukais[CurrentAppealWazaInfo.TargetAudienceYoukaiNum].GetPos();
			}
			else
			{
				startPos = BossController.GetPos();
			}
			// The hit uses the music impact power and attack number from CurrentAppealWazaInfo,
			// and charaNum is passed twice.
			AppealWazaAttack.StartHitCollision( startPos,charaNum,CurrentAppealWazaInfo.GetMusicInpactPower(),CurrentAppealWazaInfo.AttackNumber,charaNum );
			// The main camera shakes 0.6 on Y for 0.5 s.
			iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.6f, "time", 0.5f));
			AppealController.SetBeforeAppealEffect( IntensivelineAttackModeIndex, false);
		}
		else
		{
            // 効果を自分に反映 
            Vector3 startPos =  YoukaiList[charaNum].transform.localPosition;
			AppealWazaAttack.SetCharaLandingEffect( charaNum , startPos );
			AppealController.SetBeforeAppealEffect( IntensivelineAttackModeIndex,true );
			yield return new WaitForSeconds(0.2f);
			CurrentAttackModeCameraNum = AttackModeCameraNum.AfterAppealWaza;
			yield return new WaitForSeconds(0.8f);
			CharacterActionController.AdditionEffectType additionEffectType = CharacterActionController.AdditionEffectType.Recovery;
			string seName = SoundDefine.SeNameHpUp; // hpup時
			// Heal amount is parameter times 0.1, times AppealParameterHpUpAdjust, times the tap
			// factor. A parameter of 50 with a 0.8 factor gives 4.0 times the adjust value.
			addHpGauge = ArtistYoukaiAppealParameters[charaNum].AttackFunctionParameter() * 0.1f * AppealParameterHpUpAdjust;
			addHpGauge *= appealWazaTapAdjust;
			// HpUp shows the recovery effect on the caster only; any other artist effect shows on
			// every artist controller.
			if( landingEffectData.EffectType == AppealWazaAttack.AppealWazaEffectType.HpUp )
			{
				AttackModeControllerList[charaNum].SetActiveAdditionEffect( additionEffectType );
				isHpUp = true;
			}
			else
			{
				// Status-up scales effectParam by the tap factor and the status adjust. Any other
				// artist-targeted effect is treated as a heal.
				if( landingEffectData.EffectType == AppealWazaAttack.AppealWazaEffectType.StatusUpAll )
				{
					additionEffectType = CharacterActionController.AdditionEffectType.StatusUp;
					seName = SoundDefine.SeNameStatusUp; // ステータスアップ時
					effectParam *= appealWazaTapAdjust;
					effectParam *= AppealParameterStatusUpAdjust;
					isStatusUp = true;
				}
				else
				{
					isHpUp = true;
				}
				for (int i = 0; i < AttackModeControllerList.Length; i++)
				{
					AttackModeControllerList[i].SetActiveAdditionEffect( additionEffectType );
				}
			}
			PlaySe( seName );
			AppealController.SetBeforeAppealEffect( IntensivelineAttackModeIndex,false );
		}

		// The white fade from StartAppealWazaResultAttackMode is hidden once the landing step is
		// done.
		FadePanelAfterAppealWaza.SetActive( false );

		//---

		yield return new WaitForSeconds( 0.4f );

		// IsAppealWaza is cleared 0.4 s after the landing.
		IsAppealWaza     = false;

		// EnemyParamDown applies at once with effectParam scaled by the tap factor, for example
		// 5.0 times 0.8 gives 4.0. Heal and status-up wait until later.
		if( landingEffectData.EffectType == AppealWazaAttack.AppealWazaEffectType.EnemyParamDown )
		{
			effectParam *= appealWazaTapAdjust;
			SetSkillAttackMode( charaNum, SkillType.AudienceParamDown, ArtistYoukaiAppealParameters[charaNum].AttackFunctionTime(), effectParam );
		}

		yield return new WaitForSeconds( 0.6f );

		// After another 0.6 s, notes missed during the appeal are skipped and IsModeChangeSoon is
		// cleared.
		SkipMusicScoreList();
		IsModeChangeSoon = false;

		// SetAfterAppeal runs only for a caster that is not the appeal-chance character.
		if (AppealChanceCharaNum != charaNum)
		{
			AttackModeControllerList[charaNum].SetAfterAppeal ();
		}
		// The audience starts again, and the tap gauge and HP frame return to normal play.
		AudienceManager.SetStopAudience(false);

		AppealWazaTapGaugeController.SetInputEnd();

		HitPointGaugeAttackModeController.SetBaseAnimFlameOutIn( false );
		if ( HpDamageFlashController != null )
		{
			HpDamageFlashController.SetHpDamageFlash( GetHitPoint() );
		}
		IsAppealResultAttackMode = false;
		EndAppealChanceCharaNum( charaNum,true );

		// Heal and status-up apply 0.5 s after the debuff step; a one-second wait follows before
		// the update hold is released.
		yield return new WaitForSeconds( 0.5f );	// 回復デバフ開始タイミング

		// ここで enemyParamDown 以外 回復と ステータスアップ を実施
		if( isHpUp )
		{
			// The heal is added only when isHpUp was set on the artist-targeted branch; an
			// audience hit never heals.
			AddHitPointGaugePoint( addHpGauge );	//ヒールの力をヒットポイントに加える
		}
		if( isStatusUp )
		{
			SetSkillAttackMode( charaNum, SkillType.ArtistStatusUp, ArtistYoukaiAppealParameters[charaNum].AttackFunctionTime(), effectParam );
		}

		yield return new WaitForSeconds( 1.0f ); // 回復デバフ終了　ウェイト明け

		// Releases the hold that SetCameraAfterAppealWaza set.
		SetIsUpdateAfterAppeal( false );
	}

    /// <summary>
    /// アピール必殺技終了時のカメラを設定
    /// </summary>
    private void SetCameraAfterAppealWaza()
    {
		// Picks the post-appeal camera for audience or artist targets, places the caster at center
		// unless the appeal-chance button was used, and sets the music mode back to Normal.
		int charaNum = CurrentAppealWazaInfo.CharaNum;
		LandingEffectData landingEffectData = LiveDefineAppealWaza.GetLandingEffectData( charaNum );
		// アピール効果妖怪をセンターに配置
		if (IsAppealChanceButton == false)
		{
			// SetAfterAppealPos runs only when IsAppealChanceButton is false.
			AttackModeControllerList[charaNum].SetAfterAppealPos();
		}
		
		// ターゲットによってカメラを切り替える
		MoveCameraData moveCameraDataAttackModeAfterAppealWaza;
		// Artist-targeted moves use the artist camera; the rest use the audience camera.
		if ( landingEffectData.IsTargetArtist == false )
		{
			moveCameraDataAttackModeAfterAppealWaza = MoveCameraDataAttackModeAfterAppealWazaAudience;
		}
		else
		{
			moveCameraDataAttackModeAfterAppealWaza = MoveCameraDataAttackModeAfterAppealWazaArtist;
		}
        // The camera data is set with false here, while most other calls in this class pass true.
        SetMoveCamera(moveCameraDataAttackModeAfterAppealWaza, false);

        // Holds the post-appeal update until MngAppealResultAttackMode clears it at its end.
        SetIsUpdateAfterAppeal(true);
        CameraMode = MusicGameBase.eCameraMode.Normal;
        // Setting Normal here ends the AppealResult mode set by the caller.
        CurrentMusicMode = MusicGameBase.MusicMode.Normal;
    }

	/// <summary>
	/// 妖怪のメッセージ表示
	/// </summary>
	private void DrawAudienceMessage(int AudienceID, AudienceMessageType wordsIndex, bool isAddY = false)
	{
		// Shows the audience member's damage or fan line from master data; if that text key is
		// empty, nothing is shown.
		MasterData.AudienceYoukai audienceYoukai = Database<MasterData.AudienceYoukai>.Get(AudienceID);
		string texts = wordsIndex == AudienceMessageType.Damage ? audienceYoukai.TextsSerifDamage() : audienceYoukai.TextsSerifFan();
		// The key is looked up in TextDatabase before display, and Fun messages pass true as the
		// second argument.
		if (!string.IsNullOrEmpty(texts))
		{
			AudienceYoukaiMessageController.SetTextMessage(TextDatabase.Get(texts), wordsIndex == AudienceMessageType.Fun);
			// With isAddY the window uses two lines and moves 50 up; otherwise it uses one line.
			if (isAddY)
			{
				AudienceYoukaiMessageController.SetMultiLineWindow(2);
				AudienceYoukaiMessageController.AddPosY(50.0f);
			}
			else
			{
				AudienceYoukaiMessageController.SetMultiLineWindow(1);
			}
			AudienceYoukaiMessageController.SetActive(true);
		}
	}
	/// <summary>
	/// Builds the boss name display from the first delivered audience ID, so a boss stage needs at
	/// least one entry.
	/// </summary>
	private void CreateBossName()
	{
		BossNameCtlr = GetInstantiatedGoPrefabClass<BossNameController>( MusicGameBase.PrefabsForCloneNum.BossName );
		BossNameCtlr.gameObject.transform.SetParent(MainDrawCanvas.transform);
		// As first sibling it is drawn before the other children of the canvas, so they appear on
		// top of it.
		BossNameCtlr.gameObject.transform.SetAsFirstSibling();
		BossNameCtlr.Create(DeliveryAudienceYoukaiIds[0]);
	}

	/// <summary>
	/// Ends and releases the boss name display; the null check makes further calls do nothing.
	/// </summary>
	private void EndBossName()
	{
		//---
		// ボス名前演出
		//---
		if (BossNameCtlr != null)
		{
			BossNameCtlr.End();
			BossNameCtlr = null;
		}
	}
	/// <summary>
	/// Maps the judge result to a boss motion: Ng gives Bad, Ok gives Good, Normal gives Idle. Any
	/// other result maps to None and is ignored.
	/// </summary>
	private void SetBossReaction(ScoreCountResult result)
    {
        BossMotionType motionType = BossMotionType.None;
		// A result equal to the current motion, or a missing BossAnimator, also sends no trigger.
		if (result == ScoreCountResult.Ng)
        {
            motionType = BossMotionType.Bad;
        }
        else if(result == ScoreCountResult.Ok)
        {
            motionType = BossMotionType.Good;
        }
        else if (result == ScoreCountResult.Normal)
        {
            motionType = BossMotionType.Idle;
        }

        // 停止していなければ描画する
        if (BossAnimator != null && motionType != BossMotionType.None && motionType != CurrentBossMotionType)
        {
            // Only this path records CurrentBossMotionType.
            SetTriggerBossModel(motionType);
        }
    }

    /// <summary>
    /// ボスの動作指定
    /// </summary>
    private void SetTriggerBossModel(BossMotionType type)
	{
		// Outside a boss stage this does nothing and CurrentBossMotionType keeps its value.
		if (IsGuestBoss)
		{
			// The enum value is the index into BossMotionTrigger, so Idle (4) sends "Idle".
			BossController.SetTriggerAnim(this.BossMotionTrigger[(int)type]);
			CurrentBossMotionType = type;
		}
	}

	/// <summary>
	/// 煙エフェクトの生成
	/// </summary>
	private void CreateSmokeEffects()
	{
		// Fills only empty slots, so calling again does not duplicate smoke; each copy starts
		// inactive and the attack-mode opening destroys them.
		for (int i = 0; i < AudienceDispCountMax; i++)
		{
			if (SmokeEffects[i] == null)
			{
				// The prefab is loaded from Resources and instantiated once per empty slot.
				SmokeEffects[i] = Instantiate( Resources.Load<GameObject>( EffectPathRoot + Kemuri2PrefabName ) );
				SmokeEffects[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// 討伐モード用
	/// ターゲット妖怪のメダル読み込み
	/// </summary>
	private void LoadAudienceYoukaiMedals()
	{
		// 妖怪メダルResource読み込み
		AudienceYoukaiMedalList.Clear();
		// The list gets one entry per delivered audience ID, in the same order, and is cleared
		// first so a reload does not append.
		for (int i = 0; i < DeliveryAudienceYoukaiIds.Length; i++)
		{
			// The slot is added before its load, so the callback fills the audience's own index.
			AudienceYoukaiMedalList.Add(null);
			// The loop variable is copied so each callback writes its own slot. Capturing i itself
			// would give every callback the value i has after the loop.
			int index = i;
			// IDs of 0 or less load nothing, and their slot stays null.
			if (DeliveryAudienceYoukaiIds[i] > 0)
			{
				MasterData.AudienceYoukai audience = Database<MasterData.AudienceYoukai>.Get(DeliveryAudienceYoukaiIds[i]);

				Singleton<ImageDataManager>.Instance.Load( ImageDataManager.Category.GuestMedal, "GuestFace_" + audience.FileKeyword(), delegate ( Sprite sprite )
				{
					// The sprite arrives through the callback, so the slot stays null until it is
					// called.
					AudienceYoukaiMedalList[index] = sprite;
				} ) ;
			}
		}
	}

	//カメラ移動 ボス専用
	private void SetMoveCameraPlayEndAppear()
	{
		// Boss play-end camera: it sets MoveCameraDataPlayEndBoss, which moves for
		// ResultMoveCameraTime seconds.
		MoveCameraData cameraData = new MoveCameraData();
		cameraData = MoveCameraDataPlayEndBoss;
		SetMoveCamera(cameraData, true);
	}
}
