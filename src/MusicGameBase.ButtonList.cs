/*
 * Judges and clears the notes currently on screen in a rhythm game, and holds the helper routines
 * around that work. RemoveCurrentButtonListOverTime scans CurrentButtonList for a note whose judge
 * window has passed, scores it by its tag family, shows the hit effect, hides its button and
 * removes it. RemoveCurrentButtonListForce empties the list and resets the note counters.
 * UpdateAutoPerfect fires simulated input for each note whose time has come, using LongTapFlags,
 * ManyTapCounts and AtkButtonTagPreList, so InitAutoPerfect must reset those first. The rest are
 * tag-range checks, look-ahead into the score list, appeal (Waza) start, tap sound naming and
 * screen aspect tuning.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MasterData;

/// <summary>
///  全てのGameシーンのベース
/// </summary>
public abstract partial class MusicGameBase : UseSceneBase
{
    // 画面TAP検知可能なスコアリストを更新
    protected void RemoveCurrentButtonListOverTime()
    {
        if (ModeChangeState == ModeChangeStateType.WipeStart) return;

        // At most one note is handled per call: each branch that removes a score also breaks out,
        // so the index never runs on into a list that has just shifted.
        for (int count = 0; count < CurrentButtonList.Count; count++)
        {
            MusicScore score = CurrentButtonList[count];
            bool isIdentLongTap = false;
            bool isIdentFlick = false;
            bool isFlick = false;
            bool isErrorTap = false;
            bool isWazaTap = false;
            bool isAtkTap = false;
            TapType tapType = TapType.Normal;
            float arrowRotZ = AttackModeDefine.ArrowRotZNone;
            // Baseline expiry line. With a BGM time of 10000 and JudgeTimingButtonAll of 200 it is
            // 9800, and a plain tap note whose EventTime is below 9800 is treated as missed.
            long eventTimeLine = GetBgmTimeThis() - JudgeTimingButtonAll;

            switch ((MusicDataTag)score.nTag)
            {
                case MusicDataTag.TagTap:
                case MusicDataTag.TagTap_1:
                case MusicDataTag.TagTap_2:
                case MusicDataTag.TagTap_3:
                case MusicDataTag.TagTap_4:
                case MusicDataTag.TagTap_5:
                case MusicDataTag.TagTap_6:
                case MusicDataTag.TagTap_7:
                case MusicDataTag.TagTap_8:
                case MusicDataTag.TagTap_9:
                case MusicDataTag.TagTap_10:
                case MusicDataTag.TagTap_11:
                case MusicDataTag.TagTap_12:
                case MusicDataTag.TagTap_13:
                case MusicDataTag.TagTap_14:
                case MusicDataTag.TagTap_15:
                case MusicDataTag.TagTap_16:
                case MusicDataTag.TagTap_17:
                case MusicDataTag.TagTap_18:
                case MusicDataTag.TagTap_19:
                    break;
                case MusicDataTag.TagAtk:
                case MusicDataTag.TagAtk_1:
                case MusicDataTag.TagAtk_2:
                case MusicDataTag.TagAtk_3:
                case MusicDataTag.TagAtk_4:
                case MusicDataTag.TagAtk_5:
                case MusicDataTag.TagAtk_6:
                case MusicDataTag.TagAtk_7:
                case MusicDataTag.TagAtk_8:
                case MusicDataTag.TagAtk_9:
                case MusicDataTag.TagAtk_10:
                case MusicDataTag.TagAtk_11:
                case MusicDataTag.TagAtk_12:
                case MusicDataTag.TagAtk_13:
                case MusicDataTag.TagAtk_14:
                case MusicDataTag.TagAtk_15:
                case MusicDataTag.TagAtk_16:
                case MusicDataTag.TagAtk_17:
                case MusicDataTag.TagAtk_18:
                case MusicDataTag.TagAtk_19:
                    // For an attack note whose character is an artist, the net window becomes
                    // bgmTime - JudgeTimingAttakButton, because the baseline allowance is
                    // subtracted back out before the attack allowance is applied.
                    UpdateAtkButtonMarks(score);
                    int index1 = GetTagAtkIndex(score.nTag);
                    int num1 = AtkButtonCharaNums[index1];
                    bool isArrChara = GetIsArtistChara(num1);
                    if (isArrChara)
                    {
                        eventTimeLine -= JudgeTimingAttakButton - JudgeTimingButtonAll;
                    }
                    isAtkTap = true;
                    // The down arrow is only chosen for an artist note that is already past its
                    // window and whose panel-move flag at index 3 is set; any other case keeps
                    // ArrowRotZNone.
                    if (score.EventTime < eventTimeLine && isArrChara)
                    {
                        bool[] isPanelMove = GetIsPanelMove(num1);
                        if (isPanelMove[3])
                        {
                            arrowRotZ = AttackModeDefine.ArrowRotZDown;
                        }
                    }
                    break;
                case MusicDataTag.TagAtkObj:
                case MusicDataTag.TagAtkObj_1:
                case MusicDataTag.TagAtkObj_2:
                case MusicDataTag.TagAtkObj_3:
                case MusicDataTag.TagAtkObj_4:
                case MusicDataTag.TagAtkObj_5:
                case MusicDataTag.TagAtkObj_6:
                case MusicDataTag.TagAtkObj_7:
                case MusicDataTag.TagAtkObj_8:
                case MusicDataTag.TagAtkObj_9:
                    break;
                case MusicDataTag.TagWaza:
                case MusicDataTag.TagWaza_1:
                case MusicDataTag.TagWaza_2:
                case MusicDataTag.TagWaza_3:
                case MusicDataTag.TagWaza_4:
                case MusicDataTag.TagWaza_5:
                case MusicDataTag.TagWaza_6:
                case MusicDataTag.TagWaza_7:
                case MusicDataTag.TagWaza_8:
                case MusicDataTag.TagWaza_9:
                    isWazaTap = true;
                    break;
                case MusicDataTag.TagLong:
                case MusicDataTag.TagLong_1:
                case MusicDataTag.TagLong_2:
                case MusicDataTag.TagLong_3:
                case MusicDataTag.TagLong_4:
                case MusicDataTag.TagLong_5:
                case MusicDataTag.TagLong_6:
                case MusicDataTag.TagLong_7:
                case MusicDataTag.TagLong_8:
                case MusicDataTag.TagLong_9:
                    // Long notes expire only after their whole hold length minus
                    // JudgeTimingLongAdd. For example, with EventTime 9000, EventEnd 9500,
                    // JudgeTimingLongAdd 100 and a baseline of 9800, the line drops to 9400, so
                    // the note does expire because 9000 < 9400.
                    eventTimeLine -= (score.EventEnd - score.EventTime) - JudgeTimingLongAdd;
                    isIdentLongTap = true;
                    tapType = TapType.Long;
                    break;
                case MusicDataTag.TagMany:
                case MusicDataTag.TagMany_1:
                case MusicDataTag.TagMany_2:
                case MusicDataTag.TagMany_3:
                case MusicDataTag.TagMany_4:
                case MusicDataTag.TagMany_5:
                case MusicDataTag.TagMany_6:
                case MusicDataTag.TagMany_7:
                case MusicDataTag.TagMany_8:
                case MusicDataTag.TagMany_9:
                    // Many (repeated-tap) and flick notes stay judgeable for their full EventEnd -
                    // EventTime span, with no extra allowance added.
                    eventTimeLine -= (score.EventEnd - score.EventTime);
                    tapType = TapType.Many;
                    break;
                case MusicDataTag.TagFlick:
                case MusicDataTag.TagFlick_1:
                case MusicDataTag.TagFlick_2:
                case MusicDataTag.TagFlick_3:
                case MusicDataTag.TagFlick_4:
                case MusicDataTag.TagFlick_5:
                case MusicDataTag.TagFlick_6:
                case MusicDataTag.TagFlick_7:
                case MusicDataTag.TagFlick_8:
                case MusicDataTag.TagFlick_9:
                    eventTimeLine -= (score.EventEnd - score.EventTime);
                    isIdentFlick = true;
                    tapType = TapType.Flick;
                    break;
                default:
                    Debug.LogWarning("Invalid CurrentButtonList Tag=" + base.tag);
                    isErrorTap = true;
                    break;
            }
            // An unknown tag is dropped with no scoring and no effect, and the scan stops for this
            // call.
            if (isErrorTap)
            {
                CurrentButtonList.Remove(score);
                break;
            }
            //
            if (score.EventTime < eventTimeLine)
            {
                // Result starts as Bad. Only a held long note, or a Many note with enough inputs,
                // raises it, and the TapPerfect skill below can raise it further.
                ScoreResult result = ScoreResult.Bad;
                bool isScoreEffect = true;
                bool isShowMark = true;
                LiveDefine.TapSeCategory effectSeCategory = LiveDefine.TapSeCategory.Normal;
                // Manyボタンは判定しない
                if (!IsTagMany(score.nTag))
                {
                    // ----------------------------
                    // ロングタップの判定 ゆるくする
                    if (isIdentLongTap)
                    {
                        // A long note that expires while still inside its hold is counted Great
                        // and uses the long-release sound. Otherwise it stays Bad.
                        if (IsLongTapEventTime(score.EventTime, score.nTag))
                        {
                            result = ScoreResult.Great;
                            effectSeCategory = LiveDefine.TapSeCategory.LongUp;
                        }
                        // リストクリアする前のロング音を止める為
                        if (!IsLongTapActive(score.nTag))
                        {
                            // When no long tap on this tag is still held, every long sound cue in
                            // LongTapEventWork that has a name is stopped, not only the one for
                            // this note.
                            for (var index = 0; index < LongTapEventWork.Length; index++)
                            {
                                if (!string.IsNullOrEmpty(LongTapEventWork[index].CueName))
                                {
                                    StopTapSe(LongTapEventWork[index].CueName);
                                }
                            }
                        }
                    }
                    // --------------------------------
                    // フリック以外は全てボム
                    else if (!isIdentFlick)
                    {
                        // An expired Waza note uses up one pending Waza button, closes Waza input
                        // and ends the pre-appeal state.
                        if (isWazaTap)
                        {
                            WazaButtonCount--;
                            IsWazaInputOk = false;
                            EndBeforeAppeal();
                        }
                        else if (isAtkTap)
                        {
                            // An expired attack note still gets a normal result if its button is
                            // currently pressed. If it is not pressed, it is recorded as a failed
                            // attack.
                            if (IsAtkTapOn(score.nTag))
                            {
                                SetAtkTapResult(score, false);
                            }
                            else
                            {
                                SetAtkTapResultFailed(score);
                            }
                        }
                    }
                }
                else
                {
                    // Many notes are graded by the tap count. 0 or 1 taps leave Bad, 2 taps give
                    // Good, 3 give Great and 4 or more give Perfect. No mark is shown, and the
                    // counter image returns to its first sprite.
                    int manyIndex = GetTagManyIndex(score.nTag);
                    if (ManyTapInputs[manyIndex] < 2) { }
                    else if (ManyTapInputs[manyIndex] < 3) result = ScoreResult.Good;
                    else if (ManyTapInputs[manyIndex] < 4) result = ScoreResult.Great;
                    else result = ScoreResult.Perfect;

                    isShowMark = false;

                    ImageManyTapCounts[GetTagManyIndex(score.nTag)].sprite = SpriteManyNums[0];
                }
                // --------------------------------
                int btnTagNo = score.nTag;

                // Atkボタン判定済み　以外なら
                if (!isFlick && !IsAtkResult(isAtkTap, score.nTag))
                {
                    // The TapPerfect skill turns any non-Bad result into Perfect. Bad is never
                    // upgraded.
                    if (result != ScoreResult.Bad && IsSkill(SkillType.TapPerfect))
                    {
                        result = ScoreResult.Perfect;
                    }
                    // The tap type is adjusted for notes that share their time with another note
                    // before it is passed to scoring.
                    tapType = CheckTapTypeSame(tapType, score.IsSameTime);

                    bool isManualSectionScore = false;
                    if (result == ScoreResult.Bad)
                    {
                        // In attack mode a miss on a plain tap, Waza or flick note calls no
                        // SetScoreBad. Only long notes and attack notes record a Bad there, and
                        // notes for audience characters are skipped entirely.
                        if (IsLiveAttackMode())
                        {
                            // TagAtkObj以外処理を追加
                            if (!IsTagAtkObj(score.nTag))
                            {
                                if (!IsAtkButtonAudienceChara(score.nTag))
                                {
                                    int num = -1;
                                    int atkButtonIndex = -1;
                                    bool isExec = true;
                                    // Long notes are charged to TagLongCharaNum. Attack notes are
                                    // charged to their button's character only when that character
                                    // is an artist, and to -1 otherwise.
                                    if (isIdentLongTap)
                                    {
                                        num = TagLongCharaNum;
                                    }
                                    else if (IsTagAtk(score.nTag))
                                    {
                                        int index = GetTagAtkIndex(score.nTag);
                                        num = AtkButtonCharaNums[index];
                                        bool isArrChara = GetIsArtistChara(num);
                                        if (!isArrChara)
                                        {
                                            num = -1;
                                        }
                                    }
                                    else
                                    {
                                        isExec = false;
                                    }
                                    if (isExec)
                                    {
                                        SetScoreBad(tapType, num, atkButtonIndex);
                                    }
                                }
                            }
                            else
                            {
                                // A missed attack-object note ends its boss object as failed. In
                                // flick mode btnTagNo is moved to the matching flick slot, so the
                                // effect and the hide below act on that flick image instead.
                                ChangeBossObj(score.AtkObjPos, AlertAreaOne.BossObjEndType.Failed);
                                if (IsAtkObjFlick())
                                {
                                    btnTagNo = GetTagAtkObjFlickIndex(score.nTag);
                                }
                            }
                        }
                        else
                        {
                            // 最後にbadエフェクト追加
                            SetScoreBad(tapType);
                        }
                    }
                    else
                    {
                        // Outside attack mode a success pays rewards directly. In attack mode only
                        // long notes get extra handling here, which records their result per
                        // character and suppresses the generic effect.
                        if (!IsLiveAttackMode())
                        {
                            SetRewardsSuccess(result, tapType, 1f, isScoreEffect, isShowMark);
                        }
                        else if (isIdentLongTap)
                        {
                            AttackModeControllerList[(int)TagLongCharaNum].IsLongButton = true;
                            SetAtkLongResult(score, result);
                            isManualSectionScore = true;
                        }
                    }
                    // The effect is created only when the tag has an image slot and the long-note
                    // path did not already produce its own result.
                    if (ImageTapBases.Length > btnTagNo && !isManualSectionScore)
                    {
                        CreateTapScoreEffect(
                            ImageTapBases[btnTagNo],
                            result,
                            effectSeCategory,
                            false,
                            arrowRotZ
                        );
                    }
                }
                //-----------
                ButtonImageHide(btnTagNo);
                // Hides the button, then removes the score and ends the scan for this call.
                CurrentButtonList.Remove(score);
                break;
            }
        }
    }
    //
    private bool IsLongTapInList()
    {
        // Reports whether any long note is currently judgeable.
        bool isExist = false;
        foreach (MusicScore score in CurrentButtonList)
        {
            if (IsTagLong(score.nTag))
            {
                isExist = true;
                break;
            }
        }
        return isExist;
    }
    //
    private bool IsLongTapInList(int tag)
    {
        // Like the overload above, but a long note with the given tag does not count, so this asks
        // whether another long note is still present.
        bool isExist = false;
        foreach (MusicScore score in CurrentButtonList)
        {
            if (IsTagLong(score.nTag) && score.nTag != tag)
            {
                isExist = true;
                break;
            }
        }
        return isExist;
    }
    //
    // 画面TAP検知可能なスコアリストを全て削除
    protected void RemoveCurrentButtonListForce()
    {
        // Rings are released before Clear so that no note's effect object is left active or
        // orphaned.
        foreach (MusicScore score in CurrentButtonList)
        {
            SetActiveFalseOrDestroyRing(score);
        }
        CurrentButtonList.Clear();
        for (var count = 0; count < ImageTapBases.Length; count++)
        {
            if (ImageTapBases[count] != null)
            {
                ImageTapBases[count].gameObject.SetActive(false);
            }
        }
        // EventTime初期化
        ButtonNumber = 0;
        // Resets every time and tag marker used to pair or space upcoming notes, so the next
        // spawned note starts from a clean state.
        ButtonNumberEventTime = 0;
        SameTimeEventTime = 0;
        EventTimePreTapAndFlick = 0;
        TagPreTapAndFlick = 0;
        EventTimePreLong = 0;
        TagPreLong = 0;
        //
        StopLoopSeLongDown();
    }
    /// <summary>
    /// アタックステージ 非表示　エフェクト用 または破棄
    /// </summary>
    protected void SetActiveFalseOrDestroyRing(MusicScore tapData)
    {
        // Rings for tap, Waza, attack and attack-object notes that have a TapEffectController are
        // only deactivated, which keeps them for reuse. All other rings, and all rings when
        // TapEffectsManager is null, are destroyed. Either way the note drops its reference.
        if (tapData.Ring != null) 
        {
            int tag = tapData.nTag;
            bool isDestroy = true;
            if (TapEffectsManager != null)
            {
                if (IsTagTap(tag) ||
                    IsTagWaza(tag) ||
                    IsTagAtk(tag) ||
                    IsTagAtkObj(tag)
                   )
                {
                    if (tapData.Ring != null)
                    {
                        TapEffectController ringCtrl = tapData.Ring.GetComponent<TapEffectController>();
                        if (ringCtrl != null)
                        {
                            ringCtrl.SetActive(false);
                            isDestroy = false;
                        }
                    }
                }
            }
            if (isDestroy)
            {
                Destroy(tapData.Ring);
            }
            tapData.Ring = null;
        }
    }
    /// <summary>
    /// 形として残す（Destroy）
    /// </summary>
    private void AddGoButtonBarList(GameObject go)
    {
        // Null objects are ignored, so GoButtonBars holds only real instances.
        if (go != null)
        {
            GoButtonBars.Add(go);
        }
    }
    //
    // みえなくする 表示にもどす
    protected void ButtonImageHide(int tag)
    {
        // A tag outside the button range is logged as an error and nothing is hidden. A Many tag
        // takes the extra cleanup path.
        if (IsTagButton(tag))
        {
            if (IsTagMany(tag))
            {
                SetActiveFalseTagMany(tag);
            }
            else if (ImageTapBases.Length > tag)
            {
                StartCoroutine(SetActiveFalseButton(ImageTapBases[tag]));
            }
        }
        else
        {
            Debug.LogError("ButtonImageHide() tag=" + tag);
        }
    }
    //
    /// <summary>
    /// Manyの円を0.1秒表示→非表示
    /// </summary>
    private void SetActiveFalseTagMany(int tag)
    {
        // Hides both the button image and the Many counter image, then resets that slot's tap
        // count so the next Many note starts from zero.
        StartCoroutine(SetActiveFalseButton(ImageTapBases[tag]));
        int index = GetTagManyIndex(tag);
        StartCoroutine(SetActiveFalseButton(ImageManyTapEtcs[index]));
        ManyTapInputs[index] = 0;
    }
    /// <summary>
    /// manyTap
    /// </summary>
    private int GetTagManyIndex(int tag)
    {
        // TagMany = 30
        return tag - (int)MusicDataTag.TagMany;
    }
    /// <summary>
    /// longTap
    /// </summary>
    private int GetTagLongIndex(int tag)
    {
        // Each GetTag*Index helper turns a tag into a 0-based slot within its family by
        // subtracting the family's first tag. The result is only valid when the tag is already in
        // that family's range.
        return tag - (int)MusicDataTag.TagLong;
    }
    //
    private int GetTagFlickIndex(int tag)
    {
        return tag - (int)MusicDataTag.TagFlick;
    }
    //
    private int GetTagWazaIndex(int tag)
    {
        return tag - (int)MusicDataTag.TagWaza;
    }
    //
    private int GetTagAtkIndex(int tag)
    {
        return tag - (int)MusicDataTag.TagAtk;
    }
    //
    private int GetTagAtkObjIndex(int tag)
    {
        return tag - (int)MusicDataTag.TagAtkObj;
    }
    //
    private int GetTagAtkObjFlickIndex(int tag)
    {
        // Maps an attack-object tag to the flick tag at the same offset. For example, TagAtkObj_3
        // maps to TagFlick + 3, which is TagFlick_3.
        return (int)MusicDataTag.TagFlick + GetTagAtkObjIndex(tag);
    }
    //
    /// <summary>
    /// ボタン8分音符間隔＋７拍分（リズムラインに達するまだ十分余裕があるのに見えてしまうので）
    /// </summary>
    private void SetWazaButtonCount()
    {
        // Runs only when no Waza count is pending. It counts this note plus each Waza note that
        // follows it without a gap. For example, if the next notes are Waza, Waza, Tap, the count
        // becomes 3.
        if (WazaButtonCount <= 0)
        { // 最初の１回目は
            IsWazaInputOk = true;
            WazaButtonCount++; // 初回
            int count = 1;
            while (true)
            {
                var tagData = GetMusicScoreNext(count++);
                if (tagData != null)
                {
                    if ((int)MusicDataTag.TagWaza <= tagData.nTag && tagData.nTag <= (int)MusicDataTag.TagWaza_9)
                    {
                        WazaButtonCount++; // 後だし
                    }
                    else break;
                }
                else break;
            }
        }
    }
    //
    private bool IsAppealWazaTagLast()
    {
        // Unlike SetWazaButtonCount, this looks through the whole rest of the score list. It
        // returns false as soon as any later Waza note exists, and true only if none does.
        bool isLast = true;
        int count = 1;
        while (true)
        {
            var tagData = GetMusicScoreNext(count++);
            if (tagData != null)
            {
                if ((int)MusicDataTag.TagWaza <= tagData.nTag && tagData.nTag <= (int)MusicDataTag.TagWaza_9)
                {
                    isLast = false;
                    break;
                }
            }
            else break;
        }
        return isLast;
    }
    //
    /// <summary>
    /// Waza開始
    /// </summary>
    private bool StartAppealWaza(int charaNumber, bool isAudienceReaction)
    {
        // Refuses to start when there is no character, when an appeal is already running, or while
        // speed-up is active, and returns false so the caller can skip the appeal.
        if (charaNumber == -1 || CurrentMusicMode == MusicMode.AppealWaza || SpeedingUp)
        {
            Debug.LogWarning("During AppealWaza MusicMode Number or SpeedingUp");
            return false;
        }

        // The pre-appeal state is closed before the appeal flags and the camera state are set, so
        // the two states never overlap.
        EndBeforeAppeal();

        IsAppealWaza = true;
        IsAppealWazaScore = true;
        CurrentMusicMode = MusicMode.AppealWaza;
        AppealController.SetState(AppealWazaController.AppealCameraState.Init, new AppealWazaController.AddPointEvent(AddPoints));
        CameraType = 0;
        AppealWazaCount++;
        SelectWhellNumber = charaNumber;
        IsAudienceReaction = isAudienceReaction;
        if (YoukiGaugeController != null)
        {
            YoukiGaugeController.SetIsWazaFire(charaNumber);
        }
        if (HpDamageFlashController != null)
        {
            HpDamageFlashController.StopHpDamageFlash();
        }
        //
        if (IsLiveAttackMode() && IsGuestBoss)
        {
            FavoriteBalloon.CloseBalloon();
        }
        SetActiveAppealChanceMessage(false);

        return true;
    }
    //
    /// <summary>
    /// 技が発動する妖怪（一覧の位置では無く、妖怪ID）からキャラ番号テーブルを作る
    /// </summary>
    protected void SetAppealWazaCharaNumTable()
    {
        // Maps each activating youkai id to its position in DeliveryUserYoukais, taking the first
        // match. An id with no match leaves that table entry as it was.
        if (YoukaiAppealActivations != null)
        { // LiveScene null
            for (var loop = 0; loop < YoukaiAppealActivations.Length; loop++)
            {
                int youkaiId = YoukaiAppealActivations[loop];
                for (var charaNumber = 0; charaNumber < DeliveryUserYoukais.Length; charaNumber++)
                {
                    if (DeliveryUserYoukais[charaNumber].id == youkaiId)
                    {
                        AppealWazaCharaNumTable[loop] = charaNumber;
                        break;
                    }
                }
            }
        }
    }
    //
    protected int GetAppealWazaCountMax()
    {
        // Counts the table entries that are not -1, which is the number of appeals that can fire.
        int countMax = 0;
        for (int i = 0; i < AppealWazaCharaNumTable.Length; i++)
        {
            if (AppealWazaCharaNumTable[i] != -1)
            {
                countMax++;
            }
        }
        return countMax;
    }
    //
    private MusicScore GetMusicScoreNext(int addCount = 1)
    {
        MusicScore musicScore = null;
        // Looks ahead from MusicScoreCounter and returns null past the end of the list, which also
        // ends the look-ahead loops above.
        int nextMusicScore = MusicScoreCounter + addCount;
        var currentMusicScoreList = GetMusicScoreList();
        if (nextMusicScore < currentMusicScoreList.Count)
        {
            musicScore = currentMusicScoreList[nextMusicScore];
        }
        return musicScore;
    }
    //
    private MusicScore GetMusicScoreNextOmen(int addCount)
    {
        MusicScore musicScore = null;
        // Same look-ahead as GetMusicScoreNext, but counted from MusicScoreCounterOmen.
        int nextMusicScore = MusicScoreCounterOmen + addCount;
        var currentMusicScoreList = GetMusicScoreList();
        if (nextMusicScore < currentMusicScoreList.Count)
        {
            musicScore = currentMusicScoreList[nextMusicScore];
        }
        return musicScore;
    }
    //
    private MusicScore GetMusicScoreNextWaza(int addCount)
    {
        MusicScore musicScore = null;
        // Counted from MusicScoreCounterWaza, and it also accepts negative offsets, returning null
        // when the index falls below zero.
        int nextMusicScore = MusicScoreCounterWaza + addCount;
        var currentMusicScoreList = GetMusicScoreList();
        if (nextMusicScore >= 0 && nextMusicScore < currentMusicScoreList.Count)
        {
            musicScore = currentMusicScoreList[nextMusicScore];
        }
        return musicScore;
    }
    //
    private bool IsTagButton(int tag)
    {
        // TagButtonMax is used as the exclusive upper bound of all note tags.
        return 0 <= tag && tag < (int)MusicDataTag.TagButtonMax;
    }
    //
    protected bool IsTagTap(int tag)
    {
        // Tap tags begin at 0, so this range also covers the lowest tag value.
        return 0 <= tag && tag <= (int)MusicDataTag.TagTap_19;
    }
    //
    private bool IsTagAtk(int tag)
    {
        return (int)MusicDataTag.TagAtk <= tag && tag <= (int)MusicDataTag.TagAtk_19;
    }
    //
    private bool IsTagAtkObj(int tag)
    {
        return (int)MusicDataTag.TagAtkObj <= tag && tag <= (int)MusicDataTag.TagAtkObj_9;
    }
    //
    private bool IsTagWaza(int tag)
    {
        return (int)MusicDataTag.TagWaza <= tag && tag <= (int)MusicDataTag.TagWaza_9;
    }
    //
    protected bool IsTagFlick(int tag)
    {
        return (int)MusicDataTag.TagFlick <= tag && tag <= (int)MusicDataTag.TagFlick_9;
    }
    //
    protected bool IsTagLong(int tag)
    {
        return (int)MusicDataTag.TagLong <= tag && tag <= (int)MusicDataTag.TagLong_9;
    }
    //
    private bool IsTagMany(int tag)
    {
        return (int)MusicDataTag.TagMany <= tag && tag <= (int)MusicDataTag.TagMany_9;
    }
    //
    /// <summary>
    /// SEナンバー指定は８文字びったり
    /// </summary>
    private void SetTapSeSetNumber()
    {
        // Caches the five per-song tap sound names by category, so later lookups are array reads.
        Music musicData = MusicDatabase.GetDataFromID(CurrentBgmNumber);
        TapSeNames[(int)LiveDefine.TapSeCategory.Normal] = musicData.TapSeNormal();
        TapSeNames[(int)LiveDefine.TapSeCategory.LongDown] = musicData.TapSeLongDown();
        TapSeNames[(int)LiveDefine.TapSeCategory.LongUp] = musicData.TapSeLongUp();
        TapSeNames[(int)LiveDefine.TapSeCategory.Flick] = musicData.TapSeFlick();
        TapSeNames[(int)LiveDefine.TapSeCategory.Miss] = musicData.TapSeMiss();
    }
    //
    private string GetTapSeSpecified(LiveDefine.TapSeCategory category)
    {
        return TapSeNames[(int)category];
    }
    private string GetTapSeSpecified(LiveDefine.TapSeCategory category, ScoreResult result)
    {
        // Bad always uses the category's base name. Other results replace that category's
        // placeholder text with the variant indexed by |result - ScoreResutFixNumber|.
        string seName = TapSeNames[(int)category];
        if (result != ScoreResult.Bad)
        {
            int resultIndex = Mathf.Abs((int)result - ScoreResutFixNumber);

            seName = seName.Replace(ReplacedMusicNumbers[(int)category], ReplaceMusicNumbers[(int)category][resultIndex]);
        }
        return seName;
    }
    // Seタップ再生処理
    protected void PlaySeTapScore(ScoreResult score, string seName)
    {
        // A null name plays nothing. For Bad, the Miss category's base name is played instead of
        // the given name.
        if (seName != null)
        {
            if (score != ScoreResult.Bad)
            {
                PlayTapSe(seName);
            }
            else
            {
                PlayTapSe(GetTapSeSpecified(LiveDefine.TapSeCategory.Miss, score));
            }
        }
    }
    /// <summary>
    /// Long音終了判定処理
    /// </summary>
    private void MonitoringLoopSeStop()
    {
        // Stops the long-hold sounds once when long taps go inactive. The flag blocks repeat stops
        // on later frames and is cleared as soon as a long tap is active again.
        if (!IsLongTapActive())
        {
            if (!IsMonitoringLoopSeStop)
            {
                StopLoopSeLongDown();
                IsMonitoringLoopSeStop = true;
            }
        }
        else
        {
            IsMonitoringLoopSeStop = false;
        }
    }
    //
    protected void StopLoopSeLongDown()
    {
        for (var loop = 0; loop < LongTapEventWork.Length; loop++)
        {
            string cueName = LongTapEventWork[loop].CueName;
            if (!string.IsNullOrEmpty(cueName))
            {
                StopTapSe(cueName);
            }
        }
    }
    /// <summary>
    /// ラベルで探す
    /// </summary>
    private static GameObject FindDeep(GameObject self, string name, bool includeInactive = false)
    {
        // GetComponentsInChildren also returns the object's own Transform, so self can match. The
        // first match in hierarchy order wins, and null is returned if nothing matches.
        var childs = self.GetComponentsInChildren<Transform>(includeInactive);
        foreach (var child in childs)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
        }
        return null;
    }
    /// <summary>
    /// 指定したGameObjectを破棄し、nullを代入する
    /// </summary>
    protected void DestoryGameObject(ref GameObject go)
    {
        // Because go is passed by ref, the caller's own field is nulled, which keeps later null
        // checks accurate after Destroy.
        if (go != null)
        {
            Destroy(go);
            go = null;
        }
    }
    //
    /// <summary>
    /// AutoPerfectモード用変数初期化
    /// </summary>
    private void InitAutoPerfect()
    {
        // Clears the hold flags, the next-tap times and the list of attack tags already played, so
        // auto input starts fresh.
        for (var index = 0; index < LongTapFlags.Length; index++)
        {
            LongTapFlags[index] = false;
        }
        for (var index = 0; index < ManyTapCounts.Length; index++)
        {
            ManyTapCounts[index] = 0f;
        }
        AtkButtonTagPreList.Clear();
    }
    //
    /// <summary>
    /// AutoPerfectモード 自動入力
    /// </summary>
    private void UpdateAutoPerfect()
    {
        // Auto input runs only when no mode change is under way, and only for notes whose
        // EventTime has been reached.
        if (ModeChangeState != ModeChangeStateType.None) return;

        if (Singleton<GameManager>.Instance.AutoPerfect && CurrentButtonList != null)
        {
            for (int count = 0; count < CurrentButtonList.Count; count++)
            {
                MusicScore score = CurrentButtonList[count];
                long bgmTime = GetBgmTimeThis();
                if (score.EventTime <= bgmTime)
                {
                    switch ((MusicDataTag)score.nTag)
                    {
                        case MusicDataTag.TagTap:
                        case MusicDataTag.TagTap_1:
                        case MusicDataTag.TagTap_2:
                        case MusicDataTag.TagTap_3:
                        case MusicDataTag.TagTap_4:
                        case MusicDataTag.TagTap_5:
                        case MusicDataTag.TagTap_6:
                        case MusicDataTag.TagTap_7:
                        case MusicDataTag.TagTap_8:
                        case MusicDataTag.TagTap_9:
                        case MusicDataTag.TagTap_10:
                        case MusicDataTag.TagTap_11:
                        case MusicDataTag.TagTap_12:
                        case MusicDataTag.TagTap_13:
                        case MusicDataTag.TagTap_14:
                        case MusicDataTag.TagTap_15:
                        case MusicDataTag.TagTap_16:
                        case MusicDataTag.TagTap_17:
                        case MusicDataTag.TagTap_18:
                        case MusicDataTag.TagTap_19:
                            TapAction(score.nTag);
                            break;
                        case MusicDataTag.TagAtk:
                        case MusicDataTag.TagAtk_1:
                        case MusicDataTag.TagAtk_2:
                        case MusicDataTag.TagAtk_3:
                        case MusicDataTag.TagAtk_4:
                        case MusicDataTag.TagAtk_5:
                        case MusicDataTag.TagAtk_6:
                        case MusicDataTag.TagAtk_7:
                        case MusicDataTag.TagAtk_8:
                        case MusicDataTag.TagAtk_9:
                        case MusicDataTag.TagAtk_10:
                        case MusicDataTag.TagAtk_11:
                        case MusicDataTag.TagAtk_12:
                        case MusicDataTag.TagAtk_13:
                        case MusicDataTag.TagAtk_14:
                        case MusicDataTag.TagAtk_15:
                        case MusicDataTag.TagAtk_16:
                        case MusicDataTag.TagAtk_17:
                        case MusicDataTag.TagAtk_18:
                        case MusicDataTag.TagAtk_19:
                            {
                                // 同じボタンは１度だけ
                                if (AtkButtonTagPreList.Contains(score.nTag))
                                {
                                    break;
                                }
                                // The list keeps at most 11 tags. Once it holds more than 10, the
                                // oldest is dropped before the new tag is added, so each attack
                                // tag is only played once while it stays in the list.
                                if (AtkButtonTagPreList.Count > 10)
                                {
                                    AtkButtonTagPreList.RemoveAt(0);
                                }
                                AtkButtonTagPreList.Add(score.nTag);
                                int atkIndex = GetTagAtkIndex(score.nTag);
                                AtkTapAction(atkIndex);
                                // About six in ten presses are released as a plain tap. The rest
                                // are flicked in a random enabled direction.
                                if (Random.Range(0f, 10f) <= 6f)
                                {
                                    AtkTapActionUp(atkIndex);
                                }
                                else
                                {
                                    AtkButtonController atkButton = AtkButtonControllers[atkIndex];
                                    // In check-data mode every direction is disabled first, so the
                                    // flick path always falls back to a plain release.
                                    if (Singleton<GameManager>.Instance.AutoPerfectCheckDataMode)
                                    {
                                        for (var index = 0; index < atkButton.IsActives.Length; index++)
                                        {
                                            atkButton.IsActives[index] = false;
                                        }
                                    }
                                    // 有効なフリック方向から選ぶ
                                    List<int> activeDirections = new List<int>();
                                    for (var index = 0; index < atkButton.IsActives.Length; index++)
                                    {
                                        if (atkButton.IsActives[index])
                                        {
                                            activeDirections.Add(index);
                                        }
                                    }
                                    // With no enabled direction, the button is released as a tap
                                    // instead.
                                    if (activeDirections.Count > 0)
                                    {
                                        int direction = activeDirections[Random.Range(0, activeDirections.Count)];
                                        atkButton.AtkFlickActionEnter(direction);
                                    }
                                    else
                                    {
                                        AtkTapActionUp(atkIndex);
                                    }
                                }
                            }
                            break;
                        case MusicDataTag.TagAtkObj:
                        case MusicDataTag.TagAtkObj_1:
                        case MusicDataTag.TagAtkObj_2:
                        case MusicDataTag.TagAtkObj_3:
                        case MusicDataTag.TagAtkObj_4:
                        case MusicDataTag.TagAtkObj_5:
                        case MusicDataTag.TagAtkObj_6:
                        case MusicDataTag.TagAtkObj_7:
                        case MusicDataTag.TagAtkObj_8:
                        case MusicDataTag.TagAtkObj_9:
                            // Attack objects are either tapped and released, or flicked in the
                            // slot that matches their index, depending on the flick mode.
                            if (!IsAtkObjFlick())
                            {
                                AtkObjTapAction(GetTagAtkObjIndex(score.nTag));
                                AtkObjTapActionUp(GetTagAtkObjIndex(score.nTag));
                            }
                            else
                            {
                                SetAutoPerfectFlick(GetTagAtkObjIndex(score.nTag));
                            }
                            break;
                        case MusicDataTag.TagWaza:
                        case MusicDataTag.TagWaza_1:
                        case MusicDataTag.TagWaza_2:
                        case MusicDataTag.TagWaza_3:
                        case MusicDataTag.TagWaza_4:
                        case MusicDataTag.TagWaza_5:
                        case MusicDataTag.TagWaza_6:
                        case MusicDataTag.TagWaza_7:
                        case MusicDataTag.TagWaza_8:
                        case MusicDataTag.TagWaza_9:
                            WazaTapAction(GetTagWazaIndex(score.nTag));
                            break;
                        case MusicDataTag.TagLong:
                        case MusicDataTag.TagLong_1:
                        case MusicDataTag.TagLong_2:
                        case MusicDataTag.TagLong_3:
                        case MusicDataTag.TagLong_4:
                        case MusicDataTag.TagLong_5:
                        case MusicDataTag.TagLong_6:
                        case MusicDataTag.TagLong_7:
                        case MusicDataTag.TagLong_8:
                        case MusicDataTag.TagLong_9:
                            SetAutoPerfectLongTap(GetTagLongIndex(score.nTag), bgmTime, score.EventEnd);
                            break;
                        case MusicDataTag.TagFlick:
                        case MusicDataTag.TagFlick_1:
                        case MusicDataTag.TagFlick_2:
                        case MusicDataTag.TagFlick_3:
                        case MusicDataTag.TagFlick_4:
                        case MusicDataTag.TagFlick_5:
                        case MusicDataTag.TagFlick_6:
                        case MusicDataTag.TagFlick_7:
                        case MusicDataTag.TagFlick_8:
                        case MusicDataTag.TagFlick_9:
                            SetAutoPerfectFlick(GetTagFlickIndex(score.nTag));
                            break;
                        case MusicDataTag.TagMany:
                        case MusicDataTag.TagMany_1:
                        case MusicDataTag.TagMany_2:
                        case MusicDataTag.TagMany_3:
                        case MusicDataTag.TagMany_4:
                        case MusicDataTag.TagMany_5:
                        case MusicDataTag.TagMany_6:
                        case MusicDataTag.TagMany_7:
                        case MusicDataTag.TagMany_8:
                        case MusicDataTag.TagMany_9:
                            SetAutoPerfectManyTap(GetTagManyIndex(score.nTag), bgmTime);
                            break;
                    }
                }
            }
        }
    }
    //
    /// <summary>
    /// AutoPerfectモード ロングタップ 押す→離す
    /// </summary>
    private void SetAutoPerfectLongTap(int index, long bgmTime, int eventEnd)
    {
        // The first call presses the long note. Later calls release it once the BGM time passes
        // EventEnd, and the flag then allows a new press.
        if (!LongTapFlags[index])
        {
            LongTapActionPointerDown(index);
            LongTapFlags[index] = true;
        }
        else if (eventEnd < bgmTime)
        {
            LongTapActionPointerUp(index);
            LongTapFlags[index] = false;
        }
    }
    //
    /// <summary>
    /// AutoPerfectモード フリック
    /// </summary>
    private void SetAutoPerfectFlick(int index)
    {
        // Sets the recorded distance to the tap-up flick threshold between press and release, so
        // the release counts as a flick.
        FlickActionPointerDown(index);
        FlickEventWork[index].Distance = JudgeFlickDistanceTapUp;
        FlickActionPointerUp(index);
    }
    //
    /// <summary>
    /// AutoPerfectモード 連打
    /// </summary>
    private void SetAutoPerfectManyTap(int index, long bgmTime)
    {
        // ManyTapCounts holds the earliest time for the next tap. With an interval of 250, a tap
        // at 10000 blocks further taps until the time passes 10250.
        if (ManyTapCounts[index] < bgmTime)
        {
            ManyTapAction(index);
            ManyTapCounts[index] = bgmTime + GetBpmIntervalTimeForMany();
        }
    }
    //
    /// <summary>
    /// 連打間隔（半拍）
    /// </summary>
    private float GetBpmIntervalTimeForMany()
    {
        // Half of the song's beat interval, rounded to a whole number. For example, an interval of
        // 500 gives 250.
        return Mathf.RoundToInt(MusicDatabase.GetBpmIntervalFromID(CurrentBgmNumber) * 0.5f);
    }
    //
    /// <summary>
    /// アタック対象の観客を更新
    /// </summary>
    private void UpdateAttackTarget()
    {
        // The flags start all false, so each audience member not targeted by a nearby artist
        // attack note is switched off.
        bool[] isTargets = new bool[AudienceDispCountMax];
        if (IsLiveAttackMode() && CurrentButtonList != null)
        {
            for (int count = 0; count < CurrentButtonList.Count; count++)
            {
                MusicScore score = CurrentButtonList[count];
                long bgmTime = GetBgmTimeThis();
                // A note marks its target from 1000 before its EventTime until
                // JudgeTimingButtonAll after it.
                if (score.EventTime - 1000 <= bgmTime && bgmTime <= score.EventTime + JudgeTimingButtonAll && IsTagAtk(score.nTag))
                {
                    int index = GetTagAtkIndex(score.nTag);
                    int charaNum = AtkButtonCharaNums[index];
                    if (GetIsArtistChara(charaNum))
                    {
                        int targetNumber = GetAttackTargetNumber(charaNum);
                        isTargets[targetNumber] = true;
                    }
                }
            }
            for (var index = 0; index < isTargets.Length; index++)
            {
                if (StageAudienceYoukais[index] != null)
                {
                    StageAudienceYoukais[index].SetTarget(isTargets[index]);
                }
            }
        }
    }
    //
    /// <summary>
    /// 解像度比率変数初期化
    /// </summary>
    private void InitAspectRatioVariable()
    {
        float windowWidth = Screen.width;
        float windowHeight = Screen.height;

        // Ratios of the base screen size to the real window size, used to convert positions.
        MuleWidth = ScreenWidthBase / windowWidth;
        MuleHeight = ScreenHeightBase / windowHeight;

        float standardAspect = ScreenHeightBase / ScreenWidthBase;                // 640*1136は1.775／360*640（9:16）は1.778
        float realAspect = windowHeight / windowWidth;
        float mul = realAspect / standardAspect;
        // mul above 1 means the screen is taller than the base shape, and below 1 means it is
        // wider.
        ScreenPosYAdjust = mul;
        TapButtonAdjustPosY = mul;
        // A mul below 1 is pulled part of the way back toward 1. For example, mul 0.8 with an
        // adjust factor of 0.5 gives 0.8 + 0.2 × 0.5 = 0.9.
        if (TapButtonAdjustPosY < 1f)
        {
            TapButtonAdjustPosY += (1f - TapButtonAdjustPosY) * TapButtonAdjustPosYAdjust;
        }
        //
        CameraAdjustFov = mul * 1.1f;
        // The field of view factor gets 10% extra, and is then pulled toward 1 in the same way
        // when it falls below 1.
        if (CameraAdjustFov < 1f)
        {
            CameraAdjustFov += (1f - CameraAdjustFov) * CameraAdjustFovAdjust;
        }
        //
        TutorialPanelAdjustScale = 0.915f + (0.915f - (mul * 0.99f)); // mul = 0.881f,TutorialPanelAdjustScale = 0.95
        // チュートリアル矢印の補正
        float aspect = windowWidth / windowHeight;
        // A screen narrower than the standard width/height ratio raises the arrow offset above 1.
        // Results below 1 are clamped to 1.
        float standard = TutorialArrowAdjustStanderd - aspect;
        // 妖怪のポジションで調整
        TutorialArrowAdjustPosY = 1f + (standard * TutorialArrowAdjustMule);
        if (TutorialArrowAdjustPosY < 1f)
        {
            TutorialArrowAdjustPosY = 1f;
        }

        //
        SetIsiPhoneX();
    }
    //
    private void SetIsiPhoneX()
    {
        // 空白
    }
    /// <summary>
    /// Each call multiplies the value again, so it has to run once, after InitAspectRatioVariable
    /// has set TapButtonAdjustPosY, or the value is overwritten or compounded.
    /// </summary>
    private void SetiPhoneXTapButtonAdjust()
    {
        if (IsiPhoneX && !IsLiveAttackMode())
        {
            TapButtonAdjustPosY *= 1.15f;
        }
    }
}
