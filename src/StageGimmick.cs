/*
 * Fires Animator triggers on three inspector-assigned groups of stage Animators: cut animators for
 * the score-result and ending sequences, attack animators, and audience animators. Each internal
 * method picks one trigger name and sends it to every non-null Animator in its array. The
 * score-result method maps the outcome to one of three triggers. Callers decide the order of the
 * cut calls, and each call only sets the next trigger.
 */
using UnityEngine;

public class StageGimmick : MonoBehaviour
{
    /// <summary>
    /// ステージ上の演出アニメアクセス
    /// </summary>
    [SerializeField]
    private Animator[] CutAnimes = null;
    
    /// <summary>
    /// ステージ上のLIVE/Attack妖怪アニメアクセス
    /// </summary>
    [SerializeField]
    private Animator[] AttackAnimes = null;

    /// <summary>
    /// ステージ上の観客アニメアクセス
    /// </summary>
    [SerializeField]
    private Animator[] AudienceAnimes = null;

    /// <summary>
    /// These strings must match trigger parameter names in the Animator controllers; a name that is
    /// not defined there sets nothing.
    /// </summary>
    private readonly string AnimeScoreResultBefore = "Cut02";
    private readonly string AnimeScoreResultOk = "Cut03_a";
    private readonly string AnimeScoreResultNormal = "Cut03_b";
    private readonly string AnimeScoreResultNg = "Cut03_c";

    private readonly string AnimeEnding = "ED";
    private readonly string AnimeEndingAfter = "ED02";

    private readonly string AnimeAttack = "Attack";

    private readonly string AnimeAudienceOn = "audience_anim_ON";
    private readonly string AnimeAudienceOff = "audience_anim_OFF";

    /// <summary>
    /// 結果表示前アニメ
    /// </summary>
    internal void SetAnimeScoreResultBefore()
    {
        this.SetCutAnimes(this.AnimeScoreResultBefore);
    }

    /// <summary>
    /// 結果アニメ
    /// </summary>
    internal void SetAnimeScoreResult(MusicGameBase.ScoreCountResult result)
    {
        // Ok is the fallback: Ng selects Cut03_c, Normal selects Cut03_b, and every other value,
        // including Ok, keeps Cut03_a.
        string animeScoreResult = this.AnimeScoreResultOk;
        if (result == MusicGameBase.ScoreCountResult.Ng)
        {
            animeScoreResult = this.AnimeScoreResultNg;
        }
        else if (result == MusicGameBase.ScoreCountResult.Normal)
        {
            animeScoreResult = this.AnimeScoreResultNormal;
        }

        this.SetCutAnimes(animeScoreResult);
    }

    /// <summary>
    /// エンディングアニメ
    /// </summary>
    internal void SetAnimeEnding()
    {
        this.SetCutAnimes(this.AnimeEnding);
    }

    /// <summary>
    /// エンディング後アニメ
    /// </summary>
    internal void SetAnimeEndingAfter()
    {
        this.SetCutAnimes(this.AnimeEndingAfter);
    }

    /// <summary>
    /// ステージギミックアニメ発火
    /// </summary>
    /// <param name="anime">分類別アニメ</param>
    private void SetCutAnimes(string anime)
    {
        foreach (Animator cutAnime in this.CutAnimes)
        {
            if (cutAnime != null)
            {
                // A trigger stays set until a transition consumes it, so setting it twice before
                // the state machine advances acts like setting it once.
                cutAnime.SetTrigger(anime);
            }
        }
    }

    /// <summary>
    /// アタックアニメ
    /// </summary>
    internal void SetAttackAnimes()
    {
        // Every non-null attack Animator receives the same fixed Attack trigger at once.
        foreach (Animator attackAnime in this.AttackAnimes)
        {
            if (attackAnime != null)
            {
                attackAnime.SetTrigger(this.AnimeAttack);
            }
        }
    }

    /// <summary>
    /// 観客アニメ切り替え
    /// </summary>
    internal void SetAudienceAnimes(bool isAudienceClimaxOn)
    {
        //クライマックスが始まるとき観客のアニメーションを変える
        string animeAudience = isAudienceClimaxOn ? this.AnimeAudienceOn : this.AnimeAudienceOff;

        // true sends audience_anim_ON and false sends audience_anim_OFF, the same trigger to every
        // non-null audience Animator.
        foreach (Animator audiAnime in this.AudienceAnimes)
        {
            if (audiAnime != null)
            {
                audiAnime.SetTrigger(animeAudience);
            }
        }
    }
}
