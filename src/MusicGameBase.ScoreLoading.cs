/*
 * Turns a text chart into a time-ordered list of MusicScore entries and plays that list back
 * against the BGM clock. InitMusicScore and LoadMusicScoreList pick and load the chart asset, and
 * CreateMusicScoreList parses it row by row into the normal or attack list. Each frame,
 * UpdateMusicScoreList moves several independent cursors over the same list, each with its own
 * lead time, to fire omens, buttons, appeal cues and stage gimmicks. DrawButtonOmen, CheckExTag
 * and the attack-button helpers hold the visual and boss state that those cursors drive.
 * ClearMusicScoreCounter and SkipMusicScoreList reset or realign the cursors.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 楽曲ゲーム基
/// </summary>
public abstract partial class MusicGameBase : UseSceneBase
{
	#region Method

	/// <summary>
	/// 雰囲気変え場面のカメラワーク設定を行う
	/// ※今のところユーザーキャラカメラで設定された位置に、相対的にカメラを動かす
	/// </summary>
	/// <param name="data">移動カメラのデータ</param>
	/// <param name="pos">ベースの座標</param>
	/// <param name="addPos">追加する座標</param>
	/// <param name="isSetStartPos">開始位置を調整して使うモードかどうか</param>
	protected void SetMoveCamera(MoveCameraData data, Vector3 pos, Vector3 addPos, bool isSetStartPos)
	{
		// Both camera points are the chart-relative position shifted by the base position plus the
		// extra offset. For example, a StartPos of (0,1,0) with pos (5,0,0) and addPos (0,0,2)
		// gives (5,1,2). The same shift is applied to the target.
		Vector3 startPos    = new Vector3();
		startPos            = data.StartPos + pos;
		startPos           += addPos;

		Vector3 targetPos   = new Vector3();
		targetPos           = data.TargetPos + pos;
		targetPos          += addPos;

		// Always drives the main camera. The references are passed so the overload can update the
		// cached camera and transform.
		SetMoveCamera(CameraKind.Main, ref MainCamera, ref MainCameraTransform,
			startPos, data.StartAngle, data.Fov,
			targetPos, data.TargetAngle, data.MoveTime, isSetStartPos);
	}

	/// <summary>
	/// Removing before adding keeps at most one entry per tag, as long as entries only go in
	/// through this method. A re-shown attack button replaces its old record instead of stacking.
	/// </summary>
	private void AddAtkButtonOmenList( MusicScore score )
	{
		RemoveAtkButtonOmenList( score.nTag );
		AtkButtonOmenList.Add( score );
	}

	/// <summary>
	/// Removes only the first match and stops right away, so the loop index is never used after the
	/// list shrinks.
	/// </summary>
	private void RemoveAtkButtonOmenList( int tag )
	{
		for( int i = 0;i < AtkButtonOmenList.Count;i ++ )
		{
			if( AtkButtonOmenList[ i ].nTag == tag )
			{
				AtkButtonOmenList.Remove( AtkButtonOmenList[ i ] );
				break;
			}
		}
	}

	/// <summary>
	/// Clears and restarts the live buttons before raising IsModeChangeSoon. While that flag is
	/// set, UpdateMusicScoreList skips all cursor work, so no new buttons appear during the switch.
	/// </summary>
	private void SetAppealWazaAttackMode( int charaNum )
	{
		RemoveCurrentButtonListForce();
		RestartButtonWork();
		InitAutoPerfect();

		IsModeChangeSoon = true;
		// charaNum indexes both DeliveryUserYoukais and ArtistYoukaiAppealParameters, so it must
		// be valid for both arrays.
		AppealWazaTapGaugeController.SetInputStart( 
			DeliveryUserYoukais[ charaNum ].appeal_level, 
			ArtistYoukaiAppealParameters[ charaNum ].AttackFunctionParameter() );
		HitPointGaugeAttackModeController.SetBaseAnimFlameOutIn(true);
	}

	/// <summary>
	/// 楽曲スコア読み込み（戻り値：成功）
	/// </summary>
	/// <param name="fullFolderPath">Full folder path.</param>
	/// <param name="isAtkMode">If set to <c>true</c> is atk mode.</param>
	protected bool InitMusicScore( string fullFolderPath, bool isAtkMode )
	{
		// Only these four slot counters are reset here. The Waza, Atk and AtkObj slot counters
		// carry on from earlier values, so their round-robin allocation continues across loads.
		TapCount     = 0;
		LongCount    = 0;
		ManyCount    = 0;
		FlickCount   = 0;

		// The chart file name is chosen by using CurrentDifficulty as an index into
		// MusicModeDataFileNames.
		return LoadMusicScoreList( fullFolderPath + "/" + LiveDefine.MusicModeDataFileNames[(int)CurrentDifficulty], isAtkMode );
	}

	/// <summary>
	/// 楽曲スコア読み込み
	/// </summary>
	/// <param name="fullPathfileName">Full pathfile name.</param>
	/// <param name="isAtkMode">If set to <c>true</c> is atk mode.</param>
	protected bool LoadMusicScoreList( string fullPathfileName, bool isAtkMode )
	{
		bool first = false;

		//ファイル読み込み
		TextAsset csvmusicscor = Resources.Load(fullPathfileName) as TextAsset;
		// If the asset is missing, the target list is not touched and false is returned. Any list
		// built earlier stays as it was.
		if (csvmusicscor != null)
		{
			StringReader reader = new StringReader(csvmusicscor.text);
			CreateMusicScoreList(reader, isAtkMode);
			first = true;
		}

		// The path is logged whether or not the load worked, which helps trace a failed Resources
		// path.
		Debug.Log("MusicDataFilePath = " + fullPathfileName);

		return first;
	}

	/// <summary>
	/// 楽曲スコアリストの作成
	/// </summary>
	/// <param name="reader">Reader.</param>
	/// <param name="isAtkMode">If set to <c>true</c> is atk mode.</param>
	protected void CreateMusicScoreList( StringReader reader, bool isAtkMode )
	{
		// Attack-mode charts go into MusicScoreListAtk and normal charts into MusicScoreList. Only
		// the chosen list is cleared and rebuilt.
		List<MusicScore> musicScoreList = isAtkMode ? MusicScoreListAtk : MusicScoreList;

		// This starts at the adjusted value that a raw time of 0 would have, so a first row at
		// time 0 does not trigger the reversed-time error below.
		int preEventTime = -LiveDefine.BgmEventTimeAdjust;
		bool allComment = false;	//複数行コメント有りのフラグ
		bool isWazaTag = false;
		// Counts groups of consecutive tag_Waza rows, not single rows. It goes up only when a
		// non-Waza row follows a Waza row.
		int wazaCount = 0;
		musicScoreList.Clear();

		// Each row has the form EventTime, tag, then the optional EventEnd, Xpos, Ypos and Angle
		// fields. For tag_SeRequest, the third field is the sound name instead.
		while (reader.Peek() > -1)
		{
			string aa1 = reader.ReadLine();
			string[] values = aa1.Split(',');
			if(0 < values.Length)
			{
				// The block-comment markers are checked only in the first field. A row holding
				// both markers ends up with the flag cleared, and a closing row is not skipped by
				// this flag alone.
				if(true == values[0].Contains("/*")) allComment = true;		//複数行コメント開始検知
				if(true == values[0].Contains("*/")) allComment = false;	//複数行コメント終了検知
			}

			// Rows with no comma have a single field and are ignored entirely, including blank
			// lines.
			if (1 < values.Length)
			{
				int idx = 0;
				if(true == values[idx].Contains("//") || true == allComment)
				{	//コメント行処理
					continue;
				}
				
				//空行処理
				if (values[idx] == string.Empty)
				{
					continue;
				}

				//データ入力
				MusicScore score = new MusicScore();
				score.Ring = null;

				int stopDecideEventTime = 0;
				// If the time does not parse, EventTime keeps its default value and an error is
				// logged. The row is still kept.
				GetIntValueFromString( ref score.EventTime, values[idx++], MusicDataTag.TagNone, score.EventTime, "EventTime" );
				score.EventTime -= LiveDefine.BgmEventTimeAdjust;
				score.ScoreRate  = 1.0f;

				//EventTimeの逆転は問題になるので、ここで問題を発見しやすくする
				if (preEventTime > score.EventTime)
				{
					// The cursors in UpdateMusicScoreList assume ascending times. A reversed row
					// is only logged here and is still stored in file order.
					Debug.LogError("Invalid EventTime Pre=" + preEventTime + ", now=" + score.EventTime);
				}
				preEventTime = score.EventTime;

				//雰囲気変え技ボタン処理
				if (values[idx] == "tag_Waza")
				{
					bool isWazaInvalid = false;
					// A Waza group beyond AppealWazaCountMax, or one switched off in
					// AppealWazaOnTable for the current GameManager AppealWazaCount, is turned
					// into a plain tap. isWazaTag is still set, so the dropped group is still
					// counted.
					if (wazaCount >= AppealWazaCountMax)
					{
						isWazaInvalid = true;
						if (!IsLiveAttackMode())
						{
							Debug.LogWarning("Invalid MusicData WazaMax Over");
						}
					}
					else
					{
						if (!AppealWazaOnTable[(int)Singleton<GameManager>.Instance.AppealWazaCount, wazaCount])
						{
							isWazaInvalid = true;
						}
					}
					if (isWazaInvalid)
					{
						values[idx] = "tag_Tap";
					}
					isWazaTag = true;
				}
				else
				{
					// For example, the rows Waza, Waza, Tap leave wazaCount at 0 for both Waza
					// rows and raise it to 1 at the Tap row, so both Waza rows check the same
					// table column.
					if (isWazaTag)
					{
						wazaCount ++;
					}
					isWazaTag = false;
				}

				//1行目
				bool isFlick = false;
				// An unknown tag string falls through the default case, logs an error, and keeps
				// this TagTap value.
				MusicDataTag tagName = MusicDataTag.TagTap;
				switch(values[idx++])
				{
				case "tag_Tap": 
					{
						// Button kinds take display slots round-robin. If TapMax were 3,
						// successive taps would get tags 0, 1, 2, 0 and so on, and a later tap
						// reuses a slot whose button has already been used.
						tagName = (MusicDataTag)TapCount;
						if( (++TapCount) >= TapMax )
						{
							TapCount = 0;
						}
						break;
					}
				case "tag_Waza": 
					{
						tagName = (MusicDataTag)(MusicDataTag.TagWaza + WazaCount);
						if( (++WazaCount) >= WazaMax )
						{
							WazaCount = 0;
						}
						break;
					}
				case "tag_Atk": 
					{
						tagName = (MusicDataTag)(MusicDataTag.TagAtk + AtkCount);
						if( (++AtkCount) >= AtkMax )
						{
							AtkCount = 0;
						}
						break;
					}
				case "tag_AtkObj": 
					{
						tagName = (MusicDataTag)(MusicDataTag.TagAtkObj + AtkObjCount);
						if( (++AtkObjCount) >= AtkObjMax )
						{
							AtkObjCount = 0;
						}
						break;
					}
				case "tag_Long": 
					{
						tagName = (MusicDataTag)(MusicDataTag.TagLong + LongCount);
						if( (++LongCount) >= LongMax )
						{
							LongCount = 0;
						}
						// Long, many and flick rows record a judge duration. It is used below when
						// a row gives no EventEnd after its EventTime.
						stopDecideEventTime = JudgeLongEnd;
						break;
					}
				case "tag_Many": 
					{
						tagName = (MusicDataTag)(MusicDataTag.TagMany + ManyCount);
						if( (++ManyCount) >= ManyMax )
						{
							ManyCount = 0;
						}
						stopDecideEventTime = JudgeManyEnd;
						break;
					}
				case "tag_Flick": 
					{
						tagName = (MusicDataTag)(MusicDataTag.TagFlick + FlickCount);
						if( (++FlickCount) >= FlickMax )
						{
							FlickCount = 0;
						}
						stopDecideEventTime = JudgeFlickEnd;
						isFlick = true;
						break;
					}
				case "tag_SeRequest":
					{
						tagName = MusicDataTag.TagSeRequest;
						break;
					}
				case "tag_NumberReset":
					{
						tagName = MusicDataTag.TagNumberReset;
						break;
					}
				case "tag_GimmickPrep":
					{
						tagName = MusicDataTag.TagGimmickPrep;
						break;
					}
				case "tag_GimmickStart":
					{
						tagName = MusicDataTag.TagGimmickStart;
						break;
					}
				case "tag_GimmickEnd":
					{
						tagName = MusicDataTag.TagGimmickEnd;
						break;
					}
				case "tag_SpecificPlayStart":
					{
						tagName = MusicDataTag.TagSpecificPlayStart;
						break;
					}
				case "tag_SpecificPlayEnd":
					{
						tagName = MusicDataTag.TagSpecificPlayEnd;
						break;
					}
				case "tag_WarningPlayStart":
					{
						tagName = MusicDataTag.TagWarningPlayStart;
						break;
					}
				case "tag_WarningPlayEnd":
					{
						tagName = MusicDataTag.TagWarningPlayEnd;
						break;
					}
				case "tag_AreaChange":
					{
						tagName = MusicDataTag.TagAreaChange;
						break;
					}
				default:
					{
						Debug.LogError( "Invalid Data EventTime=" + score.EventTime + ", tag=" + values[idx - 1] );
						break;
					}
				}

				// Control tags such as gimmicks and warnings get no slot counter. They keep a
				// fixed tag, and CheckExTag acts on them at playback.
				score.SetTag( tagName );


				if( tagName != MusicDataTag.TagSeRequest )
				{
					// Each optional field is read only when present and non-empty. The
					// pre-increment keeps idx on its column even when a field is skipped.
					if (values.Length > idx && values[idx] != string.Empty)
					{
						GetIntValueFromString( ref score.EventEnd, values[idx], tagName, score.EventTime, "EventEnd" );
						
						if(true == isFlick)
						{	//フリックの場合、一定以下の入力時間制限の場合は猶予入力時間を設定する
							// For example, with EventTime 1000, EventEnd 1050 and
							// FlickInputTimeLimitMin 100, the window is 50, so EventEnd becomes
							// 1100. This is applied only when an EventEnd field exists.
							int inputTimeLimit = score.EventEnd - score.EventTime;
							if(inputTimeLimit < FlickInputTimeLimitMin)
							{
								score.EventEnd = score.EventTime + FlickInputTimeLimitMin;
							}
						}
					}

					if (values.Length > ++idx && values[idx] != string.Empty)
					{
						GetIntValueFromString( ref score.Xpos, values[idx], tagName, score.EventTime, "Xpos" );
					}

					if (values.Length > ++idx && values[idx] != string.Empty)
					{
						GetIntValueFromString( ref score.Ypos, values[idx], tagName, score.EventTime, "Ypos" );
						if( !IsLiveAttackMode() )
						{
							// Outside attack mode, chart Y positions are scaled and rounded. For
							// example, 200 with a factor of 0.9 becomes 180.
							score.Ypos = Mathf.RoundToInt( score.Ypos * TapButtonAdjustPosY );
						}
					}

					if (values.Length > ++idx && values[idx] != string.Empty)
					{
						GetIntValueFromString( ref score.Angle, values[idx], tagName, score.EventTime, "Angle" );
					}

					// When EventEnd is missing or not after EventTime, a long, many or flick row
					// gets EventTime plus its judge duration. For example, a long at 5000 with
					// JudgeLongEnd 800 ends at 5800.
					if( 0 < stopDecideEventTime && score.EventEnd <= score.EventTime )
					{//EventEndが無い場合で掴み系の場合、判定時間で予め判定終了位置を保持しておく
						score.EventEnd = score.EventTime + stopDecideEventTime;
					}
				}
				else
				{
					if (values.Length > idx && values[idx] != string.Empty)
					{
						// A sound request stores only its name. It is played when CheckExTag
						// reaches the entry.
						score.SeRequestName = values[idx];
					}
				}

				// Tags TagWaza-5 through TagWaza-1 (the dummy tags 50 to 54) are never added to the
				// list; everything else is stored.
				if((int)MusicDataTag.TagWaza - 5 > (int)tagName || (int)tagName > (int)MusicDataTag.TagWaza - 1)
				{
					musicScoreList.Add(score);
				}
			}	// end of length check
		}		// end of read line while
	}

	protected List<MusicScore> GetMusicScoreList()
	{
		// Chooses the list by IsLiveNormal, while loading chooses by isAtkMode. The two must agree
		// for playback to read the list that was filled.
		List<MusicScore> musicScoreList = IsLiveNormal() ? MusicScoreList : MusicScoreListAtk;
		return musicScoreList;
	}
	protected bool UpdateMusicScoreList( bool isForceTerminate = false )
	{
		// All cursor work is frozen while a mode change is pending. The BGM-end and game-over
		// checks below still run.
		if( !IsModeChangeSoon )
		{
			List<MusicScore> musicScoreList = GetMusicScoreList();

			// The three warning cursors run only for a guest boss in live attack mode. They use
			// their own lead times and can pause omen drawing through TagExeSkipTimer.
			if( IsLiveAttackMode() && IsGuestBoss )
			{
				if( TagExeSkipTimer > 0.0f )
				{
					TagExeSkipTimer -= Time.deltaTime;
				}
				// Every cursor below moves at most one entry per call. Several entries with the
				// same time are therefore handled on successive calls, and each cursor depends on
				// the list being sorted by EventTime.
				if( MusicScoreCounterWarningPlayStartBefore < musicScoreList.Count )
				{
					MusicScore scoreWarningPlayStart = musicScoreList[ MusicScoreCounterWarningPlayStartBefore ];
					if( ( scoreWarningPlayStart.EventTime - WarningPlayStartBeforeJudgeTime ) <= GetBgmTimeThis() )
					{
						if( scoreWarningPlayStart.nTag == (int)MusicDataTag.TagWarningPlayStart )
						{
							// Starting the skip timer and hiding the pending attack omens means
							// omens reached while it runs are passed over and never drawn.
							TagExeSkipTimer = WarningPlayStartBeforeSkipTime;
							SetActiveFalseAtkButtonOmen();
						}
						MusicScoreCounterWarningPlayStartBefore ++;
					}
				}
				if( MusicScoreCounterWarningPlayStart < musicScoreList.Count )
				{
					MusicScore scoreWarningPlayStart = musicScoreList[ MusicScoreCounterWarningPlayStart ];
					if( scoreWarningPlayStart.EventTime <= GetBgmTimeThis() )
					{
						if( scoreWarningPlayStart.nTag == (int)MusicDataTag.TagWarningPlayStart )
						{
							// Only records the warning here. It runs further down once appeal and
							// game-end states allow, and if they do not, it stays pending and is
							// retried on later calls.
							IsWarningPlayStart = true;
							WarningPlayStartEndTime = scoreWarningPlayStart.EventEnd;
							WarningPlayXpos = scoreWarningPlayStart.Xpos;
							WarningPlayYpos = scoreWarningPlayStart.Ypos;
						}
						MusicScoreCounterWarningPlayStart ++;
					}
				}
				if( MusicScoreCounterWarningPlayEnd < musicScoreList.Count )
				{
					MusicScore scoreWarningPlayEnd = musicScoreList[ MusicScoreCounterWarningPlayEnd ];
					if( ( scoreWarningPlayEnd.EventTime - WarningPlayEndBeforeJudgeTime ) <= GetBgmTimeThis() )
					{
						if( scoreWarningPlayEnd.nTag == (int)MusicDataTag.TagWarningPlayEnd )
						{
							TagExeSkipTimer = WarningPlayEndBeforeSkipTime;
							SetActiveFalseAtkButtonOmen();
						}
						MusicScoreCounterWarningPlayEnd ++;
					}
				}
				
				if( true == IsWarningPlayStart && false == IsAppealWaza && false == IsGameOver() && false == IsGameClear() )
				{
					IsWarningPlayStart = false;
					TagExeSkipTimer = WarningPlayStartSkipTime;

					SetWarningPlayStart( (int)GetBgmTimeThis(), WarningPlayStartEndTime, WarningPlayXpos, WarningPlayYpos );
				}
			}
			if( MusicScoreCounterWaza < musicScoreList.Count )
			{
				MusicScore scoreWaza = musicScoreList[ MusicScoreCounterWaza ];
				// Appeal cues are checked WazaBeforeJudgeTime ahead of the entry time. Non-Waza
				// entries just move this cursor on.
				if( ( scoreWaza.EventTime - WazaBeforeJudgeTime ) <= GetBgmTimeThis() )
				{
					if( IsTagWaza( scoreWaza.nTag ) )
					{
						SetBeforeAppeal();
					}
					MusicScoreCounterWaza ++;
				}
			}
			if( MusicScoreCounterOmen < musicScoreList.Count )
			{
				MusicScore scoreOmen = musicScoreList[MusicScoreCounterOmen];
				// Omens lead the hit time by ButtonAppearTime plus the user's ButtonOmenTime. The
				// same sum times 0.001 is later used as a WaitForSeconds delay, so score times are
				// handled as milliseconds.
				if( ( scoreOmen.EventTime - ( ButtonAppearTime + Singleton<GameManager>.Instance.ButtonOmenTime ) ) <= GetBgmTimeThis() )
				{
					// While TagExeSkipTimer is positive, the cursor still moves on, so those omens
					// are dropped rather than delayed.
					if( IsTagButton( scoreOmen.nTag ) && TagExeSkipTimer <= 0.0f )
					{
						DrawButtonOmen( scoreOmen, ( ButtonAppearTime + Singleton<GameManager>.Instance.ButtonOmenTime ) * 0.001f );
					}
					MusicScoreCounterOmen ++;
				}
			}
			if( MusicScoreCounter < musicScoreList.Count )
			{
				MusicScore score = musicScoreList[ MusicScoreCounter ];
				if( ( score.EventTime - ButtonAppearTime ) <= GetBgmTimeThis() )
				{
					// Control tags are handled inside CheckExTag and never become live buttons.
					if( !CheckExTag( score ) )
					{
						AddCurrentButtonList( score );
					}
					
					MusicScoreCounter ++;
				}
			}
			if( MusicScoreCounterStart < musicScoreList.Count )
			{
				MusicScore scoreStart = musicScoreList[ MusicScoreCounterStart ];
				// This cursor fires at the exact event time. It triggers the stage gimmick tap for
				// button entries only.
				if( scoreStart.EventTime <= GetBgmTimeThis() )
				{
					if( IsTagButton( scoreStart.nTag ) )
					{
						SetStageGimmickTap();
					}
					MusicScoreCounterStart ++;
				}
			}

			// Attack omens that are already shown are re-skinned every frame, because whether a
			// character can fire a waza and the boss warning state can change while the omen is
			// visible.
			for( int i = 0;i < AtkButtonOmenList.Count;i ++ )
			{
				MusicScore score = AtkButtonOmenList[ i ];
				if( IsTagAtk( score.nTag ) )
				{
					int index = GetTagAtkIndex( score.nTag );
					int nChara = AtkButtonCharaNums[ index ];
					if( GetIsArtistChara( nChara ) )
					{
						Sprite tapSprite = IsGuestBoss ? SpriteAtkOffBoss : SpriteAtkOff;
						if( !IsBossWarningPlay() )
						{
							bool isWazaFireable = GetIsWazaFireable( nChara );
							if( isWazaFireable )
							{
								tapSprite = SpriteAtkAppealOff;
							}
							else
							{
								if( true == IsGuestBoss && true == score.IsSameTime )
								{
									tapSprite = SpriteAtkOffSameTimeBoss;
								}
							}
						}
						ImageTapBases[ score.nTag ].sprite = tapSprite;
					}
				}
			}
		}

		
		bool isBgmEnd = false;
		// The natural BGM end counts only in normal mode and outside the appeal-result attack
		// mode.
		if( IsPlayingBgmEnd() && CurrentMusicMode == MusicMode.Normal && !IsAppealResultAttackMode )
		{
			Debug.Log( "### BgmEndTime=" + GetBgmTimeThis() );
			StartCoroutine( SetStageGimmick(StageGimmickType.EndingAfter) );
			isBgmEnd = true;
		}

		// プレイ終了
		if( IsGameOver() || GetIsGameClearAttackMode() || isForceTerminate )
		{
			if( CurrentMusicMode == MusicMode.Normal && !IsAppealResultAttackMode )
			{
				StartCoroutine( CoStopBgmFadeVolume() );
				StopSe();
				EndBeforeAppeal();

				StartCoroutine( SetStageGimmick(StageGimmickType.EndingAfter) );

				isBgmEnd = true;
			}
		}

		// The boss area check runs on every call, even while a mode change is pending.
		CheckBossAreaChange();

		return isBgmEnd;
	}

	/// <summary>
	/// 楽曲スコアカウンターのクリア
	/// </summary>
	protected void ClearMusicScoreCounter()
	{
		// Resets the four playback cursors and the tap, long, many and flick slot counters. The
		// warning cursors and the Waza and Atk slot counters are not touched here.
		MusicScoreCounter      = 0;
		MusicScoreCounterOmen  = 0;
		MusicScoreCounterWaza  = 0;
		MusicScoreCounterStart = 0;
		TapCount               = 0;
		LongCount              = 0;
		ManyCount              = 0;
		FlickCount             = 0;
		EventTimePreTapAndFlick = 0;
		TagPreTapAndFlick      = 0;
		EventTimePreLong	   = 0;
		TagPreLong			   = 0;
		StopLoopSeLongDown();
	}

	/// <summary>
	/// ボスの攻撃結果を取得して攻撃モーションをコールする
	/// </summary>
	/// <param name="omenAdjustTime">ボタンが攻撃コマンド開始するのを待つ時間</param>
	/// <returns>The call boss attack motion.</returns>
	private IEnumerator CoCallBossAttackMotion( MusicScore score, float omenAdjustTime )
	{
		// The boss motion has to start GetAttackPrecedenceTime before the button is due. For
		// example, a 1.5 second omen with a 0.5 second lead waits 1.0 second, then attacks.
		float waitTime = omenAdjustTime - BossController.GetAttackPrecedenceTime();
		if( 0.0f < waitTime )
		{
			yield return new WaitForSeconds( waitTime );

			SetBeforeAttackButtonBossWarningPlay( score.nTag );
		}
		else
		{
			// If the lead is as long as the omen or longer, no attack is started and only a
			// warning is logged.
			Debug.LogWarning( "Invalid time, omenAdjustTime = " + omenAdjustTime + ", GetAttackPrecedenceTime = " + BossController.GetAttackPrecedenceTime() );
		}

		yield break;
	}

	/// <summary>
	/// 対象が攻撃ボタン予兆リストに存在するか
	/// </summary>
	/// <returns><c>true</c> if this instance is atk button omen the specified tag; otherwise, <c>false</c>.</returns>
	/// <param name="tag">Tag.</param>
	private bool IsAtkButtonOmen( int tag )
	{
		bool isExist = false;
		// A linear search by tag. The list holds only the attack omens that are currently pending.
		foreach( MusicScore score in AtkButtonOmenList )
		{
			if( tag == score.nTag )
			{
				isExist = true;
				break;
			}
		}

		return isExist;
	}

	/// <summary>
	/// 攻撃ボタンのアクティブオフにする
	/// </summary>
	private void SetActiveFalseAtkButtonOmen()
	{
		foreach( MusicScore score in AtkButtonOmenList )
		{
			// Hides each pending attack button by its tag's image before the list is emptied, so
			// no shown omen is left without its record.
			ImageTapBases[ score.nTag ].gameObject.SetActive( false );
		}
		
		AtkButtonOmenList.Clear();
	}

	/// <summary>
	/// 雰囲気変えボタンを押していないボタンの開始時間をスキップする
	/// </summary>
	protected void SkipMusicScoreList()
	{
		// Moves the main cursor past every entry whose omen time has already passed. This stops at
		// the first entry still in the future, or at the end of the list.
		List<MusicScore> musicScoreList = GetMusicScoreList();
		MusicScoreCounter = 0;
		while( true )
		{
			if( MusicScoreCounter < musicScoreList.Count )
			{
				MusicScore score = musicScoreList[ MusicScoreCounter ];
				if( ( score.EventTime - ( ButtonAppearTime + Singleton<GameManager>.Instance.ButtonOmenTime ) ) <= GetBgmTimeThis() )
				{
					MusicScoreCounter ++;
				}
				else
				{
					break;
				}
			}
			else
			{
				break;
			}
		}

		// All four cursors are lined up on one index. Skipped entries never get an omen, a button,
		// an appeal cue or a gimmick tap.
		MusicScoreCounterWaza = MusicScoreCounterOmen = MusicScoreCounterStart = MusicScoreCounter;
	}

	/// <summary>
	/// BGM再生終了したかのチェック
	/// </summary>
	/// <returns><c>true</c>, if playing bgm end was ised, <c>false</c> otherwise.</returns>
	private bool IsPlayingBgmEnd()
	{
		return IsBgmEnd();
	}

	/// <summary>
	/// かけ声設定
	/// </summary>
	private void SetBeforeAppeal()
	{
		// At double speed the call is ignored, so no appeal cue starts.
		if( SpeedingUp )
		{//倍速時は実行しない
			return ;
		}

		MusicScore nextWazaScore = GetMusicScoreNextWaza(-1);
		// The cue starts only when GetMusicScoreNextWaza(-1) returns null or a non-Waza entry, and
		// no cue or appeal is already running. The handle is kept so EndBeforeAppeal can stop it.
		if (nextWazaScore == null || !IsTagWaza(nextWazaScore.nTag))
		{
			if (!IsBeforeAppeal && !IsAppealWaza)
			{
				IsBeforeAppeal = true;
				coroutineBeforeAppeal = CoSetBeforeAppeal();
				StartCoroutine(coroutineBeforeAppeal);
			}
			else
			{
				Debug.LogWarning("Invalid WazaButton StartTime, BeforeAppealFlag = " + IsBeforeAppeal + ", IsAppealWaza = " + IsAppealWaza);
			}
		}
	}

	/// <summary>
	/// ボスの攻撃動作を呼び出す
	/// </summary>
	private void SetBeforeAttackButtonBossWarningPlay( int tag )
	{
		// Non-attack tags are ignored. The character comes from AtkButtonCharaNums at the slot
		// index.
		if( IsTagAtk( tag ) )
		{
			int index = GetTagAtkIndex( tag );
			int nChara = AtkButtonCharaNums[ index ];

			BossController.Attack( nChara );
		}
	}

	/// <summary>
	/// 雰囲気変えのかけ声を終了
	/// </summary>
	private void EndBeforeAppeal()
	{
		// Does nothing unless a cue is running. It stops the coroutine, switches off the effect,
		// and returns the camera and music modes to Normal.
		if (IsBeforeAppeal)
		{
			StopCoroutine(coroutineBeforeAppeal);
			AppealController.SetBeforeAppealEffect(IntensivelineIndex, false);
			CameraMode = eCameraMode.Normal;
			CurrentMusicMode = MusicMode.Normal;
			IsBeforeAppeal = false;
		}
	}

	/// <summary>
	/// ボタン予兆の描画
	/// </summary>
	/// <param name="score">Score.</param>
	private void DrawButtonOmen( MusicScore score, float omenAdjustTime )
	{
		// The following omen entry is used to decide whether this button shares its moment with
		// the next one.
		MusicScore nextOmenScore = GetMusicScoreNextOmen(1);
		if ( IsTagTap( score.nTag ) || IsTagAtk( score.nTag ) || IsTagWaza( score.nTag ) || IsTagFlick( score.nTag ) )
		{
			DrawButtonOmenControllers[ score.nTag ].StartOmen( Singleton<GameManager>.Instance.ButtonOmenTime );

			//同時譜面の判定
			bool isSameTime = false;
			// For example, with ButtonSameTimeLag 50: a button 30 after the previous omen is
			// same-time. A button 1000 after is same-time only if the next omen comes less than 50
			// after it.
			if( ButtonSameTimeLag <= ( score.EventTime - SameTimeEventTime ) )
			{
				if( nextOmenScore != null && ( ( score.EventTime + ButtonSameTimeLag ) > nextOmenScore.EventTime ) )
				{
					isSameTime = true;
				}
			}
			else
			{
				isSameTime = true;
			}

			SameTimeEventTime = score.EventTime;
			score.IsSameTime = isSameTime;
			if( IsTagTap( score.nTag ) )
			{
				Sprite tapSprite = isSameTime ? SpriteTapOffSameTime : SpriteTapOff;
				ImageTapBases[ score.nTag ].sprite = tapSprite;
			}
			else if( IsTagAtk( score.nTag ) )
			{
				// The boss base sprite is used for any same-time attack button or any guest boss.
				// It may be replaced by the appeal or audience sprite below.
				Sprite tapSprite = !isSameTime && !IsGuestBoss ? SpriteAtkOff : SpriteAtkOffBoss;
				int index = GetTagAtkIndex( score.nTag );
				// An invalid character number leaves the button without marks or setup, and it
				// shows only the base sprite chosen above.
				int atkButtonCharaNum = GetAtkButtonCharaNumber( ref score, false );
				if( !GetIsInvalidCharaNumber(atkButtonCharaNum) )
				{
					Sprite tapMarkSprite = !IsGuestBoss ? SpriteAtkOffMark : SpriteAtkOffMarkBoss;
					AtkButtonControllers[ index ].SetMarkSprites( tapMarkSprite );
					
					InitAtkButton( index, atkButtonCharaNum );
					if( GetIsArtistChara( atkButtonCharaNum ) )
					{
						bool isWazaFireable = GetIsWazaFireable( AtkButtonCharaNums[ index ] );
						if( isWazaFireable )
						{
							tapSprite = SpriteAtkAppealOff;
						}
						else
						{
							if( true == IsGuestBoss)
							{
								if( false == IsBossWarningPlay() && true == score.IsSameTime )
								{
									tapSprite = SpriteAtkOffSameTimeBoss;
								}
							}
						}

						AtkButtonControllers[ index ].SetOmen( atkButtonCharaNum, GetIsPanelMove( atkButtonCharaNum, true, true ), GetIsPanelAffinity( atkButtonCharaNum ), 
							tapMarkSprite, SpriteAtkAffinityOffMark, SpriteAtkAppealOffMark, isWazaFireable );

						// Only artist-character attack buttons are tracked for the per-frame
						// re-skin in UpdateMusicScoreList.
						AddAtkButtonOmenList( score );

						if( true == IsGuestBoss && true == IsBossWarningPlay() )
						{//ボスの攻撃ボタンの攻撃モーションを呼び出す
							//ボタン予兆の間に攻撃するため、omenAdjustTimeの時間を減算して調整していく
							StartCoroutine( CoCallBossAttackMotion( score, omenAdjustTime ) );
						}
					}
					else
					{
						// Audience attack buttons hide the affinity and move marks and never count
						// as waza-fireable.
						tapSprite = SpriteAtkAudienceOff;
						// お客表示ならアフィニティと移動マークは表示しない
						AtkButtonControllers[ index ].SetOmen( atkButtonCharaNum, AtkButtonController.IsActiveFalses, AtkButtonController.IsActiveFalses, 
							tapMarkSprite, SpriteAtkAffinityOffMark, SpriteAtkAppealOffMark, false );

						// アフィニティに応じたお客さんのリアクション
						AudienceManager.SetAttackAudience( GetAudienceCharaIndex( atkButtonCharaNum ) );
					}
				}
				
				ImageTapBases[ score.nTag ].sprite = tapSprite;
			}
			else if( IsTagLong( score.nTag ) )
			{
			}
			else if( IsTagFlick( score.nTag ) )
			{
				Sprite tapSprite = isSameTime ? SpriteFlickOffs[ 1 ] : SpriteFlickOffs[ 0 ];
				ImageTapBases[ score.nTag ].sprite = tapSprite;
			}
			else if( IsTagWaza( score.nTag ) )
			{
				// Resets the waza button scale before it is shown again.
				ImageTapButtonWazas[ GetTagWazaIndex( score.nTag ) ].gameObject.transform.localScale = Vector3.one;
			}

			SetImageTrans( ImageTapBases[ score.nTag ], score.Xpos, score.Ypos, score.Angle );
			SetActiveTrueButtonOnly( ImageTapBases[ score.nTag ] );

			if( IsTagFlick(score.nTag) )
			{
				Vector3 rrr = ImageTapBases[score.nTag].rectTransform.eulerAngles;
				// Counter-rotates the flick number by the button's Z angle so the digit stays
				// upright.
				FlickNumberBases[GetTagFlickIndex(score.nTag)].transform.localEulerAngles = new Vector3(0f, 0f, 360f - rrr.z);
			}

			SetTapBaseAsFirstSibling( score.nTag );
		}
		else if( IsTagAtkObj(score.nTag) )
		{
			int tag = score.nTag;
			
			// For a flick boss object, nTag is swapped to a flick slot for the drawing calls and
			// put back afterwards. The omen list always stores the original AtkObj tag.
			if( true == IsAtkObjFlick() )
			{
				score.nTag = GetTagAtkObjFlickIndex( score.nTag );
				score.EventEnd = score.EventTime + BossObjFlickEndBaseTime;
				// The direction comes from the front of the AtkObjDirections queue, which is used
				// up one per omen, and only if it indexes AtkObjFrickAngles.
				if( 0 < AtkObjDirections.Count && 0 <= (int)AtkObjDirections[ 0 ] && (int)AtkObjDirections[ 0 ] < AtkObjFrickAngles.Length )
				{
					score.Angle = AtkObjFrickAngles[ (int)AtkObjDirections[ 0 ] ];
					AtkObjDirections.RemoveAt( 0 );
				}
				else
				{
					Debug.LogWarning( "Invalid AtkObjDirections count = " + AtkObjDirections.Count );

					// When the queue is empty, the fallback is Up, or Down when the first
					// AtkObjList entry has a y of exactly 0.
					BossObjectBase.FlickDirection dir = BossObjectBase.FlickDirection.Up;
					if( 0 < AtkObjList.Count )
					{
						if( AtkObjList[ 0 ].y == 0.0f )
						{
							dir = BossObjectBase.FlickDirection.Down;
						}
					}
					score.Angle = AtkObjFrickAngles[ (int)dir ];
				}
			}
			if( true == SetPosAtkObjButton( ref score ) )
			{
				DrawButtonOmenControllers[ score.nTag ].StartOmen( Singleton<GameManager>.Instance.ButtonOmenTime );
				ImageTapBases[ score.nTag ].sprite = IsAtkObjFlick() ? SpriteFlickOffs[0] : SpriteAtkObjOff;

				SetImageTrans( ImageTapBases[ score.nTag ], score.Xpos, score.Ypos, score.Angle );
				SetActiveTrueButtonOnly( ImageTapBases[ score.nTag ] );

				SetTapBaseAsFirstSibling( score.nTag );

				score.nTag = tag;
				AddAtkButtonOmenList( score );
			}
			// The original tag is also restored when placement fails, so the list entry is never
			// left holding the flick slot.
			score.nTag = tag;
		}

		if( true == IsTagTap( score.nTag ) || true == IsTagWaza( score.nTag ) || true == IsTagFlick( score.nTag ) || true == IsTagLong( score.nTag ) || true == IsTagMany( score.nTag ) )
		{
			// The displayed number goes up only when this button is at least ButtonSameTimeLag
			// after the last numbered one. Buttons at the same moment share a number, and it wraps
			// to 0 on reaching ModelIdKabukiroid.
			if( ButtonNumberEventTime + ButtonSameTimeLag <= score.EventTime )
			{
				if( ( ++ButtonNumber ) >= ModelIdKabukiroid ) {
					ButtonNumber = 0;
				}
			}
			ButtonNumberEventTime = score.EventTime;

			// Numbers 1 to 9 use the single-digit image. Zero and 10 or more use the two-digit
			// pair, so 12 shows 1 and 2 and 0 shows two zero digits. Clearing the single sprite
			// marks which form is in use.
			if( ButtonNumber != 0 && ButtonNumber < 10 ) {
				SetActiveOmenNumberInit( score.nTag, true, false, false );
				ImageTapNumbers[ score.nTag ].sprite = SpriteButtonNumbers[ ButtonNumber ];
			} else {
				SetActiveOmenNumberInit( score.nTag, false, true, true );
				ImageTapNumbers[ score.nTag ].sprite = null;
				ImageTapNumberTens[ score.nTag ].sprite = SpriteButtonNumbers[ ButtonNumber / 10 ];
				ImageTapNumberOnes[ score.nTag ].sprite = SpriteButtonNumbers[ ButtonNumber % 10 ];
			}

			// When the number setting is off, every digit image is hidden, although the sprites
			// are still assigned.
			if( !Singleton<GameManager>.Instance.ButtonOmenNumber )
			{
				SetActiveOmenNumberInit( score.nTag, false, false, false );
			}
		}
	}

	/// <summary>
	/// 攻撃ボタンのボスかどうか マーク部分のスプライト変更
	/// </summary>
	/// <param name="score">Score.</param>
	private void UpdateAtkButtonMarks( MusicScore score )
	{
		// Uses the character already stored for this slot. Audience buttons are left unchanged.
		int index = GetTagAtkIndex( score.nTag );
		int atkButtonCharaNum = AtkButtonCharaNums[ index ];
		if( GetIsArtistChara( atkButtonCharaNum ) )
		{
			bool isWazaFireable = GetIsWazaFireable( atkButtonCharaNum );
			AtkButtonControllers[ index ].SetActiveMarks( GetIsPanelMove( atkButtonCharaNum, true, true ), GetIsPanelAffinity( atkButtonCharaNum ), isWazaFireable );

			//攻撃ボタンの効果光下地スプライトの切り替え
			Sprite[] atkButtonEffectSprites = IsGuestBoss ? SpriteBlueRings : SpriteRedRings;
			// A fireable waza overrides the boss and non-boss ring choices. For a guest boss, a
			// same-time button outside the warning phase gets its own ring set.
			if( isWazaFireable )
			{
				atkButtonEffectSprites = SpriteAttackModeAppealRings;
			}
			else
			{
				if( IsGuestBoss )
				{
					if( false == IsBossWarningPlay() && true == score.IsSameTime )
					{
						atkButtonEffectSprites = SpriteBlueRingsBossSametime;
					}
					else
					{
						atkButtonEffectSprites = SpriteBlueRingsBoss;
					}
				}
			}

			if( null != AtkButtonTapEffectController[ index ] )
			{
				AtkButtonTapEffectController[ index ].SetSpriteRings( atkButtonEffectSprites );
			}
		}
	}

	/// <summary>
	/// 楽曲スコアオブジェクトの番号のアクティブ初期化
	/// </summary>
	/// <param name="tag">Tag.</param>
	/// <param name="isNumber">If set to <c>true</c> is number.</param>
	/// <param name="isNumberTen">If set to <c>true</c> is number ten.</param>
	/// <param name="isNumberOne">If set to <c>true</c> is number one.</param>
	private void SetActiveOmenNumberInit( int tag, bool isNumber, bool isNumberTen, bool isNumberOne )
	{
		ImageTapNumbers[ tag ].gameObject.SetActive( isNumber );
		ImageTapNumberTens[ tag ].gameObject.SetActive( isNumberTen );
		ImageTapNumberOnes[ tag ].gameObject.SetActive( isNumberOne );
	}

	/// <summary>
	/// 楽曲スコアオブジェクトの番号のアクティブ
	/// </summary>
	/// <param name="tag">Tag.</param>
	private void SetActiveOmenNumber( int tag )
	{
		// Chooses what to show from whether the single-digit sprite is set, which DrawButtonOmen
		// clears for two-digit numbers.
		if( !Singleton<GameManager>.Instance.ButtonOmenNumber )
		{
			if( null != ImageTapNumbers[ tag ].sprite )
			{
				ImageTapNumbers[ tag ].gameObject.SetActive( true );
			}
			else
			{
				ImageTapNumberTens[ tag ].gameObject.SetActive( true );
				ImageTapNumberOnes[ tag ].gameObject.SetActive( true );
			}
		}
	}

	/// <summary>
	/// 文字を数値へ変換して取得する
	/// </summary>
	/// <param name="outParam">Out parameter.</param>
	/// <param name="strValue">String value.</param>
	/// <param name="tag">Tag.</param>
	/// <param name="eventTime">Event time.</param>
	/// <param name="strParamName">Param name.</param>
	private void GetIntValueFromString( ref int outParam, string strValue, MusicDataTag tag, int eventTime, string strParamName )
	{
		int value;
		// On a parse failure, outParam keeps its previous value, so the caller's default stays in
		// place.
		if( int.TryParse( strValue, out value ) )
		{
			outParam = value;
		}
		else
		{
			// TagNone marks a failure before the tag is known, so the log then leaves out the tag
			// and time.
			if( MusicDataTag.TagNone != tag )
			{
				Debug.LogError( "Invalid Data Tag=" + tag + ", EventTime=" + eventTime + ", " + strParamName + "=" + strValue );
			}
			else
			{
				Debug.LogError( "Invalid Data " + strParamName + "=" + strValue );
			}
		}
	}
	/// <summary>
	/// A simpler overload that logs only the parameter name and the raw text on failure.
	/// </summary>
	private void GetIntValueFromString( ref int outParam, string strValue, string paramName )
	{
		int value;
		if( int.TryParse( strValue, out value ) )
		{
			outParam = value;
		}
		else
		{
			Debug.LogError( "Invalid Data =" + paramName + "Value=" + strValue );
		}
	}
	/// <summary>
	/// 拡張されたロジックを展開する
	/// </summary>
	/// <returns><c>true</c>, if ex tag was checked, <c>false</c> otherwise.</returns>
	/// <param name="score">Score.</param>
	private bool CheckExTag( MusicScore score )
	{
		bool isIvalid = false;
		// Returning true tells UpdateMusicScoreList not to add the entry as a live button. Tags
		// that reach no branch return false and become buttons.
		if( score.nTag == ModelIdKabukiroid )
		{
			// An entry whose tag equals ModelIdKabukiroid plays the sound named in its
			// SeRequestName column.
			PlaySeDetermine( score.SeRequestName );
			isIvalid = true;
		}
		else if( score.nTag == ModelIdGalactalian )
		{
			isIvalid = true;
		}
		else if( score.nTag == (int)MusicDataTag.TagGimmickPrep )
		{
			StartCoroutine( SetStageGimmick(StageGimmickType.ScoreResultBefore) );
			isIvalid = true;
		}
		else if( score.nTag == (int)MusicDataTag.TagGimmickStart )
		{
			StartCoroutine( SetStageGimmick(StageGimmickType.ScoreResult) );
			isIvalid = true;
		}
		else if( score.nTag == (int)MusicDataTag.TagGimmickEnd )
		{
			StartCoroutine( SetStageGimmick(StageGimmickType.Ending) );
			isIvalid = true;
		}
		else if( score.nTag == (int)MusicDataTag.TagSpecificPlayStart )
		{
			isIvalid = true;
		}
		else if( score.nTag == (int)MusicDataTag.TagSpecificPlayEnd )
		{
			isIvalid = true;
		}
		else if( score.nTag == (int)MusicDataTag.TagWarningPlayStart )
		{
			// Warning start is consumed here without action. The warning cursors in
			// UpdateMusicScoreList handle it ahead of time.
			isIvalid = true;
		}
		else if( score.nTag == (int)MusicDataTag.TagWarningPlayEnd )
		{
			SetWarningPlayEnd();
			isIvalid = true;
		}
		else if( score.nTag == (int)MusicDataTag.TagAreaChange )
		{
			// Area-change rows reuse EventEnd, Xpos and Ypos as the alert's arguments.
			SetAlertAreaChange( false, true, score.EventEnd, score.Xpos, score.Ypos );
			isIvalid = true;
		}

		return isIvalid;
	}
	#endregion
}
