/*
 * Plays the boss-defeat camera and sound sequence as a coroutine, resets and configures the
 * tap-judging state, and scores player input on rhythm buttons. Each input handler calls
 * GetBgmTime and then hands the button index to a shared "Cmn" routine. Taps are judged by
 * comparing a note's EventTime with GetBgmTimeThis against thresholds that SetScoreJudgeValues
 * loads from GameConstantDatabase. Long-tap buttons in the success state can have their
 * EventTrigger switched off and back on; UpdateAfterPauseLongTap then releases any of them the
 * finger has left. Attack buttons keep per-slot state, character numbers and effect controllers in
 * three parallel arrays indexed through GetTagAtkIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract partial class MusicGameBase : UseSceneBase
{
    /// <summary>
    /// Coroutine that picks a fixed timeline by the model id from GetBossModelId. Each named boss
    /// gets a scripted run of camera moves, flash effects, camera shakes and sound effects. Any
    /// other id gets a single camera move and one BossZeroWaitTime wait. Every named-boss branch
    /// adds up to 8.0 seconds of waits, for example 1.5+0.5+1+0.7+0.6+0.1+0.1+1+2.5 in the first
    /// branch, so a changed wait changes the full length of the sequence.
    /// </summary>
    protected IEnumerator CoMngBossDead()
    {
        // Read once, so the branch is fixed for the whole coroutine even if the boss model changes
        // while it runs.
        int bossModelId = GetBossModelId();
        if (bossModelId == ModelIdMitsumatanozuchi)
        {
            // Each named-boss branch opens with its own camera preset, waits, and then plays three
            // flash hits. Each hit is StartDamageEffect, a sound and an iTween y-shake of the main
            // camera, with "time" as the shake length in seconds.
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss0);
            yield return new WaitForSeconds(1.5f);

            // The first two hits use SeNameBossDownFlash1 and the third uses SeNameBossDownFlash2;
            // this pattern repeats in every named-boss branch.
            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.7f));
            yield return new WaitForSeconds(0.5f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.2f, "time", 0.5f));
            yield return new WaitForSeconds(1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash2);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.6f));
            yield return new WaitForSeconds(0.7f);

            // Second camera preset for this boss, followed by three SeNameBossDownSingle sounds
            // 0.1 s apart with the strongest shake of the sequence.
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss1);
            yield return new WaitForSeconds(0.6f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.6f, "time", 0.8f));
            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            // The audience item display starts together with the third single sound, before the
            // final camera move.
            StartAudienceYoukaiItemDisp();
            yield return new WaitForSeconds(1f);

            // Every named-boss branch ends on the shared MoveCameraDataAttackModeAllZeroBoss2
            // preset with the audience-HP-zero sound and the longest final wait.
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss2);
            PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);
            yield return new WaitForSeconds(2.5f);
        }
        else if (bossModelId == ModelIdDaikokaisencho)
        {
            // Same shape as the branch above, with its own first two camera presets, a stronger
            // final shake (0.8 over 1 s) and slightly different waits.
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss01);
            yield return new WaitForSeconds(1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.7f));
            yield return new WaitForSeconds(0.5f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.2f, "time", 0.5f));
            yield return new WaitForSeconds(1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash2);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.6f));
            yield return new WaitForSeconds(0.7f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss11);
            yield return new WaitForSeconds(0.5f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.8f, "time", 1f));
            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            StartAudienceYoukaiItemDisp();
            yield return new WaitForSeconds(1.5f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss2);
            PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);
            yield return new WaitForSeconds(2.6f);
        }
        else if (bossModelId == ModelIdYamelinjasensei)
        {
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss02);
            yield return new WaitForSeconds(1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.7f));
            yield return new WaitForSeconds(0.5f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.2f, "time", 0.5f));
            yield return new WaitForSeconds(1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash2);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.6f));
            yield return new WaitForSeconds(0.5f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss12);
            yield return new WaitForSeconds(0.7f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.8f, "time", 1f));
            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            StartAudienceYoukaiItemDisp();
            yield return new WaitForSeconds(1.5f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss2);
            PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);
            yield return new WaitForSeconds(2.6f);
        }
        else if (bossModelId == ModelIdMosomonmon)
        {
            // From this boss on, the branches use three camera presets per boss: the third preset
            // is inserted after only 0.1 s, between the second and third flash hits.
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss03);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.7f));
            yield return new WaitForSeconds(0.6f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.2f, "time", 0.5f));
            yield return new WaitForSeconds(0.1f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss13);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash2);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.6f));
            yield return new WaitForSeconds(0.7f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss23);
            yield return new WaitForSeconds(0.7f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.8f, "time", 1f));
            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            StartAudienceYoukaiItemDisp();
            yield return new WaitForSeconds(1.1f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss2);
            PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);
            yield return new WaitForSeconds(2.4f);
        }
        else if (bossModelId == ModelIdKabukiroid)
        {
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss04);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.7f));
            yield return new WaitForSeconds(0.5f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.2f, "time", 0.5f));
            yield return new WaitForSeconds(0.1f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss14);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash2);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.6f));
            yield return new WaitForSeconds(0.5f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss24);
            yield return new WaitForSeconds(0.7f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.8f, "time", 1f));
            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            StartAudienceYoukaiItemDisp();
            yield return new WaitForSeconds(1.3f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss2);
            PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);
            yield return new WaitForSeconds(2.5f);
        }
        else if (bossModelId == ModelIdGalactalian)
        {
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss05);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.7f));
            yield return new WaitForSeconds(0.5f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.2f, "time", 0.5f));
            yield return new WaitForSeconds(0.1f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss15);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash2);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.6f));
            yield return new WaitForSeconds(0.7f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss25);
            yield return new WaitForSeconds(0.5f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.8f, "time", 1f));
            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            StartAudienceYoukaiItemDisp();
            yield return new WaitForSeconds(1.3f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss2);
            PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);
            yield return new WaitForSeconds(2.5f);

        }
        else if (bossModelId == ModelIdPrisonbreaker)
        {
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss06);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.7f));
            yield return new WaitForSeconds(0.5f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.2f, "time", 0.5f));
            yield return new WaitForSeconds(0.1f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss16);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash2);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.6f));
            yield return new WaitForSeconds(0.5f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss26);
            yield return new WaitForSeconds(0.7f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.8f, "time", 1f));
            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            StartAudienceYoukaiItemDisp();
            yield return new WaitForSeconds(1.3f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss2);
            PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);
            yield return new WaitForSeconds(2.5f);
        }
        else if (bossModelId == ModelIdGogogogodfather)
        {
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss07);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.7f));
            yield return new WaitForSeconds(0.5f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.2f, "time", 0.5f));
            yield return new WaitForSeconds(0.1f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss17);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash2);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.6f));
            yield return new WaitForSeconds(0.5f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss27);
            yield return new WaitForSeconds(0.7f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.8f, "time", 1f));
            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            StartAudienceYoukaiItemDisp();
            yield return new WaitForSeconds(1.3f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss2);
            PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);
            yield return new WaitForSeconds(2.5f);
        }
        else if (bossModelId == ModelIdKusoyumemigachino)
        {
            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss08);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.7f));
            yield return new WaitForSeconds(0.5f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash1);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.2f, "time", 0.5f));
            yield return new WaitForSeconds(0.1f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss18);
            yield return new WaitForSeconds(1.1f);

            DamageBaseControllerBossDead.StartDamageEffect();
            PlaySe(SoundDefine.SeNameBossDownFlash2);
            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.3f, "time", 0.6f));
            yield return new WaitForSeconds(0.7f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss28);
            yield return new WaitForSeconds(0.5f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.8f, "time", 1f));
            PlaySe(SoundDefine.SeNameBossDownSingle);
            yield return new WaitForSeconds(0.1f);

            PlaySe(SoundDefine.SeNameBossDownSingle);
            StartAudienceYoukaiItemDisp();
            yield return new WaitForSeconds(1.3f);

            SetMoveCameraAttackModeAllZeroBoss(MoveCameraDataAttackModeAllZeroBoss2);
            PlaySe(SoundDefine.SeNameAttackModeAudienceHpZero);
            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            // Fallback for any other model id. Vector3.back is (0, 0, -1), so subtracting it twice
            // adds 2 on z: a boss at (0, 1, 5) gives a camera target of (0, 1, 7).
            SetMoveCameraAttackModeAllZero(BossController.GetPos() - Vector3.back * 2);
            yield return new WaitForSeconds(BossZeroWaitTime);
        }
        // Runs after every branch, so the appeal-related update is always switched off when the
        // coroutine finishes normally. It does not run if the coroutine is stopped early.
        SetIsUpdateAfterAppeal(false);

        yield break;
    }

    /// <summary>
    /// Puts all button input state back to its starting values: many-tap counters are set to zero,
    /// and every long-tap and flick tracker is re-initialised. Attack buttons are then cleared, and
    /// finally the judge thresholds are reloaded.
    /// </summary>
    private void RestartButtonWork()
    {
        // Clears the counters element by element, so the array keeps its length and identity for
        // the code that indexes it.
        for (int i = 0; i < ManyTapInputs.Length; i++)
        {
            ManyTapInputs[i] = 0;
        }

        // LongTapEventWork and FlickEventWork both hold LongFlickTapEvent objects and are reset
        // the same way, through Init.
        foreach (LongFlickTapEvent longEventWork in LongTapEventWork)
        {
            longEventWork.Init();
        }

        foreach (LongFlickTapEvent flickEventWork in FlickEventWork)
        {
            flickEventWork.Init();
        }

        // All attack slots end up with state None, character number 0 and no effect controller.
        InitAtkButtonAll();
        SetScoreJudgeValues();
    }

    /// <summary>
    /// Copies timing windows and long-tap percentages from GameConstantDatabase into fields used by
    /// the judging code. In live attack mode nothing is loaded, so the fields keep whatever values
    /// they already held.
    /// </summary>
    private void SetScoreJudgeValues()
    {
        if (!IsLiveAttackMode())
        {
            // Tap thresholds are integer offsets, compared in TapActionScore against EventTime
            // minus the current BGM time.
            JudgeTimeTapGreat = GameConstantDatabase.ToInt("JUDGE_TIME_TAP_GREAT");
            JudgeTimeTapPerfect = GameConstantDatabase.ToInt("JUDGE_TIME_TAP_PERFECT");
            JudgeTimeTapGood = GameConstantDatabase.ToInt("JUDGE_TIME_TAP_GOOD");
            // The GREAT_UPPER_LIMIT value is the far edge of the second GREAT band, which
            // TapActionScore reaches only after the PERFECT test fails.
            JudgeTimeTapGreat2 = GameConstantDatabase.ToInt("JUDGE_TIME_TAP_GREAT_UPPER_LIMIT");

            // Long-tap thresholds are read as floats, unlike the integer timing windows.
            LongTapPerfectPercent = GameConstantDatabase.ToFloat("LONG_TAP_PERCENT_PERFECT");
            LongTapPerfectGreat = GameConstantDatabase.ToFloat("LONG_TAP_PERCENT_GREAT");
            LongTapPerfectGood = GameConstantDatabase.ToFloat("LONG_TAP_PERCENT_GOOD");

            // Flick start and flick end each get their own set of four thresholds, in the same
            // order as the tap set.
            JudgeTimeFlickStartGreat = GameConstantDatabase.ToInt("JUDGE_TIME_FLICK_START_GREAT");
            JudgeTimeFlickStartPerfect = GameConstantDatabase.ToInt("JUDGE_TIME_FLICK_START_PERFECT");
            JudgeTimeFlickStartGood = GameConstantDatabase.ToInt("JUDGE_TIME_FLICK_START_GOOD");
            JudgeTimeFlickStartGreat2 = GameConstantDatabase.ToInt("JUDGE_TIME_FLICK_START_GREAT_UPPER_LIMIT");

            JudgeTimeFlickEndGreat = GameConstantDatabase.ToInt("JUDGE_TIME_FLICK_END_GREAT");
            JudgeTimeFlickEndPerfect = GameConstantDatabase.ToInt("JUDGE_TIME_FLICK_END_PERFECT");
            JudgeTimeFlickEndGood = GameConstantDatabase.ToInt("JUDGE_TIME_FLICK_END_GOOD");
            JudgeTimeFlickEndGreat2 = GameConstantDatabase.ToInt("JUDGE_TIME_FLICK_END_GREAT_UPPER_LIMIT");

            JudgeFlickAngle = GameConstantDatabase.ToInt("JUDGE_FLICK_ANGLE");
            // Stored as half the configured value, using integer division: a configured 45 becomes
            // 22.
            JudgeFlickAngle /= 2;
        }
    }

    /// <summary>
    /// Attack-button tap. Like every input handler in this file, it calls GetBgmTime before the
    /// shared scoring routine; keep that order when adding handlers.
    /// </summary>
    public void AtkTapAction(int index)
    {
        GetBgmTime();
        AtkTapActionScoreCmn(index);
    }

    /// <summary>
    /// Tap on an attack object, as opposed to an attack button; scored by AtkObjActionScoreCmn.
    /// </summary>
    public void AtkObjTapAction(int index)
    {
        GetBgmTime();
        AtkObjActionScoreCmn(index);
    }

    public void AtkObjTapActionUp(int index)
    {
        // do nothing
    }

    /// <summary>
    /// Normal tap button; the index is passed on as the tag that TapActionScoreCmn checks against
    /// the 0-19 range.
    /// </summary>
    private void TapAction(int index)
    {
        GetBgmTime();
        TapActionScoreCmn(index);
    }

    /// <summary>
    /// Skill-style tap, scored by its own shared routine.
    /// </summary>
    private void WazaTapAction(int index)
    {
        GetBgmTime();
        WazaTapActionScoreCmn(index);
    }

    /// <summary>
    /// Long-tap press and release are separate handlers, so the shared routines can judge both the
    /// start and the end of a hold.
    /// </summary>
    private void LongTapActionPointerDown(int index)
    {
        GetBgmTime();
        LongTapActionPointerDownCmn(index);
    }

    private void LongTapActionPointerUp(int index)
    {
        GetBgmTime();
        LongTapActionPointerUpCmn(index);
    }

    /// <summary>
    /// Pause and resume wrappers for the same toggle; resuming also schedules the release check in
    /// UpdateAfterPauseLongTap.
    /// </summary>
    private void PauseLongTapEventTriger()
    {
        SetLongTapRaycastTarget(false);
    }

    private void ResumeLongTapEventTriger()
    {
        SetLongTapRaycastTarget(true);
    }

    /// <summary>
    /// Only long taps whose tracker Score equals SuccessScore are touched; idle or finished long
    /// taps keep their EventTrigger as it is.
    /// </summary>
    private void SetLongTapRaycastTarget(bool isEnable)
    {
        for (int i = 0; i < LongTapEventWork.Length; i++)
        {
            // Tracker index i matches button tag i + 20, because ImageTapBases puts the 20 normal
            // tap buttons first.
            if (LongTapEventWork[i].Score == SuccessScore)
            {
                // 0-19:タップ対象を除外
                int tag = i + 20;
                // レイキャスト対象オフにする
                ImageTapBases[tag].gameObject.GetComponent<EventTrigger>().enabled = isEnable;
                // 解除時は解除後の処理も行う
                if (isEnable)
                {
                    // Enabling sets the flag once per held long tap. Disabling never clears it;
                    // only UpdateAfterPauseLongTap does.
                    IsUpdateAfterPauseLongTap = true;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing until SetLongTapRaycastTarget(true) sets the flag. After that, each call checks
    /// every held long note on screen: it keeps the ones still under a touch within LongTapRadius
    /// and releases the rest through LongTapActionPointerUp.
    /// </summary>
    private void UpdateAfterPauseLongTap()
    {
        if (IsUpdateAfterPauseLongTap)
        {
            bool existTouchLong = false;
            // Loops over an array copy, so changes to CurrentButtonList made by calls inside the
            // loop do not disturb this pass.
            MusicScore[] currentButtonArray = CurrentButtonList.ToArray();
            for (int i = 0; i < currentButtonArray.Length; i++)
            {
                MusicScore mscore = currentButtonArray[i];
                int tag = mscore.nTag;
                // Subtracting TagLong turns the button tag back into the LongTapEventWork index;
                // this is the reverse of the i + 20 mapping in SetLongTapRaycastTarget.
                if (IsTagLong(tag))
                {
                    // 0-19:タップ対象を除外
                    int index = tag - (int)MusicDataTag.TagLong;
                    // Only held long taps are checked; a long note not yet pressed is skipped.
                    if (LongTapEventWork[index].Score == SuccessScore)
                    {
                        if (IsTouchOnImage(ImageTapBases[tag], LongTapRadius))
                        {
                            // タッチ中なので何もしない
                            existTouchLong = true;
                        }
                        else
                        {
                            // タッチしていないのでロングタップ解除
                            LongTapActionPointerUp(index);
                        }
                    }
                }
            }
            // The flag stays set while at least one held long note is still touched, so the check
            // repeats on the next call. It is cleared once a pass finds none, including a pass in
            // which every remaining hold was just released.
            if (!existTouchLong)
            {
                // 対象ロングボタンが無くなったのでパフォーマンス改善の為に更新処理終了
                IsUpdateAfterPauseLongTap = false;
            }
        }
    }

    /// <summary>
    /// Many-tap buttons count repeated taps; ManyTapInputs holds those counters and
    /// RestartButtonWork resets them.
    /// </summary>
    private void ManyTapAction(int index)
    {
        GetBgmTime();
        ManyTapActionCmn(index);
    }

    /// <summary>
    /// A flick is handled in three phases, press, drag and release, each with its own shared
    /// routine.
    /// </summary>
    private void FlickActionPointerDown(int index)
    {
        GetBgmTime();
        FlickActionPointerDownCmn(index);
    }

    private void FlickActionDrag(int index)
    {
        GetBgmTime();
        FlickActionDragCmn(index);
    }

    private void FlickActionPointerUp(int index)
    {
        GetBgmTime();
        FlickActionPointerUpCmn(index);
    }

    /// <summary>
    /// Scores a normal tap. Only the first note on screen with a matching tag is judged. If that
    /// note is still too far ahead, the tap is ignored and later notes with the same tag are not
    /// tried.
    /// </summary>
    private void TapActionScoreCmn(int tag)
    {
        // 0-19:タップ対象ボタンの場合のみ
        if (0 <= tag && tag <= (int)MusicDataTag.TagTap_19)
        {
            // Notes in CurrentButtonList are checked in list order, so the earliest-added note
            // with this tag is the one judged.
            foreach (MusicScore mscore in CurrentButtonList)
            {
                if (mscore.nTag == tag)
                {
                    // SetTapStart runs for the matched note before judging, even when the judgment
                    // turns out to be None.
                    SetTapStart();
                    ScoreResult scoreResult = TapActionScore(mscore);
                    if (scoreResult != ScoreResult.None)
                    {
                        ButtonImageHide(mscore.nTag);
                        // Removing from the list being enumerated is only allowed because of the
                        // break just below: the foreach never advances after the Remove.
                        CurrentButtonList.Remove(mscore);
                        // The reward uses the judged result, whether the tap type matches Normal
                        // given the note's same-time flag, and the note's own ScoreRate.
                        SetRewardsSuccess(scoreResult, CheckTapTypeSame(TapType.Normal, mscore.IsSameTime), mscore.ScoreRate);
                    }
                    break;
                }
            }
        }
        else
        {
            // A tag outside 0-19 is only logged and never scored.
            Debug.LogWarning("INVALID tagNum = " + tag);
        }
    }

    /// <summary>
    /// Returns None when the note is further ahead than JudgeTimingButtonAll. Otherwise it picks a
    /// band by offset = EventTime - bgm time: above Good gives GOOD, above Great gives GREAT, at or
    /// above Perfect gives PERFECT, at or above Great2 gives GREAT, and anything lower gives GOOD.
    /// For example, with Good 120, Great 80, Perfect -80 and Great2 -120, offsets of 100, 0, -100
    /// and -300 give GREAT, PERFECT, GREAT and GOOD.
    /// </summary>
    private ScoreResult TapActionScore(MusicScore mscore)
    {
        ScoreResult scoreResult = ScoreResult.None;

        // Time is read once, so every comparison below uses the same instant.
        long bgmTimeMillis = GetBgmTimeThis();

        // 一定間隔以内のタップなら判定実行
        if (mscore.EventTime <= bgmTimeMillis + JudgeTimingButtonAll)
        {
            // 判定
            if (mscore.EventTime > bgmTimeMillis + (long)JudgeTimeTapGood) // GOOD
            {
                // The outer test already limited the tap to at most JudgeTimingButtonAll ahead, so
                // this band reaches from the Good threshold up to that limit.
                scoreResult = ScoreResult.Good;
            }
            else if (mscore.EventTime > bgmTimeMillis + (long)JudgeTimeTapGreat) // GREAT
            {
                scoreResult = ScoreResult.Great;
            }
            else
            {
                // From here on the note is at or past the Great threshold, so lower offsets mean
                // later taps.
                if (mscore.EventTime >= bgmTimeMillis + (long)JudgeTimeTapPerfect) // PERFECT
                {
                    scoreResult = ScoreResult.Perfect;
                }
                else
                {
                    if (mscore.EventTime >= bgmTimeMillis + (long)JudgeTimeTapGreat2) // GREAT
                    {
                        scoreResult = ScoreResult.Great;
                    }
                    else // GOOD
                    {
                        // This branch has no lower bound: however late the tap, a note still in
                        // the list scores GOOD here.
                        scoreResult = ScoreResult.Good;
                    }
                }
            }

            // タップ判定後にスキルPerfect確率発動
            if (scoreResult != ScoreResult.None && IsSkill(SkillType.TapPerfect))
            {
                // The TapPerfect skill turns any judged result into PERFECT.
                scoreResult = ScoreResult.Perfect;
            }

            // オートタップなら強制PERFECT
            if (Singleton<GameManager>.Instance.AutoPerfect)
            {
                // Auto-perfect is checked last, so it wins over everything above, but only for
                // taps inside the judge window.
                scoreResult = ScoreResult.Perfect;
            }

            // エフェクト生成
            CreateTapScoreEffect(ImageTapBases[mscore.nTag], scoreResult, LiveDefine.TapSeCategory.Normal, false, 0f, false);

            // Effect creation and ring cleanup happen only for judged taps; an early tap leaves
            // the note and its ring as they are.
            SetActiveFalseOrDestroyRing(mscore);
        }

        // None tells the caller to keep the note in CurrentButtonList.
        return scoreResult;
    }

    /// <summary>
    /// Resets one attack slot across the three parallel arrays that share this index.
    /// </summary>
    private void InitAtkButton(int index, int charaNum)
    {
        AtkButtonStates[index] = AtkButtonState.None;
        AtkButtonCharaNums[index] = charaNum;
        AtkButtonTapEffectController[index] = null;
    }

    /// <summary>
    /// Records the effect controller only for attack tags in live attack mode; every other call is
    /// dropped without storing anything.
    /// </summary>
    private void SetTapEffectController(int tagNum, TapEffectController tapEffectController)
    {
        if (IsLiveAttackMode() && IsTagAtk(tagNum))
        {
            int index = GetTagAtkIndex(tagNum);
            AtkButtonTapEffectController[index] = tapEffectController;
        }
    }

    /// <summary>
    /// Loops by the length of AtkButtonStates and also writes the other two arrays at the same
    /// index, so those arrays must be at least as long.
    /// </summary>
    private void InitAtkButtonAll()
    {
        for (int i = 0; i < AtkButtonStates.Length; i++)
        {
            // ボタン初期化
            InitAtkButton(i, 0);
        }
    }

    /// <summary>
    /// There is no IsTagAtk check here, so callers must pass an attack tag for GetTagAtkIndex to
    /// give a valid slot.
    /// </summary>
    private bool IsAtkTapOn(int tagNum)
    {
        int index = GetTagAtkIndex(tagNum);
        return AtkButtonStates[index] == AtkButtonState.TapOn;
    }

    /// <summary>
    /// Returns false without reading any state when isAttack is false. Otherwise it is true for
    /// either a tap result or a flick result.
    /// </summary>
    private bool IsAtkResult(bool isAttack, int tagNum)
    {
        bool isResult = false;
        if (isAttack)
        {
            int index = GetTagAtkIndex(tagNum);
            isResult = AtkButtonStates[index] == AtkButtonState.TapResult || AtkButtonStates[index] == AtkButtonState.FlickResult;
        }
        return isResult;
    }

    /// <summary>
    /// False for tags that are not attack tags. For attack tags it is true when the stored
    /// character number is not an artist character.
    /// </summary>
    private bool IsAtkButtonAudienceChara(int tag)
    {
        bool isAudienceChara = false;
        if (IsTagAtk(tag))
        {
            int charaNum = AtkButtonCharaNums[GetTagAtkIndex(tag)];
            // Right after InitAtkButtonAll every slot holds character number 0, so the answer
            // depends on GetIsArtistChara(0) until the slot is set again.
            isAudienceChara = !GetIsArtistChara(charaNum);
        }
        return isAudienceChara;
    }
}
