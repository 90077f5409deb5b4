/*
 * Builds and drives the characters and scenery of a rhythm game scene that has a normal live mode
 * and an attack mode. Coroutines wait for delivered ids or a stage id, then request models through
 * CharacterCreateController and StageCreateController. Once the async callbacks have filled the
 * fields, they raise IsCreateAudienceCharacters or IsCreateStage, which callers poll through the
 * matching getters. In attack mode, panel moves, appeal-zone entry and special-move readiness are
 * decided here and written into each AttackModeControllerList entry, and audience gauges decide
 * downs and forced clears. Skill rolls, timers and their UI run from UpdateSkill in both modes.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using MasterData;

public abstract partial class MusicGameBase : UseSceneBase
{
    #region AudienceCharacters
    /// <summary>
    /// Coroutine that waits until DeliveryAudienceYoukaiIds is assigned, starts one creation
    /// request per frame, and then spins until the async callbacks have appended enough entries to
    /// AudienceCharacters before it sets IsCreateAudienceCharacters.
    /// </summary>
    protected IEnumerator CoCreateAudienceYoukais()
    {
        while (DeliveryAudienceYoukaiIds == null) { yield return null; }

        // 観客妖怪生成準備
        //--------------------------------
        if (!IsGuestBoss)
        {
            int count = 0;
            while (count < DeliveryAudienceYoukaiIds.Length)
            {
                // A non-positive id ends the list, so ids {12, 7, 0} request two characters and
                // count ends at 2.
                if (DeliveryAudienceYoukaiIds[count] <= 0) { break; }
                SetAudienceCharacter(count);
                yield return 0;
                count++;
            }
            // Requests finish asynchronously, so this polls each frame until the callbacks have
            // added at least count characters (two in the example above). With count 0 it finishes
            // on the first pass.
            while (true)
            {
                var isCreate = true;
                for (int i = 0; i <= count; i++)
                {
                    if (AudienceCharacters.Count < count) { isCreate = false; break; }
                }
                if (isCreate) { IsCreateAudienceCharacters = true; break; }
                yield return null;
            }
        }
        else
        {
            // ボス用
            SetBossCharacter();
            // Boss path: a single request for the first id, then a wait until one character
            // exists.
            while (true)
            {
                var isCreate = true;
                for (int i = 0; i < 1; i++)
                {
                    if (AudienceCharacters.Count < 1) { isCreate = false; break; }
                }
                if (isCreate) { IsCreateAudienceCharacters = true; break; }
                yield return null;
            }
        }
    }

    private void SetAudienceCharacter(int index)
    {
        // The callback runs when the model is ready and reads the new object from
        // CharacterCreateController.CreatedGameObject, so that property must still hold this
        // request's result when the callback fires.
        CharacterCreateController.SetReq(DeliveryAudienceYoukaiIds[index], gameObject, (model, instrument, animator) =>
        {
            // One slot is appended and then slot index is written, which relies on callbacks
            // arriving in request order so that index equals the previous count.
            AudienceCharacters.Add(null);
            AudienceCharacters[index] = CharacterCreateController.CreatedGameObject;
            // The outer position index is the number of characters created so far. The first
            // callback uses AudiencePositionList[1][0] and the second uses [2][1]. Characters
            // start hidden and are shown later through SetActiveAudiences.
            AudienceCharacters[index].transform.localPosition = AudiencePositionList[AudienceCharacters.Count][index];
            AudienceCharacters[index].SetActive(false);
            AudienceCharacterAnimators.Add(AudienceCharacters[index].GetComponent<Animator>());
            // AudienceDispCount bounds the loop in SetActiveAudiences.
            AudienceDispCount++;
        }, isAudience: true, isAttack: true);
    }

    private void SetBossCharacter()
    {
        // The boss uses only the first delivered id, placed at AudiencePositionList[1][0] with
        // InitBossEulerAngles as its rotation. Its Animator is also kept as BossAnimator, and
        // AudienceDispCount is fixed at 1.
        CharacterCreateController.SetReq(DeliveryAudienceYoukaiIds[0], gameObject, (model, instrument, animator) =>
        {
            AudienceCharacters.Add(null);
            AudienceCharacters[0] = CharacterCreateController.CreatedGameObject;
            AudienceCharacters[0].transform.localPosition = AudiencePositionList[1][0];
            AudienceCharacters[0].transform.localEulerAngles = InitBossEulerAngles;
            AudienceCharacters[0].SetActive(false);
            AudienceCharacterAnimators.Add(AudienceCharacters[0].GetComponent<Animator>());
            BossAnimator = AudienceCharacterAnimators[0];
            AudienceDispCount = 1;
        }, isAudience: true, isAttack: true);
    }

    /// <summary>
    /// Polled by callers to learn when CoCreateAudienceYoukais has finished.
    /// </summary>
    protected bool IsCreateAudienceCharactersEnd()
    {
        return IsCreateAudienceCharacters;
    }

    protected void SetActiveAudiences(bool isActive)
    {
        // Only the first AudienceDispCount entries are touched, and null slots are skipped.
        for (int i = 0; i < AudienceDispCount; i++)
        {
            if (AudienceCharacters[i] != null) { AudienceCharacters[i].SetActive(isActive); }
        }
    }
    #endregion


    #region AttackModeController
    /// <summary>
    /// Does nothing when the object is null or carries no ShadowController; otherwise it passes the
    /// flag straight to SetDisableShadow.
    /// </summary>
    protected void DispShadow(ref GameObject go, bool isDisableShadow = false)
    {
        if (go == null) { return; }
        if (go.GetComponent<ShadowController>() == null) { return; }
        go.GetComponent<ShadowController>().SetDisableShadow(isDisableShadow);
    }

    /// <summary>
    /// Only SwapAttack and InAppealZone have an effect; other statuses are ignored. For a swap, the
    /// neighbour slot is the current position index plus one for Right and minus one for any other
    /// direction, so index 2 swapping Right looks for index 3.
    /// </summary>
    private void CheckPanelMove(int charaNum, AttackModeDefine.CharacterStatus status, AttackModeDefine.SwapDirection swapDirection = AttackModeDefine.SwapDirection.None)
    {
        if (status == AttackModeDefine.CharacterStatus.SwapAttack)
        {
            int swapIndex = swapDirection == AttackModeDefine.SwapDirection.Right ? AttackModeControllerList[charaNum].GetPositionIndex() + 1 : AttackModeControllerList[charaNum].GetPositionIndex() - 1;

            for (int i = 0; i < AttackModeControllerList.Length; i++)
            {
                if (swapIndex == AttackModeControllerList[i].GetPositionIndex())
                {
                    // The two characters take each other's current panel positions as targets, and
                    // the neighbour gets SwapMove with the same direction. If no controller holds
                    // swapIndex, only the acting character's status changes.
                    AttackModeControllerList[i].SetTargetPanelPosition(AttackModeControllerList[charaNum].GetCurrentPanelPos());
                    AttackModeControllerList[charaNum].SetTargetPanelPosition(AttackModeControllerList[i].GetCurrentPanelPos());
                    AttackModeControllerList[i].SetStatus(AttackModeDefine.CharacterStatus.SwapMove, swapDirection);
                    break;
                }
            }

            AttackModeControllerList[charaNum].SetStatus(status, swapDirection);
        }

        if (status == AttackModeDefine.CharacterStatus.InAppealZone)
        {
            SetPanelInAppealZone(charaNum, true);
        }
    }

    /// <summary>
    /// When isOnlyOne is true, the first character reported in the appeal zone is sent back with
    /// InAppealZoneBack before charaNum enters, so only one occupies it at a time. GetIsAppealZone
    /// also answers true under the auto flag, so in that case index 0 is the one picked.
    /// </summary>
    private void SetPanelInAppealZone(int charaNum, bool isOnlyOne)
    {
        if (isOnlyOne)
        {
            for (int i = 0; i < AttackModeControllerList.Length; i++)
            {
                if (GetIsAppealZone(i))
                {
                    AttackModeControllerList[i].SetStatus(AttackModeDefine.CharacterStatus.InAppealZoneBack, AttackModeDefine.SwapDirection.Max);
                    break;
                }
            }
        }

        AttackModeControllerList[charaNum].SetStatus(AttackModeDefine.CharacterStatus.InAppealZone, AttackModeDefine.SwapDirection.Max);
    }

    /// <summary>
    /// Maps the judgement to a panel reaction. Great, and any result other than Good or Bad, keeps
    /// ForwardAttack; Good gives None and Bad gives Back.
    /// </summary>
    private void SetPanelAttack(int charaNum, ScoreResult score)
    {
        AttackModeDefine.CharacterStatus status = AttackModeDefine.CharacterStatus.ForwardAttack;
        if (score == ScoreResult.Great)
        {
        }
        else if (score == ScoreResult.Good)
        {
            status = AttackModeDefine.CharacterStatus.None;
        }
        else if (score == ScoreResult.Bad)
        {
            status = AttackModeDefine.CharacterStatus.Back;
        }

        // A forward attack becomes InAppealZone only when the character flicked up and nobody
        // counts as in the appeal zone yet.
        if (status == AttackModeDefine.CharacterStatus.ForwardAttack
            && AttackModeControllerList[charaNum].GetIsFlickUp()
            && !IsAppealZoneChara())
        {//アピールZoneでスワイプアップして奥にはいって撃った場合はアピールZoneに入られる
            status = AttackModeDefine.CharacterStatus.InAppealZone;
        }

        AttackModeControllerList[charaNum].SetStatus(status, AttackModeDefine.SwapDirection.Max);

        // The boss attack order count is updated on every attack, with a flag telling whether the
        // result was Bad.
        UpdateBossAttackOrderCnt(charaNum, score == ScoreResult.Bad);
    }

    private void SetPanelStatus(int charaNum, AttackModeDefine.CharacterStatus status)
    {
        AttackModeControllerList[charaNum].SetStatus(status, AttackModeDefine.SwapDirection.Max);
    }

    private int GetAttackTargetNumber(int charaNum)
    {
        return AttackModeControllerList[charaNum].GetTargetAudienceYoukaiNumber();
    }

    /// <summary>
    /// The global auto flag and the current appeal chance character count as in the appeal zone
    /// regardless of the controller's own state.
    /// </summary>
    private bool GetIsAppealZone(int charaNum)
    {
        if (Singleton<GameManager>.Instance.AutoAtackModeAppealWaza || charaNum == AppealChanceCharaNum)
        {
            return true;
        }

        return AttackModeControllerList[charaNum].GetIsAppealZone();
    }

    private bool GetIsFlickUpNormal(int charaNum)
    {
        return AttackModeControllerList[charaNum].GetIsFlickUpNormal();
    }

    private InstrumentCategory GetInstrumentModelCategory(int charaNum)
    {
        return AttackModeControllerList[charaNum].GetInstrumentModelCategory();
    }

    /// <summary>
    /// Returns a new array indexed by PanelPositionType that says which directions charaNum may
    /// move; edits below go to this array, not to the one the controller returned. isFlick adds
    /// swipe rules, and isCheckTutorial lets the tutorial restrict the result further.
    /// </summary>
    private bool[] GetIsPanelMove(int charaNum, bool isFlick = false, bool isCheckTutorial = true)
    {
        bool[] isEnableList = new bool[(int)AttackModeDefine.PanelPositionType.Max];
        bool[] isEnableChara = AttackModeControllerList[charaNum].GetIsEnableMoveDirections();
        for (int i = 0; i < isEnableList.Length; i++) { isEnableList[i] = isEnableChara[i]; }

        if (isFlick)
        {
            // The normal swipe rules apply unless a guest boss is present and its warning is
            // playing.
            if (!IsGuestBoss || !IsBossWarningPlay())
            {
                // On a normal swipe Back is never allowed. Forward is allowed only when someone is
                // already in the appeal zone and this character flicked up, unless the character
                // can fire its special move, which always opens Forward.
                isEnableList[(int)AttackModeDefine.PanelPositionType.Back] = false;
                //アピールZoneは左右それぞれ、一人ずつ
                isEnableList[(int)AttackModeDefine.PanelPositionType.Forward] = IsAppealZoneChara() ? AttackModeControllerList[charaNum].GetIsFlickUp() : false;

                if (GetIsWazaFireable(charaNum))
                {
                    isEnableList[(int)AttackModeDefine.PanelPositionType.Forward] = true;
                }
            }
            else
            {
                // During a boss warning only Forward and Back remain possible. Each is closed when
                // AlertArea marks the cell ahead or behind as no-move.
                isEnableList[(int)AttackModeDefine.PanelPositionType.Left] = false;
                isEnableList[(int)AttackModeDefine.PanelPositionType.Right] = false;

                var currentPos = AttackModeControllerList[charaNum].GetCurrentPanelPos();
                // The lookup checks y+1 for Forward and y-1 for Back, after x has been shifted by
                // the fixed offset.
                currentPos.x += 2;    //移動不可ｖｻｽｩｼﾞ座標と被弾ご座標の差

                if (isEnableList[(int)AttackModeDefine.PanelPositionType.Forward]
                    && AlertArea.GetIsDontMove((int)currentPos.x, (int)currentPos.y + 1))
                {
                    isEnableList[(int)AttackModeDefine.PanelPositionType.Forward] = false;
                }
                if (isEnableList[(int)AttackModeDefine.PanelPositionType.Back]
                    && AlertArea.GetIsDontMove((int)currentPos.x, (int)currentPos.y - 1))
                {
                    isEnableList[(int)AttackModeDefine.PanelPositionType.Back] = false;
                }
            }
        }

        if (isCheckTutorial)
        {
            // Runs last, so tutorial restrictions override every rule above.
            SetTutorialLiveBattleAtkButtonDirections(ref isEnableList);
        }

        return isEnableList;
    }

    /// <summary>
    /// Builds swipe permissions steered by affinity. It starts from the flick rules with Back
    /// closed, finds the audience character with the best score and allows moving only toward it.
    /// </summary>
    private bool[] GetIsPanelAffinity(int charaNum)
    {
        //アピールから落ちる人はスワイプだけで、アフェイニティはサポートしない
        //空打ちでもスワイプでの操作とする

        bool[] isEnableList = GetIsPanelMove(charaNum, true);
        isEnableList[(int)AttackModeDefine.PanelPositionType.Back] = false;

        //■相性が良い反応線があるか調べる
        //相性の良い反応線がある場合にスワイプでの移動が可能であること（移動限界などは無視）
        //該当がない場合はDirectionが中央（ニュートラル？）の場合は落ちないように移動可能で、それ以外は移動不可で元の位置に戻っていく

        int[] favorites = new int[3];
        int[] directions = new int[3];

        int biggestFavorite = 0;
        int biggestFavoriteIndex = -1;

        int targetDirection = 0;

        var currentPos = GetPanelAdjustIndex(AttackModeControllerList[charaNum].GetCurrentPanelPos());
        for (int iAud = 0; iAud < AudienceCharacters.Count; iAud++)
        {
            var aud = AudienceCharacters[iAud];

            //全ての妖怪(注目はしない)の相性を見る
            favorites[iAud] = GetCorrectFavorite(iAud, charaNum);

            // Direction is the difference of panel indices: negative when the audience character's
            // index is below the current one, zero when they match.
            directions[iAud] = GetPanelAdjustIndex(aud.transform.position) - currentPos;

            //影響力やら好みやら方向の関係を出す。直線狙いやりた方向を追加する。
            if (favorites[iAud] > 0)
            {
                if (directions[iAud] == 0)
                {
                    favorites[iAud] += 20;
                }
                else if (directions[iAud] < 0)
                {
                    favorites[iAud] += 10;
                }
                else if (directions[iAud] > 0)
                {
                    favorites[iAud] += 0;
                }
            }

            //相性の一番大きい数値を探す
            if (biggestFavorite < favorites[iAud])
            {
                biggestFavorite = favorites[iAud];
                biggestFavoriteIndex = iAud;
            }
        }

        // With no positive score, targetDirection stays 0, so the checks below close both Left and
        // Right, and Forward keeps whatever GetIsPanelMove allowed.
        if (biggestFavoriteIndex != -1)
        {
            //相性の良い個体が見つかった場合の方向取得
            targetDirection = directions[biggestFavoriteIndex];

            // Forward stays open only when the best target is aligned, that is, at direction 0.
            isEnableList[(int)AttackModeDefine.PanelPositionType.Forward] = (targetDirection == 0);

            //妖怪に重なっている場合だけ中央に行く様に
        }

        //ターゲットの方向に入ったキャラがいないなら進行不可
        if (isEnableList[(int)AttackModeDefine.PanelPositionType.Left])
        {
            if (targetDirection >= 0) isEnableList[(int)AttackModeDefine.PanelPositionType.Left] = false;
        }

        if (isEnableList[(int)AttackModeDefine.PanelPositionType.Right])
        {
            if (targetDirection <= 0) isEnableList[(int)AttackModeDefine.PanelPositionType.Right] = false;
        }

        return isEnableList;
    }

    /// <summary>
    /// Starts from being in the appeal zone with the move ready. An active appeal chance
    /// (AppealChanceCharaNum not -1) then makes the answer true only for that character, and the
    /// tutorial ban forces false over everything.
    /// </summary>
    private bool GetIsWazaFireable(int charaNum)
    {
        var isOk = false;

        if (GetIsAppealZone(charaNum) && IsWazaFireable(charaNum))
        { isOk = true; }

        if (AppealChanceCharaNum == charaNum)
        { isOk = true; }
        else if (AppealChanceCharaNum != -1)
        { isOk = false; }

        if (IsBanTutorialAppealWaza)
        { isOk = false; }

        return isOk;
    }

    /// <summary>
    /// True when any character counts as in the appeal zone by GetIsAppealZone, including the auto
    /// and appeal chance cases.
    /// </summary>
    private bool IsAppealZoneChara()
    {
        var isAppealZone = false;

        for (int i = 0; i < AttackModeControllerList.Length; i++)
        {
            if (GetIsAppealZone(i))
            {
                isAppealZone = true;
                break;
            }
        }

        return isAppealZone;
    }

    /// <summary>
    /// Returns 0 during a boss warning. Otherwise it returns the smallest truncated panel y among
    /// the characters, starting the search from ModelIdKabukiroid, so the result never exceeds that
    /// value.
    /// </summary>
    private int GetPanelZSmallest()
    {
        var smallest = 0;
        if (IsBossWarningPlay()) { return smallest; }

        smallest = ModelIdKabukiroid;
        for (int i = 0; i < AttackModeControllerList.Length; i++)
        {
            var p = AttackModeControllerList[i].GetCurrentPanelPos();
            if ((int)p.y < smallest)
            {
                smallest = (int)p.y;
            }
        }
        return smallest;
    }

    private void ChangeAuraAnimatorState(bool isEffectOn)
    {
        for (int i = 0; i < AttackModeControllerList.Length; i++)
        {
            AttackModeControllerList[i].ChangeAuraAnimatorState(isEffectOn);
        }
    }
    #endregion


    #region AudienceYoukaiManager
    /// <summary>
    /// Normal live stops the audience; any other mode lets it run.
    /// </summary>
    protected void ChangeStopAudience()
    {
        if (IsLiveNormal())
        {
            AudienceManager.SetStopAudience(true);
        }
        else
        {
            AudienceManager.SetStopAudience(false);
        }
    }

    /// <summary>
    /// Only in attack mode: collects each stage audience gauge value in index order and passes them
    /// to the audience manager, except during the tutorial battle.
    /// </summary>
    private void UpdateCheckCurrentAudienceLife()
    {
        if (IsLiveAttackMode())
        {
            float[] currentPoints = new float[StageAudienceYoukais.Length];
            for (int i = 0; i < StageAudienceYoukais.Length; i++)
            {
                currentPoints[i] = AudienceGaugeController.GetCurrentPoint(i);
            }

            if (!IsSetTutorialLiveBattleID())
            {
                AudienceManager.CheckLifeStatus(currentPoints);
            }
        }
    }
    #endregion


    #region audience gauge
    /// <summary>
    /// Skipped outside attack mode, before the gauge exists, and while an appeal move or its result
    /// plays.
    /// </summary>
    private void UpdateIsZeroAudienceGauge()
    {
        if (!IsLiveAttackMode()) return;
        if (AudienceGaugeController == null) return;
        if (IsAppealWaza || IsAppealResultAttackMode) return;

        var count = 0;
        var downIndex = 0;
        for (int i = 0; i < StageAudienceYoukais.Length; i++)
        {
            // Every audience whose gauge is at zero counts toward the clear check on each call,
            // whether or not it went down just now.
            if (AudienceGaugeController.IsPointZero(i))
            {
                if (!IsGuestBoss)
                {
                    // Down effects start only when SetDownAudience returns true. AudienceDeadCount
                    // is passed before it is incremented, so the first down gets 0 and the second
                    // gets 1.
                    if (AudienceManager.SetDownAudience(i))
                    {
                        downIndex = i;
                        //down
                        StartAudienceYoukaiItemDisp(i, AudienceDeadCount++);
                    }
                }
                else
                {
                    BossController.Down();
                }

                SetAudienceCharaLargeValue(i);
                count++;
            }
        }
        // Three or more zero gauges force a clear, using the last audience newly downed in this
        // call (0 if none was). For a guest boss, gauge 0 alone is enough.
        if (count >= 3)
        {
            SetGameClearForce(downIndex);
        }
        else if (IsGuestBoss && AudienceGaugeController.IsPointZero(0))
        {
            SetGameClearForce(0);
        }
    }
    #endregion


    #region WazaGauge
    /// <summary>
    /// In attack mode and outside boss warnings, pushes each character's readiness into its
    /// controller; during a warning the controllers keep their last value.
    /// </summary>
    private void UpdateIsWazaFireable()
    {
        if (!IsLiveAttackMode()) { return; }
        if (IsBossWarningPlay()) { return; }

        for (int i = 0; i < AttackModeControllerList.Length; i++)
        {
            AttackModeControllerList[i].SetIsWazaFireable(IsWazaFireable(i));
        }
    }
    #endregion


    #region AppealZone
    /// <summary>
    /// Only attack mode has appeal zones; in other modes this does nothing.
    /// </summary>
    protected void SetActiveAppealZone(bool isActive)
    {
        if (IsLiveAttackMode())
        {
            for (int i = 0; i < AttackModeControllerList.Length; i++)
            {
                AttackModeControllerList[i].SetActiveAppealZone(isActive);
            }
        }
    }
    #endregion


    #region AppealWazaAttack
    /// <summary>
    /// Picks the first character that is in the appeal zone and ready, honouring an active appeal
    /// chance. The large ready board is shown over it only if an upcoming or current attack button
    /// belongs to that character as an artist.
    /// </summary>
    private void UpdateAppealWazaFireableBoard()
    {
        if (!IsLiveAttackMode()) { return; }
        if (IsBanTutorialAppealWaza) { return; }

        var isOk = false;
        // okCharaNum stays 0 when nothing qualifies; isOk is then false, so the board is still
        // hidden.
        var okCharaNum = 0;

        for (int i = 0; i < AttackModeControllerList.Length; i++)
        {
            if (GetIsAppealZone(i) && IsWazaFireable(i))
            {
                if (AppealChanceCharaNum == -1 || i == AppealChanceCharaNum)
                {
                    isOk = true;
                    okCharaNum = i;
                    break;
                }
            }
        }

        if (!IsBossWarningPlay())
        {
            var existMusicOkChara = false;
            for (int i = 0; i < AtkButtonOmenList.Count; i++)
            {
                if (IsButtonArtistChara(AtkButtonOmenList[i], okCharaNum))
                {
                    existMusicOkChara = true;
                    break;
                }
            }
            if (!existMusicOkChara)
            {
                foreach (var score in CurrentButtonList)
                {
                    if (IsButtonArtistChara(score, okCharaNum))
                    {
                        existMusicOkChara = true;
                        break;
                    }
                }
            }

            if (isOk && existMusicOkChara)
            {
                var pos = GetAppealWazaBoardPos(okCharaNum);
                AppealWazaAttack.SetActiveAppealWazaFireableBoard(true, pos, YoukaiList[okCharaNum].transform);
            }
            else
            {
                AppealWazaAttack.SetActiveAppealWazaFireableBoard(false);
            }

            // The chosen character's small mark is hidden because the board replaces it. Every
            // other ready character shows a mark with its needed soul count, and the rest are
            // hidden.
            for (int i = 0; i < AttackModeControllerList.Length; i++)
            {
                if (isOk && existMusicOkChara && i == okCharaNum)
                {
                    AppealWazaAttack.SetActiveAppealWazaOkMark(i, false);
                }
                else if (IsWazaFireable(i))     //アピールチャンスが発生していない場合
                {
                    var pos = GetAppealWazaBoardPos(i);
                    AppealWazaAttack.SetActiveAppealWazaOkMark(i, true, pos, YoukaiList[i].transform, NeededSoulCounts[i]);
                }
                else
                {
                    AppealWazaAttack.SetActiveAppealWazaOkMark(i, false);
                }
            }
        }
        else
        {
            SetActiveOffPlayEnd();
            AppealWazaAttack.SetActiveAppealWazaFireableBoard(false);
        }
    }

    /// <summary>
    /// True only when the score carries an attack tag, its character mapped through GetTagAtkIndex
    /// and AtkButtonCharaNums equals cmpCharaNum, and that character is an artist.
    /// </summary>
    private bool IsButtonArtistChara(MusicScore score, int cmpCharaNum)
    {
        var isArtist = false;

        if (IsTagAtk(score.nTag))
        {
            int IDindex = GetTagAtkIndex(score.nTag);
            int charaNum = AtkButtonCharaNums[IDindex];
            if (GetIsArtistChara(charaNum) && charaNum == cmpCharaNum)
            {
                isArtist = true;
            }
        }

        return isArtist;
    }


    /// <summary>
    /// Returns early when AppealWazaAttack is null; otherwise hides the board and every ready mark.
    /// </summary>
    protected void SetActiveOffPlayEnd()
    {
        if (AppealWazaAttack == null) { return; }
        AppealWazaAttack.SetActiveAppealWazaFireableBoard(false);
        AppealWazaAttack.SetActiveOffAppealWazaOkMarkAll();
    }

    /// <summary>
    /// Places the board relative to the character. z is fixed; x is the character's local x divided
    /// by AppealWazaFireableBoardPosXDiv (300 / 100 gives 3); y is the waist height plus a per-size
    /// offset, or 0 when there is no waist.
    /// </summary>
    private Vector3 GetAppealWazaBoardPos(int index)
    {
        //初期の位置調整
        Vector3 tmp = Vector3.zero;
        tmp.z = AppealWazaFireableBoardPosZ;
        tmp.x = YoukaiList[index].transform.localPosition.x / AppealWazaFireableBoardPosXDiv;

        //腰の仕込み位置の取得
        if (chara_data[index].Waist != null)
        {
            var p = chara_data[index].Waist.transform.localPosition;
            tmp.y += p.y + AppealWazaFireableBoardAjustYs[chara_data[index].CharaSize];
        }

        return tmp;
    }
    #endregion


    #region Stage
    /// <summary>
    /// Coroutine that waits for a nonzero CurrentStageID, resolves the stage id for the mode and
    /// loads the normal or attack stage. It sets IsCreateStage last, so GetIsCreateStage reports
    /// true only after all setup.
    /// </summary>
    private IEnumerator CoCreateStage()
    {
        while (CurrentStageID == 0) { yield return null; }

        var liveStageID = -1;
        if (IsLiveAttackMode())
        {
            liveStageID = GetLiveStageDataBase(CurrentStageID).Id();
        }
        else
        {
            // Outside attack mode, a positive stage id takes the current song's rhythm stage and a
            // negative one uses the live stage table. The tutorial id overrides both.
            if (0 < CurrentStageID)
            {
                //楽曲の設定を取得
                var music = Database<Music>.Get(CurrentBgmNumber);
                liveStageID = music.RhythmStageId();
            }
            else
            {
                liveStageID = GetLiveStageDataBase(CurrentStageID).Id();
            }

            if (IsTutorial())
            {
                liveStageID = TutorialLiveStageID;
            }
        }

        // The two load branches need opposite values of IsLiveAttackMode, so at most one runs and
        // the shared wait flag serves only that one.
        var isLoadWait = false;
        if (StageBg == null && !IsLiveAttackMode())
        {
            StageCreateController.SetReq(liveStageID, null, (model) =>
            {
                StageBg = model;
                StageBgGimmick = StageBg.GetComponent<StageGimmick>();
                StageBgLightMap = StageBg.GetComponent<LoadLightmap>();
                isLoadWait = true;
            });
            while (!isLoadWait) { yield return null; }
        }

        if (AttackModeStageEtc == null && IsLiveAttackMode())
        {
            StageCreateController.SetReq(liveStageID, null, (model) =>
            {
                AttackModeStageBg = model;
                isLoadWait = true;
            }, true);
            while (!isLoadWait) { yield return null; }

            // The attack mode extras are created after the stage model arrives. The audience
            // manager starts stopped and receives the controller list, and the aura starts hidden.
            AttackModeStageEtc = Instantiate(Resources.Load(AttackStageEtcPath)) as GameObject;
            AudiencePrefab = Instantiate(Resources.Load("3D/bg/Audience/Attack_phase1/AudienceYoukais")) as GameObject;
            AudienceManager = AudiencePrefab.GetComponent<AudienceYoukaiManager>();
            AudienceManager.SetStopAudience(true);
            AudienceManager.SetArtistData(AttackModeControllerList);
            AppealZoneAnimator = FindDeep(AttackModeStageEtc, "apeal_zone_import").GetComponent<Animator>();
            AttackModeStageBgLightMap = AttackModeStageBg.GetComponent<LoadLightmap>();

            AppealZoneAura = Instantiate(Resources.Load("3D/Effect/AttackMode/aura/aura")) as GameObject;
            AppealZoneAura.SetActive(false);

            //モブマテリアル
            if (StageMobMaterialController != null)
            {
                var controller = AttackModeStageEtc.GetComponent<AttackMobMaterialController>();
                if (controller != null)
                {
                    controller.SetMobMaterial(StageMobMaterialController.GetMobMaterialFromLiveStageID(liveStageID));
                }
            }
        }

        AppealController.CreateStageWazaBg();

        InitLoadLightMapOnEnable();

        IsCreateStage = true;
    }

    protected bool GetIsCreateStage()
    {
        return IsCreateStage;
    }

    /// <summary>
    /// Re-runs lightmap setup on the audience stage when it exists, otherwise on the normal stage
    /// if it is loaded.
    /// </summary>
    internal void InitLoadLightMapOnEnable()
    {
        if (AudienceStageBg == null)
        {
            if (StageBg != null)
            {
                StageBg.GetComponent<LoadLightmap>().OnEnable();
            }
        }
        else
        {
            AudienceStageBg.GetComponent<LoadLightmap>().OnEnable();
        }
    }

    /// <summary>
    /// IsStageBgOnScreen makes repeated calls with the same value do nothing, so the offset never
    /// stacks. Turning on lowers local y by StageBgAddPosY, and turning off raises it back.
    /// </summary>
    protected void SetStageBgOnScreen(bool isOn)
    {
        if (StageBg == null) { return; }
        if (IsStageBgOnScreen == isOn) { return; }

        var add = isOn ? -StageBgAddPosY : StageBgAddPosY;
        AddGameObjectPosY(ref StageBg, add);
        if (isOn && StageBgLightMap != null)
        {
            //軌道修正
            StageBgLightMap.OnEnable();
        }

        IsStageBgOnScreen = isOn;
    }

    /// <summary>
    /// The same toggle guard applies to the attack stage extras. Turning on also activates them,
    /// turning off only moves them back, and AttackModeStageBg's active state follows isOn.
    /// </summary>
    protected void SetAttackModeStageBgOnScreen(bool isOn)
    {
        if (AttackModeStageEtc == null) { return; }
        if (AttackModeIsStageBgOnScreen == isOn) { return; }

        var add = isOn ? -AttackModeStageBgAddPosY : AttackModeStageBgAddPosY;
        if (isOn) { AttackModeStageEtc.SetActive(true); }

        AddGameObjectPosY(ref AttackModeStageEtc, add);
        if (isOn && AttackModeStageBgLightMap != null)
        {
            //軌道修正
            AttackModeStageBgLightMap.OnEnable();
        }

        // Outdoor stages have their rotation reset on every real toggle.
        if (IsOutdoorStage) { AttackModeStageBg.transform.localEulerAngles = Vector3.zero; }
        AttackModeStageBg.SetActive(isOn);

        AttackModeIsStageBgOnScreen = isOn;
    }

    private static void AddGameObjectPosY(ref GameObject go, float posY)
    {
        var pos = go.transform.localPosition;
        pos.y += posY;
        go.transform.localPosition = pos;
    }

    protected void SetActiveAudienceStageBg(bool isActive)
    {
        if (AudienceStageBg == null) { return; }
        AudienceStageBg.SetActive(isActive);
    }

    /// <summary>
    /// In attack mode, isActive turns the attack stage on and hides the normal one; in other modes
    /// it does the reverse.
    /// </summary>
    protected void SetActiveLiveStage(bool isActive)
    {
        if (IsLiveAttackMode())
        {
            if (AttackModeStageEtc != null)
            {
                SetAttackModeStageBgOnScreen(isActive);
            }
            if (StageBg != null)
            {
                StageBg.SetActive(!isActive);
            }
        }
        else
        {
            if (AttackModeStageEtc != null)
            {
                SetAttackModeStageBgOnScreen(!isActive);
            }
            if (StageBg != null)
            {
                StageBg.SetActive(isActive);
            }
        }
    }

    protected bool IsStageGimmick()
    {
        return StageBgGimmick != null;
    }

    /// <summary>
    /// Coroutine that waits until StageBg is active, lets one more frame pass, then plays the
    /// gimmick animation for the given type once. It ends at once when there is no gimmick.
    /// </summary>
    private IEnumerator SetStageGimmick(StageGimmickType type)
    {
        if (StageBgGimmick == null) { yield break; }

        while (true)
        {
            //行に入ってるリストの都合でアクティブになってから命令する
            if (StageBg.activeSelf)
            {
                yield return null;
                switch (type)
                {
                    case StageGimmickType.ScoreResultBefore:
                        StageBgGimmick.SetAnimeScoreResultBefore();
                        break;
                    case StageGimmickType.ScoreResult:
                        StageBgGimmick.SetAnimeScoreResult(GetScoreCountResult());
                        break;
                    case StageGimmickType.Ending:
                        StageBgGimmick.SetAnimeEnding();
                        break;
                    case StageGimmickType.EndingAfter:
                        StageBgGimmick.SetAnimeEndingAfter();
                        break;
                }
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Ignored when there is no gimmick or the stage is inactive.
    /// </summary>
    private void SetStageGimmickTap()
    {
        if (StageBgGimmick == null) { return; }
        if (!StageBg.activeSelf) { return; }

        StageBgGimmick.SetAttackAnimes();
    }

    /// <param name="isAudienceClimax">客席クライマックス予備動作をしている</param>
    protected void SetStageGimmickAudience(bool isAudienceClimax)
    {
        if (StageBgGimmick == null) { return; }
        if (!StageBg.activeSelf) { return; }

        StageBgGimmick.SetAudienceAnimes(isAudienceClimax);
    }
    #endregion


    #region Skill
    /// <summary>
    /// Builds one SkillData per delivered youkai from the master tables, in delivery order. The
    /// index used later in UpdateSetSkill is therefore also the character index passed to SetSkill.
    /// </summary>
    private void InitSkill()
    {
        for (int i = 0; i < DeliveryUserYoukais.Length; i++)
        {
            SkillData data = new SkillData();
            var master = Database<Youkai>.Get(DeliveryUserYoukais[i].youkai_id);
            var skill = Database<YoukaiSkill>.Get(master.YoukaiSkillId());
            data.Trigger = (SkillTriggerType)skill.Trigger();
            data.Function = skill.Function();
            // Parameters are looked up by skill id and the youkai's skill level; SetTrigger then
            // arms the trigger from them.
            var param = YoukaiSkillParameterDatabase.GetDataFromIdAndLevel(master.YoukaiSkillId(), DeliveryUserYoukais[i].skill_level);
            data.TriggerParameter = param.TriggerParameter();
            data.Probability = param.Probability();
            data.FunctionParameter = param.FunctionParameter();
            data.FunctionTime = param.FunctionTime();
            data.SetTrigger();
            SkillDataList.Add(data);
        }
    }

    /// <summary>
    /// Hides the skill UI that belongs to the current mode.
    /// </summary>
    private void EndSkill()
    {
        if (!IsLiveAttackMode())
        {
            MedalEffectInfoController.SetActive(false);
            SkillExecutedAnim.gameObject.SetActive(false);
            for (int i = 0; i < SkillInfoController.Length; i++)
            {
                SkillInfoController[i].SetActiveBase(false);
            }
        }
        else
        {
            AudienceGaugeController.SetActiveParaDown(false);
            AudienceGaugeController.SetActiveParaDownMessage(false);
        }
    }

    /// <summary>
    /// Does nothing in tutorial or preview. In normal mode, new skills only roll once the music has
    /// started, while active skills keep counting down.
    /// </summary>
    private void UpdateSkill()
    {
        if (IsTutorial() || IsPreviewMode) { return; }
        if (IsLiveAttackMode())
        {
            UpdateSkillAttackMode();
        }
        else
        {
            if (IsStartBgm())
            {
                UpdateSetSkill();
            }

            // Recovery is applied once and its time is set to 0, so with a nonzero frame time the
            // countdown below makes it negative and removes it in the same frame.
            for (int i = 0; i < SkillContentList.Count; i++)
            {
                if (SkillContentList[i].Type == SkillType.HpRecovery)
                {
                    AddHitPointGaugePoint(SkillContentList[i].EffectValue);
                    SkillContentList[i].Time = 0;
                }
            }

            // Iterating backwards keeps indexes valid while expired entries are removed. Recovery
            // has no info panel, so nothing is closed for it.
            for (int i = SkillContentList.Count - 1; i >= 0; i--)
            {
                SkillContentList[i].Time -= Time.deltaTime;

                if (SkillContentList[i].Time < 0)
                {
                    if (SkillContentList[i].Type != SkillType.HpRecovery)
                    {
                        SkillInfoController[SkillContentList[i].CharaNum].SetClose();
                    }

                    SkillContentList.Remove(SkillContentList[i]);
                }
            }

            // Once three seconds or less remain, the panel starts flashing; IsFlashing makes this
            // happen once per skill.
            for (int i = 0; i < SkillContentList.Count; i++)
            {
                if (SkillContentList[i].IsFlashing) { continue; }

                if (SkillContentList[i].Time <= 3)
                {
                    SkillInfoController[SkillContentList[i].CharaNum].SetFlashing();
                    SkillContentList[i].IsFlashing = true;
                }
            }

            // IsSkillExecuted makes the banner slide in when the first skill becomes active and
            // out when the last one ends, firing each trigger once per change.
            if (SkillContentList.Count > 0)
            {
                if (!IsSkillExecuted)
                {
                    SkillExecutedAnim.gameObject.SetActive(true);
                    SkillExecutedAnim.SetTrigger("SlideIn");
                    IsSkillExecuted = true;
                }
            }
            else
            {
                if (IsSkillExecuted)
                {
                    SkillExecutedAnim.SetTrigger("SlideOut");
                    IsSkillExecuted = false;
                }
            }
        }
    }

    /// <summary>
    /// Attack mode only counts skills down and drives their gauge animations, closing or flashing
    /// them by type; it does not roll new ones. Other types are removed without any animation.
    /// </summary>
    private void UpdateSkillAttackMode()
    {
        for (int i = SkillContentList.Count - 1; i >= 0; i--)
        {
            SkillContentList[i].Time -= Time.deltaTime;

            if (SkillContentList[i].Time < 0)
            {
                if (SkillContentList[i].Type == SkillType.ArtistStatusUp)
                {
                    HitPointGaugeAttackModeController.SetSkillStatusUpAnim(HitPointGaugeAttackModeController.SkillStatusUpAnimType.Close);
                }
                else if (SkillContentList[i].Type == SkillType.AudienceParamDown)
                {
                    AudienceGaugeController.SetActiveParaDown(false);
                    AudienceGaugeController.SetAnimParaDownMessage("Close");
                }

                SkillContentList.Remove(SkillContentList[i]);
            }
        }

        for (int i = 0; i < SkillContentList.Count; i++)
        {
            if (SkillContentList[i].IsFlashing) { continue; }

            if (SkillContentList[i].Time <= 3)
            {
                if (SkillContentList[i].Type == SkillType.ArtistStatusUp)
                {
                    HitPointGaugeAttackModeController.SetSkillStatusUpAnim(HitPointGaugeAttackModeController.SkillStatusUpAnimType.Flashing);
                }
                else if (SkillContentList[i].Type == SkillType.AudienceParamDown)
                {
                    AudienceGaugeController.SetAnimParaDownMessage("Flashing");
                }

                SkillContentList[i].IsFlashing = true;
            }
        }
    }

    /// <summary>
    /// Checks each skill not yet triggered. Time triggers count down by frame time, and tap
    /// triggers wait for enough non-Bad hits.
    /// </summary>
    private void UpdateSetSkill()
    {
        for (int i = 0; i < SkillDataList.Count; i++)
        {
            var data = SkillDataList[i];
            if (data.IsTrigger) { continue; }

            bool isOk = false;
            if (data.Trigger == SkillTriggerType.Time)
            {
                data.TriggerTime -= Time.deltaTime;
                if (data.TriggerTime <= 0)
                {
                    isOk = true;
                }
            }
            else if (data.Trigger == SkillTriggerType.TapCount && data.TriggerTapCount <= GetScoreCountNotBad())
            {
                isOk = true;
            }

            if (isOk)
            {
                // Random.Range with ints excludes the upper bound and gives 0 to 99999, so
                // Probability is in parts per 100000: a value of 25000 fires 25% of the time.
                int rand = UnityEngine.Random.Range(0, 100000);
                if (rand < data.Probability)
                {
                    // Function codes 1, 4, 5, 6 and 7 map to skill types. Any other code logs a
                    // warning but still marks the skill as triggered.
                    int func = data.Function;
                    SkillType skillType = SkillType.None;
                    if (func == 1)
                    {
                        skillType = SkillType.TapPerfect;
                    }
                    else if (func == 4)
                    {
                        skillType = SkillType.ComboNotReset;
                    }
                    else if (func == 5)
                    {
                        skillType = SkillType.HpRecovery;
                    }
                    else if (func == 6)
                    {
                        skillType = SkillType.ScoreUp;
                    }
                    else if (func == 7)
                    {
                        skillType = SkillType.HpNotSub;
                    }

                    if (skillType != SkillType.None)
                    {
                        SetSkill(i, skillType, data.FunctionTime, data.FunctionParameter);
                    }
                    else
                    {
                        Debug.LogWarning("Invalid Function Data = " + data.Function);
                    }

                    data.IsTrigger = true;
                    // At most one skill fires per frame, since the loop stops after a successful
                    // roll.
                    break;
                }
                else
                {
                    // A failed roll re-arms the trigger so the skill can try again.
                    data.SetTrigger();
                }
            }
        }
    }

    /// <summary>
    /// Registers the timed effect and shows the medal effect. Recovery skills get no per-character
    /// info panel, matching UpdateSkill, which closes panels only for other types.
    /// </summary>
    private void SetSkill(int charaNum, SkillType type, float time, float effectValue)
    {
        SkillContentList.Add(new SkillContent(charaNum, type, time, effectValue));
        MedalEffectInfoController.DispMedalEffectInfo(CharaFaceSprites[charaNum], CharaAttributeSprites, chara_data[charaNum].YoukaiID, type);
        if (type != SkillType.HpRecovery)
        {
            SkillInfoController[charaNum].SetOpen(chara_data[charaNum].YoukaiID, CharaFaceSprites[charaNum], CharaAttributeSprites, CharaAttributeWakuSprites, CharaAttributeEyeSprites, type);
        }
    }
    #endregion
}
