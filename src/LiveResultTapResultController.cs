/*
 * Runs the tap-judgement part of the result screen across five counters in LiveResultScoreList:
 * index 4 shows the total note count, and indices 0 to 3 take the four tapResults entries in
 * order. StartTapResult initializes all five, shows the total at once, then starts a coroutine
 * that waits for an animator event and counts 0 to 3 up strictly one after another. SkipCountUp
 * stops that sequence and sets every final value immediately. Both paths fire the IsFullCombo
 * trigger only when full combo and clear are both true, and end by setting IsFinish.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LiveResultTapResultController : MonoBehaviour
{
    [SerializeField]
    LiveResultController Controller;

    int TotalNoteCount;
    int PerfectCount;
    int GoodCount;
    int OKCount;
    int MissCount;
    bool IsFullCombo;

    /// <summary>
    /// Polled by other code; it becomes true only at the end of WaitCountUp or SkipCountUp.
    /// </summary>
    internal bool IsFinish;

    /// <summary>
    /// These two values are passed to every tap counter's StartCountUp.
    /// </summary>
    readonly int AddSpeedMax = 3;
    readonly int AddSpeedMin = 1;

    /// <summary>
    /// アニメーションイベント用のコントローラー
    /// </summary>
    [SerializeField]
    AnimatorEventController AnimEventController;

    /// <summary>
    /// 一つずつ数えていくのに使っているオブジェクト
    /// </summary>
    [SerializeField]
    LiveResultScoreBase[] LiveResultScoreList;


    /// <summary>
    /// タップ結果演出を開始する
    /// </summary>
    internal void StartTapResult(int totalNoteCount, int[] tapResults, bool isClear, bool isfullCombo)
    {
        IsFinish = false;
        TotalNoteCount = totalNoteCount;
        // tapResults needs at least four entries and LiveResultScoreList at least five, or the
        // indexing throws IndexOutOfRangeException.
        LiveResultScoreList[4].Init(Controller,SpriteTextCategory.LiveResultScore, TotalNoteCount, 0, -1, null);
        LiveResultScoreList[4].SetNumber(TotalNoteCount, true);
        PerfectCount = tapResults[0];
        LiveResultScoreList[0].Init(Controller, SpriteTextCategory.LiveResultScore, PerfectCount, 0, -1, null);
        GoodCount = tapResults[1];
        LiveResultScoreList[1].Init(Controller, SpriteTextCategory.LiveResultScore, GoodCount, 0, -1, null);
        OKCount = tapResults[2];
        LiveResultScoreList[2].Init(Controller, SpriteTextCategory.LiveResultScore, OKCount, 0, -1, null);
        MissCount = tapResults[3];
        LiveResultScoreList[3].Init(Controller, SpriteTextCategory.LiveResultScore, MissCount, 0, -1, null);
        IsFullCombo = isfullCombo;
        StartCoroutine(WaitCountUp(isClear));
    }

    IEnumerator WaitCountUp(bool isClear)
    {
        // Nothing counts until AnimEventController raises IsEventFlag1; if it never does, IsFinish
        // stays false until SkipCountUp is called.
        while(!AnimEventController.IsEventFlag1)
        {
            yield return 0;
        }
        // Each counter starts only after the previous one reports IsCountUpFinish, so the four run
        // in sequence rather than together.
        LiveResultScoreList[0].StartCountUp(AddSpeedMax, AddSpeedMin, null);

        while (!LiveResultScoreList[0].IsCountUpFinish)
        {
            yield return 0;
        }
        LiveResultScoreList[1].StartCountUp(AddSpeedMax, AddSpeedMin, null);
        while (!LiveResultScoreList[1].IsCountUpFinish)
        {
            yield return 0;
        }
        LiveResultScoreList[2].StartCountUp(AddSpeedMax, AddSpeedMin, null);
        while (!LiveResultScoreList[2].IsCountUpFinish)
        {
            yield return 0;
        }
        LiveResultScoreList[3].StartCountUp(AddSpeedMax, AddSpeedMin, null);
        while (!LiveResultScoreList[3].IsCountUpFinish)
        {
            yield return 0;
        }

        // A full combo on a live that was not cleared fires no trigger.
        if (IsFullCombo && isClear)
        {
            AnimEventController.SetAnimeTrigger("IsFullCombo");
        }

        IsFinish = true;
        yield break;
    }

    public void SkipCountUp(int totalNoteCount, int[] tapResults, bool isClear, bool isFullCombo)
    {
        // Stopping WaitCountUp first keeps it from later starting a counter or firing the trigger
        // a second time.
        StopAllCoroutines();
        TotalNoteCount = totalNoteCount;
        LiveResultScoreList[4].Init(Controller, SpriteTextCategory.LiveResultScore, TotalNoteCount, 0, -1, null);
        PerfectCount = tapResults[0];
        LiveResultScoreList[0].Init(Controller, SpriteTextCategory.LiveResultScore, PerfectCount, 0, -1, null);
        GoodCount = tapResults[1];
        LiveResultScoreList[1].Init(Controller, SpriteTextCategory.LiveResultScore, GoodCount, 0, -1, null);
        OKCount = tapResults[2];
        LiveResultScoreList[2].Init(Controller, SpriteTextCategory.LiveResultScore, OKCount, 0, -1, null);
        MissCount = tapResults[3];
        LiveResultScoreList[3].Init(Controller, SpriteTextCategory.LiveResultScore, MissCount, 0, -1, null);

        // Each counter's own coroutines are stopped before SetNumber so a count-up still running
        // there does not keep changing the final value.
        LiveResultScoreList[4].StopAllCoroutines();
        LiveResultScoreList[4].SetNumber(TotalNoteCount, true);
        LiveResultScoreList[0].StopAllCoroutines();
        LiveResultScoreList[0].SetNumber(PerfectCount, true);
        LiveResultScoreList[1].StopAllCoroutines();
        LiveResultScoreList[1].SetNumber(GoodCount, true);
        LiveResultScoreList[2].StopAllCoroutines();
        LiveResultScoreList[2].SetNumber(OKCount, true);
        LiveResultScoreList[3].StopAllCoroutines();
        LiveResultScoreList[3].SetNumber(MissCount, true);

        // This uses the isFullCombo parameter; the IsFullCombo field is not updated on this path.
        if (isFullCombo && isClear)
        {
            AnimEventController.SetAnimeTrigger("IsFullCombo");
        }

        IsFinish = true;
    }
}
