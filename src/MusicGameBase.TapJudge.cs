/*
 * Turns touch events on the rhythm game's buttons into timing judgements and their effects, for
 * attack buttons, attack objects, Waza buttons, long holds, rapid taps and flicks. Each handler
 * maps a button index to a note tag, for instance index + 65 for attack buttons or index + 20 for
 * long holds. It finds the first note with that tag in CurrentButtonList and grades it against the
 * BGM time from GetBgmTimeThis. Once graded, the button is hidden and the note removed. Long holds
 * and flicks span pointer-down, drag and pointer-up calls that share per-slot state in
 * LongTapEventWork and FlickEventWork, and pointer-down must record the note's EventTime in the
 * slot before the later calls will judge it. Attack buttons also work in two steps: a press stores
 * its grade on AtkButtonControllers and sets AtkButtonStates to TapOn, and a later release
 * (AtkTapActionUp) or flick callback (AtkFlickActionCallBack) turns that grade into panel moves,
 * appeal Waza, boss scores and rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using MasterData;
using UnityEngine.UI;

/// <summary>
/// 音ゲー系BASEクラス
/// </summary>
public abstract partial class MusicGameBase : UseSceneBase
{

  
    /// <summary>
    /// アタックボタンタップ判定
    /// </summary>    
    /// <param name="index"></param>
    private void AtkTapActionScoreCmn(int index)
    {
        // Attack buttons use tags 65 to 84, so index must be 0 to 19; for example index 3 gives
        // tag 68. Any other index only logs a warning.
        int tagNum = index + 65;
        if (65 <= tagNum && tagNum <= 84)
        {
            
            // Only the first note with this tag is considered, and the loop breaks after it
            // whether or not it was graded.
            foreach (var data in CurrentButtonList)
            {               
                if (data.nTag == tagNum)
                {
                    // ScoreResult.None means the press came before the attack judge window opened;
                    // the press is ignored and the note stays in the list.
                    ScoreResult judge = AtkTapActionScore(data);
                    if (judge != ScoreResult.None)
                    {
                        SetTapStart();
                        // The note is not removed here: the stored score and the TapOn state wait
                        // for AtkTapActionUp or AtkFlickActionCallBack to finish it.
                        AtkButtonControllers[index].score = judge;
                        // Arms the button so that a flick on it reaches AtkFlickActionCallBack
                        // with this button's index.
                        AtkButtonControllers[index].SetEventTrigger(AtkFlickActionCallBack);
                        AtkButtonStates[index] = AtkButtonState.TapOn;

                        // Moves this button's tap base to the end of its sibling order so it draws
                        // over neighbouring buttons.
                        SetTapBaseAsLastSibling(tagNum);

                        // With the debug flag set, the fixed attack-button SE plays; otherwise
                        // GetTapSeSpecified picks the Normal-category tap SE.
                        if (Singleton<GameManager>.Instance.IsDebugAttackModeTapSeFixed)
                        {
                            PlaySe(SoundDefine.SeNameAtkButtonTap);
                        }
                        else
                        {
                            PlayTapSe(GetTapSeSpecified(LiveDefine.TapSeCategory.Normal));
                        }
                        SetSeReqEnd();
                    }

                    break;
                }
            }
        }
        else
        {
            Debug.LogWarning("INVALID tagNum = " + tagNum);
        }
    }

    /// <summary>
    /// 音ゲームアタック触った
    /// </summary>
    /// <param name="index"></param>
    public void AtkTapActionUp(int index)
    {
        int tagNum = index + 65;
        if (65 <= tagNum && tagNum <= 84)
        {
            foreach (var data in CurrentButtonList)
            {
                if (data.nTag == tagNum)
                {
                    // Only a button whose press was accepted, as reported by IsAtkTapOn, is
                    // resolved on release; otherwise the note is left as it is.
                    if (IsAtkTapOn(tagNum))
                    {
                        bool isAppealWaza = false;
                        // In auto-attack appeal mode, releasing a character's button fires that
                        // character's appeal Waza when it is fireable and in the appeal zone.
                        // Audience buttons never take this path.
                        if (Singleton<GameManager>.Instance.AutoAtackModeAppealWaza
                            && !IsAtkButtonAudienceChara(tagNum))
                        {
                            // 観客キャラ以外
                            int index2 = AtkButtonCharaNums[index];
                            // index2 is the character slot bound to this button through
                            // AtkButtonCharaNums, not the button index.
                            if (IsWazaFireable(index2)
                                && GetIsAppealZone(index2))
                            {
                                StartAppealWaza(index2, false);
                                SetAppealWazaAttackMode(index2);
                                // The Waza's cost is taken from the Youki gauge by adding the
                                // negative of GetNeededPoint.
                                AddYoukiGaugePoint(-YoukiGaugeController.GetNeededPoint(index2));
                                UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(UserYoukaiIds[index2]);
                                // The model id stays 0 when no user youkai is found for the slot.
                                int youkaiModelId = 0;
                                if (userYoukai != null)
                                {
                                    Youkai youkaiData = Database<Youkai>.Get(userYoukai.youkai_id);
                                    youkaiModelId = youkaiData.YoukaiModelId();
                                }
                                CurrentAppealWazaInfo.Init(index2, GetInstrumentModelCategory(index2), youkaiModelId, GetAttackTargetNumber(index2));
                                isAppealWaza = true;
                            }
                        }

                        // isAppealWaza makes SetAtkTapResult skip the normal panel attack, because
                        // the Waza takes its place.
                        SetAtkTapResult(data, isAppealWaza, false);
                        ButtonImageHide(data.nTag);
                        // The removal comes right before the break, so the foreach never advances
                        // over the changed list.
                        CurrentButtonList.Remove(data);
                    }

                    break;
                }
            }
        }
        else
        {
            Debug.LogWarning("INVALID index = " + index);
        }
    }

    /// <summary>
    /// アタックタップ月エンタリ
    /// </summary>
    /// <param name="index"></param>
    /// <param name="charaNum"></param>
    /// <param name="directionOrder"></param>
    internal void AtkFlickActionCallBack(int index, int charaNum, int directionOrder, bool isAffinity = false)
    {

        int tagNum = index + 65;
        if (65 <= tagNum && tagNum <= 84)
        {
            foreach (var data in CurrentButtonList)
            {
                if (data.nTag == tagNum)
                {
                    if (IsAtkTapOn(tagNum))
                    {
                        // directionOrder 0 and 2 are horizontal flicks (0 right, 2 left) and 1 is
                        // up; the flag records that a horizontal flick happened.
                        if (directionOrder == 0 || directionOrder == 2)
                        {
                            IsHorizontalFlicked = true;
                        }
                        // The button is marked as resolved by flick before any scoring.
                        AtkButtonStates[index] = AtkButtonState.FlickResult;
                        float flickDirectionAngle = AttackModeDefine.ArrowRotZRight;

                        bool IsUsedSkill = false;

                        // The normal attack flow runs unless a guest boss is present and its
                        // warning is playing. In that case the else branch moves the character
                        // forward or back against the boss's alert area.
                        if (!IsGuestBoss || !IsBossWarningPlay())
                        {
                            // Rewards here use the grade stored at press time, before any movement
                            // is applied.
                            SetRewardsSuccess(AtkButtonControllers[index].score, CheckTapTypeSame(TapType.Flick, data.IsSameTime), data.ScoreRate, true, false);

                            // A Good press still earns rewards but triggers no movement, Waza or
                            // panel effect.
                            if (AtkButtonControllers[index].score != ScoreResult.Good)
                            {
                                AttackModeDefine.SwapDirection directionArr = AttackModeDefine.SwapDirection.Right;
                                flickDirectionAngle = AttackModeDefine.ArrowRotZRight;
                                // The direction defaults to right; directionOrder 2 switches it to
                                // left.
                                if (directionOrder == 2)
                                {
                                    directionArr = AttackModeDefine.SwapDirection.Left;
                                    flickDirectionAngle = AttackModeDefine.ArrowRotZLeft;
                                }
                                // An upward flick fires the character's appeal Waza when it is
                                // fireable and in the appeal zone; otherwise it calls
                                // SetPanelInAppealZone for that character.
                                if (directionOrder == 1)
                                {
                                    flickDirectionAngle = AttackModeDefine.ArrowRotZUp;
                                    if (!IsWazaFireable(charaNum) || !GetIsAppealZone(charaNum))
                                    {
                                        SetPanelInAppealZone(charaNum, true);
                                    }
                                    else
                                    {
                                        // IsUsedSkill stops EndAppealChanceCharaNum from running
                                        // further down, since the appeal Waza has just started.
                                        IsUsedSkill = true;
                                        IsUsedAppealSkill = true;
                                        StartAppealWaza(charaNum, false);
                                        SetAppealWazaAttackMode(charaNum);
                                        AddYoukiGaugePoint(-YoukiGaugeController.GetNeededPoint(charaNum));
                                        UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(UserYoukaiIds[charaNum]);
                                        int youkaiModelId = 0;
                                        if (userYoukai != null)
                                        {
                                            Youkai youkaiData = Database<Youkai>.Get(userYoukai.youkai_id);
                                            youkaiModelId = youkaiData.YoukaiModelId();
                                        }
                                        CurrentAppealWazaInfo.Init(charaNum, GetInstrumentModelCategory(charaNum), youkaiModelId, GetAttackTargetNumber(charaNum));
                                    }

                                }
                                else
                                {
                                    // Horizontal flicks become a SwapAttack move in the chosen
                                    // direction.
                                    CheckPanelMove(charaNum, AttackModeDefine.CharacterStatus.SwapAttack, directionArr);
                                }
                            }
                            // Same-time tracking and the boss attack order count update here for
                            // every grade in the normal flow, Good included.
                            SetAttackSameButton(charaNum, data.IsSameTime);
                            UpdateBossAttackOrderCnt(charaNum, false);
                        }
                        else
                        {
                            // In the boss-warning flow, any flick other than up (0 or 2) moves the
                            // character Back with a down arrow.
                            AttackModeDefine.CharacterStatus directionArr = AttackModeDefine.CharacterStatus.Back;
                            flickDirectionAngle = AttackModeDefine.ArrowRotZDown;
                            if (directionOrder == 1)
                            {
                                directionArr = AttackModeDefine.CharacterStatus.Forward;
                                flickDirectionAngle = AttackModeDefine.ArrowRotZUp;
                            }

                            // The target panel is one row above (Forward) or below (Back) the
                            // current one; for example, from (1, 2) an up flick checks (1, 3).
                            Vector2 nextPoint = AttackModeControllerList[charaNum].GetCurrentPanelPos();
                            if (directionArr == AttackModeDefine.CharacterStatus.Forward)
                            {
                                nextPoint.y++;
                            }
                            else if (directionArr == AttackModeDefine.CharacterStatus.Back)
                            {
                                nextPoint.y--;
                            }
                            // Moving onto a red panel turns the result into Bad. Otherwise a Good
                            // press is raised to Great, so any move onto a non-red panel scores at
                            // least Great.
                            if (AlertArea.GetPanelStatuse(nextPoint) == AttackModeDefine.PanelStatus.Red)
                            {
                                AtkButtonControllers[index].score = ScoreResult.Bad;
                            }
                            else if (AtkButtonControllers[index].score == ScoreResult.Good)
                            {
                                AtkButtonControllers[index].score = ScoreResult.Great;
                            }
                            // Unlike the normal flow, rewards here use the adjusted score.
                            SetRewardsSuccess(AtkButtonControllers[index].score, CheckTapTypeSame(TapType.Flick, data.IsSameTime), data.ScoreRate, true, false);

                            SetPanelStatus(charaNum, directionArr);

                            // The boss score reads the panel status after SetPanelStatus has
                            // applied the move.
                            SetTapScoreBoss(AtkButtonControllers[index].score, charaNum, (int)GetPanelStatus(charaNum));
                            // Gauge fill is skipped only when the score is None.
                            if (AtkButtonControllers[index].score != ScoreResult.None)
                            {
                                AddYoukiGauge(charaNum);
                            }
                        }
                        // The score effect is rotated by the flick angle chosen above, and no SE
                        // is requested for it (category None).
                        CreateTapScoreEffect(ImageTapBases[tagNum], AtkButtonControllers[index].score, LiveDefine.TapSeCategory.None, false, flickDirectionAngle, false);

                        // パネルエフェクト表示
                        if (AtkButtonControllers[index].score != ScoreResult.Good)
                        {
                            // The panel effect spawns for every result except Good, including a
                            // Bad from a red panel.
                            CreateAtkButtonPrefab(index, directionOrder, isAffinity);
                        }

                        if (!IsUsedSkill)
                        {
                            EndAppealChanceCharaNum(charaNum, false);
                        }

                        ButtonImageHide(data.nTag);
                        CurrentButtonList.Remove(data);

                    }

                    break;
                }
            }
        }
        else
        {
            Debug.LogWarning("INVALID index = " + index);
        }
    }

    /// <summary>
    /// パネルエフェクト生成
    /// </summary>
    /// <param name="index"></param>
    /// <param name="directionOrder"></param>
    /// <param name="isAffinity"></param>
    private void CreateAtkButtonPrefab(int index, int directionOrder, bool isAffinity)
    {
        // Entry 14 of InstantiatedPrefabs is used when a guest boss is present or isAffinity is
        // set, otherwise entry 13.
        int PrefabId = ((IsGuestBoss || isAffinity) ? 14 : 13);
        GameObject obj = GameObject.Instantiate(InstantiatedPrefabs[PrefabId]);
        int tagNum = index + 65;
        // The effect is parented beside the tap base and placed at its local position, so it
        // overlaps the button.
        obj.transform.SetParent(ImageTapBases[tagNum].transform.parent.transform);

        Transform arrowObj = AtkButtonControllers[index].GetDirectionArrow(directionOrder);
        obj.transform.localPosition = ImageTapBases[tagNum].transform.localPosition;
        // It takes the rotation of the arrow's parent for this directionOrder, so the effect faces
        // the flick direction.
        obj.transform.localEulerAngles = arrowObj.parent.transform.localEulerAngles;
        obj.transform.localScale = Vector3.one;

        // Making it the last sibling draws it above the buttons.
        obj.transform.SetAsLastSibling();

        obj.SetActive(true);
    }

    /// <summary>
    /// 同時正解処理
    /// </summary>
    /// <param name="charaNum"></param>
    /// <param name="isSameTime"></param>
    private void SetAttackSameButton(int charaNum, bool isSameTime)
    {

        // IsAttackSame holds the previous call's same-time flag, so a character is marked only
        // when this note and the previous attack note were both same-time notes. For example,
        // flags true then true mark on the second call, while false then true mark nothing.
        if (IsAttackSame && isSameTime)
        {
            AttackModeControllerList[charaNum].IsSameButton = true;

        }
        IsAttackSame = isSameTime;
    }

    /// <summary>
    /// アタック画面専用（パネル処理）
    /// </summary>
    /// <param name="tapData"></param>
    /// <param name="isAppealWaza"></param>
    /// <param name="isLong"></param>
    private void SetAtkTapResult(MusicScore tapData, bool isAppealWaza, bool isLong = false)
    {
        int tagIndex = 0;
        int charaNum = 0;
        // Long notes take their index from GetTagLongIndex and their character from
        // TagLongCharaNum. Other notes map their tag to a button index and then to the character
        // bound to that button.
        if (!isLong)
        {
            tagIndex = GetTagAtkIndex(tapData.nTag);
            charaNum = AtkButtonCharaNums[tagIndex];
        }
        else
        {
            tagIndex = GetTagLongIndex(tapData.nTag);
            charaNum = TagLongCharaNum;
        }
        // Artist characters get panel or boss handling; every other character takes the audience
        // branch below.
        if (GetIsArtistChara(charaNum))
        {
            if (!IsGuestBoss || !IsBossWarningPlay())
            {
                float flickDirectionAngle = AttackModeDefine.ArrowRotZNone;
                // isPanelMove is indexed by direction: on a Good, index 3 allows a down arrow; on
                // a better grade, index 1 allows an up arrow.
                bool[] isPanelMove = GetIsPanelMove(charaNum, false, false);

                if (AtkButtonControllers[tagIndex].score == ScoreResult.Good)
                {
                    if (isPanelMove[3])
                    {
                        flickDirectionAngle = AttackModeDefine.ArrowRotZDown;
                    }

                }
                else if (isPanelMove[1])
                {
                    // The up arrow is withheld only when the character is already on row 1 and
                    // IsAppealZoneChara returns true.
                    if (AttackModeControllerList[charaNum].GetCurrentPanelPos().y != 1)
                    {
                        flickDirectionAngle = AttackModeDefine.ArrowRotZUp;
                    }
                    else if (!IsAppealZoneChara())
                    {
                        flickDirectionAngle = AttackModeDefine.ArrowRotZUp;
                    }
                }
                CreateTapScoreEffect(ImageTapBases[tapData.nTag], AtkButtonControllers[tagIndex].score, LiveDefine.TapSeCategory.None, false, flickDirectionAngle, false);

                SetRewardsSuccess(AtkButtonControllers[tagIndex].score, CheckTapTypeSame(TapType.Normal, tapData.IsSameTime), tapData.ScoreRate, true, false);

                // When an appeal Waza fired on release, the normal panel attack is skipped.
                if (!isAppealWaza)
                {
                    SetPanelAttack(charaNum, AtkButtonControllers[tagIndex].score);
                }
                SetAttackSameButton(charaNum, tapData.IsSameTime);
            }
            else
            {

                // During the boss warning, a character standing on a red panel gets Bad regardless
                // of timing.
                if (GetPanelStatus(charaNum) == AttackModeDefine.PanelStatus.Red)
                {
                    AtkButtonControllers[tagIndex].score = ScoreResult.Bad;
                }

                float flickDirectionAngle = AttackModeDefine.ArrowRotZNone;

                CreateTapScoreEffect(ImageTapBases[tapData.nTag], AtkButtonControllers[tagIndex].score, LiveDefine.TapSeCategory.None, false, flickDirectionAngle, false);

                SetRewardsSuccess(AtkButtonControllers[tagIndex].score, CheckTapTypeSame(TapType.Normal, tapData.IsSameTime), tapData.ScoreRate, true, false);

                SetTapScoreBoss(AtkButtonControllers[tagIndex].score, charaNum, (int)GetPanelStatus(charaNum));

                if (AtkButtonControllers[tagIndex].score != ScoreResult.None)
                {
                    AddYoukiGauge(charaNum);
                }

            }
            // The appeal chance ends for the artist character after every tap result.
            EndAppealChanceCharaNum(charaNum, false);
        }
        else
        {
            // Audience characters pass true as the last argument to both calls, unlike artist
            // taps. Their stage youkai shows the score only when no guest boss is present.
            CreateTapScoreEffect(ImageTapBases[tapData.nTag], AtkButtonControllers[tagIndex].score, LiveDefine.TapSeCategory.None, false, 0, true);

            SetRewardsSuccess(AtkButtonControllers[tagIndex].score, CheckTapTypeSame(TapType.Normal, tapData.IsSameTime), tapData.ScoreRate, true, true);

            if (!IsGuestBoss)
            {
                StageAudienceYoukais[GetAudienceCharaIndex(charaNum)].SetTapScore(AtkButtonControllers[tagIndex].score);
            }
        }

        // The TapResult state and the deactivated triggers stop later flick callbacks for this
        // button.
        AtkButtonStates[tagIndex] = AtkButtonState.TapResult;
        AtkButtonControllers[tagIndex].SetEventTriggerInactiveAll();
    }

    /// <summary>
    /// アタック画面ロング
    /// </summary>
    /// <param name="tapData"></param>
    /// <param name="score"></param>
    private void SetAtkLongResult(MusicScore tapData, ScoreResult score)
    {
        int charaNum = 0;
        // The character always comes from TagLongCharaNum; the note's tag is not used to find it.
        charaNum = TagLongCharaNum;

        // Only artist characters outside the boss warning get an effect, rewards and a panel
        // attack here; otherwise only the SE handling below runs.
        if (GetIsArtistChara(charaNum))
        {
            if (!IsGuestBoss || !IsBossWarningPlay())
            {
                CreateTapScoreEffect(ImageTapBases[tapData.nTag], score, LiveDefine.TapSeCategory.LongUp, false, 0f, false);

                SetRewardsSuccess(score, TapType.Long, tapData.ScoreRate, true, false);

                SetPanelAttack(charaNum, score);
            }
        }
        // Once no long hold remains active for this tag, the first slot that still has a cue name
        // has its SE stopped; only that one cue is stopped.
        if (!IsLongTapActive(tapData.nTag))
        {
            for (int li = 0; li < LongTapEventWork.Length; li++)
            {
                if (!string.IsNullOrEmpty(LongTapEventWork[li].CueName))
                {
                    StopTapSe(LongTapEventWork[li].CueName);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// アタックボタン失敗時の処理
    /// </summary>
    /// <param name="tapData"></param>
    private void SetAtkTapResultFailed(MusicScore tapData)
    {
        int index = 0;
        // A miss uses the same tag-to-button-to-character mapping as SetAtkTapResult.
        index = GetTagAtkIndex(tapData.nTag);
        int charaNum = AtkButtonCharaNums[index];

        if (GetIsArtistChara(charaNum))
        {
            // A miss counts as Bad. In the normal flow that is a panel attack; during the boss
            // warning it is a Bad boss score, given only when BossController exists.
            if (!IsGuestBoss || !IsBossWarningPlay())
            {
                SetPanelAttack(AtkButtonCharaNums[index], ScoreResult.Bad);
            }
            else if (BossController != null)
            {
                SetTapScoreBoss(ScoreResult.Bad, charaNum, (int)GetPanelStatus(charaNum));
            }
            EndAppealChanceCharaNum(charaNum, false);
        }
        else
        {
            StageAudienceYoukais[GetAudienceCharaIndex(charaNum)].SetTapScore(ScoreResult.Bad);
        }
    }


    /// <summary>
    /// 音ゲームアタック用（フリック）得点処理
    /// </summary>
    /// <param name="mscore"></param>
    /// <returns></returns>
    private ScoreResult AtkTapActionScore(MusicScore mscore)
    {
        // Returns None until the note enters the attack judge window; after that, the grade
        // depends on how far EventTime is from now.
        ScoreResult judge = ScoreResult.None;
        long time = GetBgmTimeThis();

        if (mscore.EventTime <= time + JudgeTimingAttakButton)
        {

            // The bands run from earliest to latest: above JudgeTimeTapAGood is Good, then Great,
            // then Perfect from JudgeTimeTapAPerfect inclusive, then Great again down to
            // JudgeTimeTapAGreat2, and anything later is Good. A late tap therefore never returns
            // None here.
            if (mscore.EventTime > time + JudgeTimeTapAGood)
            {
                judge = ScoreResult.Good;
            }
            else if (mscore.EventTime > time + JudgeTimeTapAGreat)
            {
                judge = ScoreResult.Great;
            }
            else if (mscore.EventTime >= time + JudgeTimeTapAPerfect)
            {
                judge = ScoreResult.Perfect;
            }
            else if (mscore.EventTime >= time + JudgeTimeTapAGreat2)
            {
                judge = ScoreResult.Great;
            }
            else
            {
                judge = ScoreResult.Good;
            }

            // The approach ring is hidden or destroyed as soon as a grade is given.
            SetActiveFalseOrDestroyRing(mscore);
        }

        return judge;
    }


    /// <summary>
    /// アタックオブジェクトタップ判定
    /// </summary>    
    /// <param name="index"></param>
    private void AtkObjActionScoreCmn(int index)
    {
        // Attack object tags start at 85, and IsTagAtkObj decides which ones are valid rather than
        // a fixed range.
        int tagNum = 85 + index;
        if (IsTagAtkObj(tagNum))
        {
            foreach (var data in CurrentButtonList)
            {
                if (data.nTag == tagNum)
                {
                    ScoreResult judge = AtkObjActionScore(data);
                    if (judge != ScoreResult.None)
                    {

                        CreateTapScoreEffect(ImageTapBases[data.nTag], judge, LiveDefine.TapSeCategory.None, false, 0f, false);
                        // The gauge is filled with ArrayYoukaiIndexNone, so the fill is not tied
                        // to one character.
                        AddYoukiGauge(ArrayYoukaiIndexNone);
                        // Each accepted hit ends the boss object at data.AtkObjPos as a success.
                        ChangeBossObj(data.AtkObjPos, AlertAreaOne.BossObjEndType.Success);

                        ButtonImageHide(data.nTag);
                        CurrentButtonList.Remove(data);
                    }

                    break;
                }
            }
        }
        else
        {
            Debug.LogWarning("INVALID tagNum = " + tagNum);
        }
    }

    /// <summary>
    /// アタックオブジェクト用得点処理
    /// </summary>
    /// <param name="mscore"></param>
    /// <returns></returns>
    private ScoreResult AtkObjActionScore(MusicScore mscore)
    {
        ScoreResult judge = ScoreResult.None;
        long time = GetBgmTimeThis();

        // Same band layout as AtkTapActionScore with the object constants, but the earliest and
        // latest bands give None instead of Good, so only Great and Perfect can come back.
        if (mscore.EventTime <= time + JudgeTimingAttakObjButton)
        {
            if (mscore.EventTime > time + JudgeTimeTapAtkObjGood)
            {
                judge = ScoreResult.None;
            }
            else if (mscore.EventTime > time + JudgeTimeTapAtkObjGreat)
            {
                judge = ScoreResult.Great;
            }
            else if (mscore.EventTime >= time + JudgeTimeTapAtkObjPerfect)
            {
                judge = ScoreResult.Perfect;
            }
            else if (mscore.EventTime >= time + JudgeTimeTapAtkObjGreat2)
            {
                judge = ScoreResult.Great;
            }
            else
            {
                judge = ScoreResult.None;
            }

            // The ring is cleared for any tap inside the outer window, including one graded None,
            // while such a note stays in CurrentButtonList.
            SetActiveFalseOrDestroyRing(mscore);
        }

        return judge;
    }

    /// <summary>
    /// 音ゲームワザ用（ジャンプ）得点処理
    /// </summary>
    /// <param name="index"></param>
    private void WazaTapActionScoreCmn(int index)
    {
        // Waza tags are 55 to 64, for index 0 to 9.
        int tagNum = 55 + index;
        if (55 <= tagNum && tagNum <= 64)
        {
            foreach (var data in CurrentButtonList)
            {
                if (data.nTag == tagNum)
                {
                    ScoreResult judge = WazaActionScore(data);
                    if (judge != ScoreResult.None)
                    {
                        ButtonImageHide(data.nTag);
                        CurrentButtonList.Remove(data);
                        // WazaButtonCount counts Waza buttons still open; the appeal Waza fires
                        // when the last one is hit while IsWazaInputOk holds.
                        WazaButtonCount--;
                        if (WazaButtonCount <= 0 && IsWazaInputOk)
                        {
                            // AppealWazaCallCount cycles through AppealWazaCharaNumTable and wraps
                            // to 0 once it reaches AppealWazaCountMax; with a max of 3, the order
                            // is table[0], [1], [2], then [0] again.
                            if (AppealWazaCallCount >= AppealWazaCountMax)
                            {
                                AppealWazaCallCount = 0;
                            }

                            bool isAppealWazaTagLast = IsAppealWazaTagLast();
                            // The counter advances only when StartAppealWaza succeeds, so a failed
                            // start retries the same character next time.
                            if (StartAppealWaza(AppealWazaCharaNumTable[AppealWazaCallCount], isAppealWazaTagLast))
                            {
                                AppealWazaCallCount++;
                            }
                        }

                        // Rewards are paid for every accepted tap, after the Waza trigger check.
                        SetRewardsSuccess(judge, CheckTapTypeSame(TapType.Normal, data.IsSameTime), data.ScoreRate, true, true);
                    }

                    break;
                }
            }
        }
        else
        {
            Debug.LogWarning("INVALID tagNum=" + tagNum);
        }
    }

    /// <summary>
    /// 音ゲームワザ専用（ジャンプ）得点処理
    /// </summary>
    /// <param name="mscore"></param>
    /// <returns></returns>
    protected ScoreResult WazaActionScore(MusicScore mscore)
    {
        ScoreResult judge = ScoreResult.None;
        long time = GetBgmTimeThis();

        // Same band ladder as the attack version but with the general tap constants; inside the
        // window the result is at least Good.
        if (mscore.EventTime <= time + JudgeTimingButtonAll)
        {

            if (mscore.EventTime > time + JudgeTimeTapGood)
            {
                judge = ScoreResult.Good;
            }
            else if (mscore.EventTime > time + JudgeTimeTapGreat)
            {
                judge = ScoreResult.Great;
            }
            else if (mscore.EventTime >= time + JudgeTimeTapPerfect)
            {
                judge = ScoreResult.Perfect;
            }
            else if (mscore.EventTime >= time + JudgeTimeTapGreat2)
            {
                judge = ScoreResult.Great;
            }
            else
            {
                judge = ScoreResult.Good;
            }

            // The TapPerfect skill raises any graded tap to Perfect, and the AutoPerfect flag does
            // the same.
            if (judge != ScoreResult.None && IsSkill(SkillType.TapPerfect))
            {
                judge = ScoreResult.Perfect;
            }

            if (Singleton<GameManager>.Instance.AutoPerfect)
            {
                judge = ScoreResult.Perfect;
            }

            // The effect is created here rather than by the caller, with the Normal SE category.
            CreateTapScoreEffect(ImageTapBases[mscore.nTag], judge, LiveDefine.TapSeCategory.Normal, true);

            SetActiveFalseOrDestroyRing(mscore);
        }

        return judge;
    }

    /// <summary>
    /// ロングタップ内イベント時間チェック
    /// </summary>
    /// <param name="eventTime"></param>
    /// <param name="tagNum"></param>
    /// <returns></returns>
    private bool IsLongTapEventTime(int eventTime, int tagNum)
    {
        bool isTime = false;
        int index = 0;
        // Long hold slots are indexed by tag - 20; for example, tag 22 uses slot 2.
        int indexTag = tagNum - 20;
        for (int li = 0; li < LongTapEventWork.Length; li++)
        {
            // index runs alongside li, so only slot tagNum - 20 can match, and a match also needs
            // the same EventTime and a score not yet consumed.
            if (LongTapEventWork[li].EventTime == eventTime && index == indexTag
                && LongTapEventWork[li].Score != InvalidScore)
            {
                // Consuming the slot makes the same event time return true only once.
                LongTapEventWork[li].Score = InvalidScore;
                isTime = true;

                break;
            }
            index++;
        }
        return isTime;
    }

    /// <summary>
    /// ロングタップ部分ボタン判定が生存しているかどうかの返却
    /// </summary>
    /// <returns></returns>
    private bool IsLongTapActive()
    {
        return IsLongTapInList();
    }

    private bool IsLongTapActive(int tag)
    {
        // Returns true only when the tag is in the list and at least one slot holds a started
        // (non-zero EventTime), unconsumed hold. That slot need not belong to this tag.
        bool isActive = IsLongTapInList(tag);
        if (isActive)
        {
            isActive = false;
            foreach (LongFlickTapEvent temp in LongTapEventWork)
            {
                if (0 != temp.EventTime && InvalidScore != temp.Score)
                {
                    isActive = true;
                    break;
                }
            }
        }
        return isActive;
    }

    private bool IsFlickEventTime(int eventTime, int tagNum)
    {
        // Flick slots are indexed by tag - 40 and matched the same way as long slots.
        int indexTag = tagNum - 40;
        bool isTime = false;
        int index = 0;
        for (int li = 0; li < FlickEventWork.Length; li++)
        {
            if (FlickEventWork[li].EventTime == eventTime && index == indexTag
                && FlickEventWork[li].Score != InvalidScore)
            {
                FlickEventWork[li].Score = InvalidScore;
                isTime = true;
                break;
            }
            index++;
        }

        return isTime;
    }


    /// <summary>
    /// ロングタップジャッジ処理（touch検知）引数：長押しタップデータ、インデックス0のみ
    /// </summary>
    /// <param name="index"></param>
    private void LongTapActionPointerDownCmn(int index)
    {
        int tagNum = index + 20;
        foreach (var data in CurrentButtonList)
        {
            if (data.nTag == tagNum)
            {
                // The slot is passed by reference, so the fields written at pointer-down land in
                // LongTapEventWork[index].
                LongTapActionPointerDownCmn(ref LongTapEventWork[index], data);
                break;
            }
        }
    }

    /// <summary>
    /// ロングタップジャッジ処理（touch検知）
    /// </summary>
    /// <param name="LongTapEventWork"></param>
    /// <param name="mscore"></param>
    private void LongTapActionPointerDownCmn(ref LongFlickTapEvent LongTapEventWork, MusicScore mscore)
    {
        long time = GetBgmTimeThis();
        // The start grade is computed only to pick the hold SE cue.
        ScoreResult judge = GetLongTapActionStartScore(mscore);

        // A hold starts once per note. The slot must not already hold this note's EventTime, the
        // start (widened by LongTapEventTimeAdjust) must be inside the window, and the hold must
        // not have ended.
        if (LongTapEventWork.EventTime != mscore.EventTime
            && (mscore.EventTime - LongTapEventTimeAdjust) <= time + JudgeTimingButtonAll && mscore.EventEnd >= time
            )
        {
            SetTapStart();
            LongTapEventWork.Score = SuccessScore;
            LongTapEventWork.EventTime = mscore.EventTime;
            LongTapEventWork.EventEnd = mscore.EventEnd;
            // Hold time counts from the later of the press and the note start; with EventTime
            // 1000, a press at 980 gives TimeStart 1000 and a press at 1030 gives 1030.
            LongTapEventWork.TimeStart = (time > mscore.EventTime) ? time : mscore.EventTime;
            string cueName = GetTapSeSpecified(LiveDefine.TapSeCategory.LongDown, judge);
            PlayTapSe(cueName);
            // The cue name is kept so the hold SE can be stopped on release.
            LongTapEventWork.CueName = cueName;
        }
    }

    /// <summary>
    /// 音ゲームロング専用（長押し）得点処理（touchUp検知）
    /// </summary>
    /// <param name="index"></param>
    private void LongTapActionPointerUpCmn(int index)
    {
        int tagNum = index + 20;
        foreach (var data in CurrentButtonList)
        {
            // A release is handled only while the slot's Score is not InvalidScore; the release
            // path sets it to InvalidScore, so a second release on the same slot does nothing.
            if (data.nTag == tagNum && LongTapEventWork[index].Score != InvalidScore)
            {
                SetTapStart();
                ScoreResult judge = LongTapActionPointerUpCmn(ref LongTapEventWork[index], data, ImageTapBases[tagNum]);
                // On None the slot is consumed but the note stays in the list.
                if (judge != ScoreResult.None)
                {
                    ButtonImageHide(data.nTag);
                    CurrentButtonList.Remove(data);
                    SetRewardsSuccess(judge, CheckTapTypeSame(TapType.Long, data.IsSameTime), data.ScoreRate, true, true);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 音ゲームロング専用（長押し）得点処理（touchUp検知）
    /// </summary>
    /// <param name="longTapEventWork"></param>
    /// <param name="mscore"></param>
    /// <param name="tapBase"></param>
    /// <returns></returns>
    private ScoreResult LongTapActionPointerUpCmn(ref LongFlickTapEvent longTapEventWork, MusicScore mscore, Image tapBase)
    {
        ScoreResult judge = ScoreResult.None;
        long time = GetBgmTimeThis();
        int period = mscore.EventEnd;

        // A release later than EventEnd plus the window gives None; otherwise the grade starts at
        // Bad.
        if (period + JudgeTimingButtonAll >= time)
        {
            judge = ScoreResult.Bad;
            // spell is the note's full length and spellReal the held time, capped at EventEnd. For
            // example, EventTime 1000, EventEnd 3000, TimeStart 1000 and a release at 2600 give
            // 1600 of 2000, a ratio of 0.8. That is Perfect, Great or Good by the first of
            // LongTapPerfectPercent, LongTapPerfectGreat and LongTapPerfectGood that is at most
            // 0.8, else Bad.
            float spell = mscore.EventEnd - mscore.EventTime;
            long timeEnd = (time > mscore.EventEnd) ? mscore.EventEnd : time;
            float spellReal = timeEnd - longTapEventWork.TimeStart;
            if (spell * LongTapPerfectPercent <= spellReal)
            {
                judge = ScoreResult.Perfect;
            }
            else if (spell * LongTapPerfectGreat <= spellReal)
            {
                judge = ScoreResult.Great;
            }
            else if (spell * LongTapPerfectGood <= spellReal)
            {
                judge = ScoreResult.Good;
            }

            if (Singleton<GameManager>.Instance.AutoPerfect)
            {
                judge = ScoreResult.Perfect;
            }

            if (judge != ScoreResult.None && IsSkill(SkillType.TapPerfect))
            {
                judge = ScoreResult.Perfect;
            }

            if (Singleton<GameManager>.Instance.AutoPerfect)
            {
                judge = ScoreResult.Perfect;
            }

            CreateTapScoreEffect(tapBase, judge, LiveDefine.TapSeCategory.LongUp);

            SetActiveFalseOrDestroyRing(mscore);

            // With a guest boss, the long hold also acts as a panel attack for TagLongCharaNum and
            // fills its gauge.
            if (IsGuestBoss)
            {
                AttackModeControllerList[TagLongCharaNum].IsLongButton = true;

                SetPanelAttack(TagLongCharaNum, judge);
                AddYoukiGauge(TagLongCharaNum);
            }
        }
        // The slot is consumed on every release, graded or not.
        longTapEventWork.Score = InvalidScore;
        // The hold SE stops only when IsLongTapActive finds no other live hold, so it keeps
        // playing while another slot is still held.
        if (!IsLongTapActive(mscore.nTag))
        {
            StopTapSe(longTapEventWork.CueName);
        }

        return judge;
    }

    /// <summary>
    /// ロングタップ開始時の評価結果を返却
    /// </summary>
    /// <param name="mscore"></param>
    /// <returns></returns>
    private ScoreResult GetLongTapActionStartScore(MusicScore mscore)
    {
        ScoreResult judge = ScoreResult.None;
        long time = GetBgmTimeThis();

        // Same bands as WazaActionScore, with the window widened by LongTapEventTimeAdjust.
        // Outside the window this returns Bad rather than None, and AutoPerfect overrides both.
        if (mscore.EventTime - LongTapEventTimeAdjust <= time + JudgeTimingButtonAll)
        {
            if (mscore.EventTime > time + JudgeTimeTapGood)
            {
                judge = ScoreResult.Good;
            }
            else if (mscore.EventTime > time + JudgeTimeTapGreat)
            {
                judge = ScoreResult.Great;
            }
            else if (mscore.EventTime >= time + JudgeTimeTapPerfect)
            {
                judge = ScoreResult.Perfect;
            }
            else if (mscore.EventTime >= time + JudgeTimeTapGreat2)
            {
                judge = ScoreResult.Great;
            }
            else
            {
                judge = ScoreResult.Good;
            }
        }
        else
        {
            judge = ScoreResult.Bad;
        }

        if (Singleton<GameManager>.Instance.AutoPerfect)
        {
            judge = ScoreResult.Perfect;
        }

        return judge;
    }

    /// <summary>
    /// 音ゲーム連打用処理
    /// </summary>
    /// <param name="index"></param>
    private void ManyTapActionCmn(int index)
    {
        // Rapid-tap tags are 30 + index.
        int tagNum = 30 + index;

        foreach (var data in CurrentButtonList)
        {
            if (data.nTag == tagNum)
            {
                long time = GetBgmTimeThis();

                // Each tap inside the window counts until ManyTapInputMax is reached; no end time
                // is checked here.
                if (data.EventTime <= time + JudgeTimingButtonAll && ManyTapInputMax > ManyTapInputs[index])
                {
                    ManyTapInputs[index]++;
                    // Intermediate taps update the counter sprite and give Great (Perfect under
                    // TapPerfect); the final tap gives Perfect and removes the note.
                    if (ManyTapInputs[index] < ManyTapInputMax)
                    {
                        // The counter sprite index equals the tap count; with a max of 5, taps 1
                        // to 4 show sprites 1 to 4 and the fifth tap finishes the note.
                        ImageManyTapCounts[index].sprite = SpriteManyNums[ManyTapInputs[index]];
                        ScoreResult score = (IsSkill(SkillType.TapPerfect)) ? ScoreResult.Perfect : ScoreResult.Great;
                        // Intermediate taps pass false as the fourth argument, unlike the final
                        // tap, and the SE is always the Perfect-grade Normal cue.
                        SetRewardsSuccess(score, CheckTapTypeSame(TapType.Many, data.IsSameTime), data.ScoreRate, false, true);

                        PlayTapSe(GetTapSeSpecified(LiveDefine.TapSeCategory.Normal, ScoreResult.Perfect));
                    }
                    else
                    {
                        CreateTapScoreEffect(ImageTapBases[tagNum], ScoreResult.Perfect, LiveDefine.TapSeCategory.Normal, false, 0f, false);
                        SetActiveFalseOrDestroyRing(data);
                        ButtonImageHide(tagNum);
                        CurrentButtonList.Remove(data);
                        SetRewardsSuccess(ScoreResult.Perfect, CheckTapTypeSame(TapType.Many, data.IsSameTime), data.ScoreRate, true, true);

                        // The counter sprite resets to 0 for the next rapid-tap note on this
                        // index.
                        ImageManyTapCounts[index].sprite = SpriteManyNums[0];
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// フリック用touch検知
    /// </summary>
    /// <param name="index"></param>
    private void FlickActionPointerDownCmn(int index)
    {
        // Flick tags come from GetFlickTagFromIndex rather than a fixed offset.
        int tagNum = GetFlickTagFromIndex(index);
        foreach (var data in CurrentButtonList)
        {
            if (data.nTag == tagNum)
            {
                FlickActionPointerDownCmn(ref FlickEventWork[index], data);
                break;
            }
        }
    }

    /// <summary>
    /// フリック開始時のtouch検知時の処理
    /// </summary>
    /// <param name="FlickEvent"></param>
    /// <param name="mscore"></param>
    private void FlickActionPointerDownCmn(ref LongFlickTapEvent FlickEvent, MusicScore mscore)
    {
        long time = GetBgmTimeThis();
        // Attack mode uses the attack button window; other modes use the general window.
        int judgeTime = (IsLiveAttackMode()) ? JudgeTimingAttakButton : JudgeTimingButtonAll;

        // AutoPerfect starts the flick even outside the window.
        if ((mscore.EventTime <= time + judgeTime && mscore.EventEnd >= time)
            || Singleton<GameManager>.Instance.AutoPerfect)
        {
            // The flick is registered once per note, so a second press on the same note leaves the
            // start position and time unchanged.
            if (FlickEvent.EventTime != mscore.EventTime)
            {
                // In attack mode, the tap base image is looked up through GetTagAtkObjFlickIndex
                // instead of the raw tag.
                int index = (IsLiveAttackMode()) ? GetTagAtkObjFlickIndex(mscore.nTag) : mscore.nTag;
                FlickEvent.EventTime = mscore.EventTime;
                FlickEvent.EventEnd = mscore.EventEnd;
                FlickEvent.TimeStart = time;
                FlickEvent.BasePosStart = GetTouchPosNearImage(ImageTapBases[index]);
                FlickEvent.Distance = 0;
                FlickEvent.Score = SuccessScore;
                // ScoreStart keeps the timing grade at touch time, stored as an int.
                FlickEvent.ScoreStart = (int)GetFlickStartActionScore(mscore);
            }
        }
    }

    /// <summary>
    /// フリック用drag検知
    /// </summary>
    /// <param name="index"></param>
    private void FlickActionDragCmn(int index)
    {
        int tagNum = GetFlickTagFromIndex(index);
        foreach (var data in CurrentButtonList)
        {
            if (data.nTag == tagNum)
            {
                // None means the drag is still too short or outside the window, and the note stays
                // in the list.
                ScoreResult judge = FlickActionDragCmn(ref FlickEventWork[index], data);
                int tempTagNum = data.nTag;
                if (judge != ScoreResult.None)
                {
                    // Outside attack mode the flick pays normal rewards. In attack mode, Great or
                    // Perfect fills the gauge and ends the boss object as a success; any other
                    // grade ends it as failed.
                    if (!IsLiveAttackMode())
                    {
                        SetRewardsSuccess(judge, CheckTapTypeSame(TapType.Flick, data.IsSameTime), data.ScoreRate, true, true);
                    }
                    else
                    {
                        AlertAreaOne.BossObjEndType endType = AlertAreaOne.BossObjEndType.Failed;
                        if (judge == ScoreResult.Great || judge == ScoreResult.Perfect)
                        {
                            AddYoukiGauge(ArrayYoukaiIndexNone);
                            endType = AlertAreaOne.BossObjEndType.Success;
                        }
                        ChangeBossObj(data.AtkObjPos, endType);
                        
                        // For attack object flicks, the image to hide is found through
                        // GetTagAtkObjFlickIndex.
                        if (IsAtkObjFlick())
                        {
                            tempTagNum = GetTagAtkObjFlickIndex(data.nTag);
                        }
                    }
                    ButtonImageHide(tempTagNum);
                    CurrentButtonList.Remove(data);
                }

                break;
            }
        }
    }

    /// <summary>
    /// フリック用drag検知時の処理
    /// </summary>
    /// <param name="FlickEvent"></param>
    /// <param name="mscore"></param>
    private ScoreResult FlickActionDragCmn(ref LongFlickTapEvent FlickEvent, MusicScore mscore)
    {
        ScoreResult judge = ScoreResult.None;
        long time = GetBgmTimeThis();
        int judgeTime = (IsLiveAttackMode()) ? JudgeTimingAttakButton : JudgeTimingButtonAll;

        // A drag counts only inside the window, before EventEnd, and for the note registered at
        // pointer-down (matching EventTime).
        if (mscore.EventTime <= time + judgeTime && mscore.EventEnd >= time && FlickEvent.EventTime == mscore.EventTime)
        {
            int index = (IsLiveAttackMode()) ? GetTagAtkObjFlickIndex(mscore.nTag) : mscore.nTag;
            Vector3 NowPos = GetTouchPosNearImage(ImageTapBases[index]);
            // The distance is the straight line from the start position, recomputed on every drag;
            // reaching JudgeFlickDistance in any direction triggers scoring.
            float distance = Vector3.Distance(FlickEvent.BasePosStart, NowPos);
            FlickEvent.Distance = distance;

            // 方向によって得点やアクションを処理
            if (distance >= JudgeFlickDistance)
            {
                // GetFlickEndActionScore produces the grade from the slot's recorded start data
                // and the note.
                judge = GetFlickEndActionScore(FlickEvent, mscore, index);

                // Attack mode plays no flick SE for the effect.
                LiveDefine.TapSeCategory seCategory = (!IsLiveAttackMode()) ? LiveDefine.TapSeCategory.Flick : LiveDefine.TapSeCategory.None;
                CreateTapScoreEffect(ImageTapBases[index], judge, seCategory);

                SetActiveFalseOrDestroyRing(mscore);
            }
        }

        return judge;
    }

    /// <summary>
    /// フリック用touchUp検知
    /// </summary>
    /// <param name="index"></param>
    private void FlickActionPointerUpCmn(int index)
    {
        int tagNum = GetFlickTagFromIndex(index);
        foreach (var data in CurrentButtonList)
        {
            // A release is handled only when the slot was registered for this note at
            // pointer-down.
            if (data.nTag == tagNum && FlickEventWork[index].EventTime == data.EventTime)
            {
                // Unlike the drag path, the note is scored (outside attack mode) and removed
                // whatever grade comes back, so lifting the finger always ends a registered flick
                // note.
                ScoreResult judge = FlickActionPointerUpCmn(ref FlickEventWork[index], data);
                int tempTagNum = data.nTag;
                if (!IsLiveAttackMode())
                {
                    SetRewardsSuccess(judge, CheckTapTypeSame(TapType.Flick, data.IsSameTime), data.ScoreRate, true, true);
                }
                else
                {
                    AlertAreaOne.BossObjEndType endType = AlertAreaOne.BossObjEndType.Failed;

                    if (judge == ScoreResult.Great || judge == ScoreResult.Perfect)
                    {
                        AddYoukiGauge(ArrayYoukaiIndexNone);
                        endType = AlertAreaOne.BossObjEndType.Success;
                    }
                    ChangeBossObj(data.AtkObjPos, endType);

                    if (IsAtkObjFlick())
                    {
                        tempTagNum = GetTagAtkObjFlickIndex(data.nTag);
                    }
                }

                ButtonImageHide(tempTagNum);
                CurrentButtonList.Remove(data);

                break;
            }


        }
    }
}
