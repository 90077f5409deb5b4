/*
 * Shows the judgment label after a tap. Create places it at the tapped object and picks a sprite
 * from scoreSprites by result. In attack mode it swaps in success, miss or failure sprites and may
 * show a direction arrow, and stars or flowers mark better results. It floats the label up while
 * fading it in, and either shows or discards a separate effect object. Update fades the label to
 * 0.3 after DispOutCounter and clears everything after DestroyCounter, destroying or deactivating
 * per SetNotDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

internal class TapScoreController : ControllerBase
{
    [SerializeField]
    Image Score;
    [SerializeField]
    GameObject ArrowBase;
    [SerializeField]
    Image Arrow;

    //はなびとか。
    [SerializeField]
    Image[] Stars;
    [SerializeField]
    Image[] Flowers;

    [SerializeField]
    Sprite[] AttackModeScoreSprites;

    [SerializeField]
    Sprite[] AttackModeArrowSprites;

    /// <summary>
    /// Values index AttackModeArrowSprites; Create uses Advance and back.
    /// </summary>
    private enum ArrowType
    {
        Advance = 0,
        move,
        back,

        max, // =3
    }

    /// <summary>
    /// Values index AttackModeScoreSprites, so that array needs at least three entries.
    /// </summary>
    private enum AttackModeScoreType
    {
        Success = 0,
        Miss,
        Failure,

        Max,
    }

    /// <summary>
    /// The fade-out starts 0.4 s after start, and removal follows at the 0.55 s that Create sets in
    /// DestroyCounter.
    /// </summary>
    private float DispOutCounter = 0.4f;  //遅延消し
    private float DestroyCounter = 0.5f; //遅延消し
    private bool IsStart;

    private GameObject EffectObj;

    internal static readonly float SizeDeltaAdjust = 0.8f;
    /// <summary>
    /// Equals 0.64.
    /// </summary>
    internal static readonly float SizeDeltaAdjustAttackMode = 0.8f * 0.8f;

    private bool IsNotDestroy;

    public void SetNotDestroy()
    {
        IsNotDestroy = true;
        this.gameObject.SetActive(false);
    }

    internal void Create(GameObject obj, MusicGameBase.ScoreResult tapScore, GameObject effect, Sprite[] scoreSprites, bool isWaza, bool isAttackMode, float arrowRotZ, bool isAudienceYoukai, bool isBoss)
    {
        InitializeObj(this.gameObject);
        this.transform.SetParent(obj.transform.parent);
        this.transform.localPosition = obj.transform.localPosition;
        this.gameObject.SetActive(true);
        this.gameObject.transform.SetAsLastSibling();

        Score.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);


        var Scale = 2.0f;
        // Indexed by the result's integer value, so scoreSprites must cover every ScoreResult
        // used.
        Sprite ScoreSprite = scoreSprites[(int)tapScore];
        Score.sprite = ScoreSprite;
        Score.transform.localScale = Vector3.one;
        Score.transform.localPosition = Vector3.zero;
        ArrowBase.SetActive(false);
        SetActiveImages(Flowers, false);
        SetActiveImages(Stars, false);
        // Size is texture size × Scale × 0.8. Example: a 100×40 texture gives 160×64 at the
        // default 2.0, and a Bad result gives 120×48 drawn at double local scale.
        if(isAttackMode == false){
            switch (tapScore)
            {
                case MusicGameBase.ScoreResult.Bad:
                    Score.transform.localScale = Vector3.one * 2.0f;
                    Scale = 1.5f;
                    break;
                case MusicGameBase.ScoreResult.Good:                    
                    break;
                case MusicGameBase.ScoreResult.Great:
                    SetActiveImages(Flowers, true);
                    break;

                case MusicGameBase.ScoreResult.Perfect:
                    SetActiveImages(Stars, true);
                    break;
                default:
                    break;
            }

            Score.rectTransform.sizeDelta = ScoreSprite.textureRect.size * Scale * SizeDeltaAdjust;
        } else {
            // For regular attack mode, Bad shows Failure with the back arrow, and Good shows Miss
            // with no arrow. Great and Perfect show Success with stars and the advance arrow. The
            // arrow appears only when arrowRotZ equals one of the up or down constants exactly.
            if (isAudienceYoukai == false && isBoss == false)
            {
                var ArrowActive = true;
                switch (tapScore)
                {
                    case MusicGameBase.ScoreResult.Bad:
                        ScoreSprite = AttackModeScoreSprites[(int)AttackModeScoreType.Failure];
                        Arrow.sprite = AttackModeArrowSprites[(int)ArrowType.back];
                        
                        break;
                    case MusicGameBase.ScoreResult.Good:
                        ScoreSprite = AttackModeScoreSprites[(int)AttackModeScoreType.Miss];
                        ArrowActive = false;
                        break;
                    case MusicGameBase.ScoreResult.Great:
                    case MusicGameBase.ScoreResult.Perfect:
                        ScoreSprite = AttackModeScoreSprites[(int)AttackModeScoreType.Success];
                        SetActiveImages(Stars, true);
                        Arrow.sprite = AttackModeArrowSprites[(int)ArrowType.Advance];
                        break;
                    default:
                        break;
                }

                if (arrowRotZ == AttackModeDefine.ArrowRotZUp || arrowRotZ == AttackModeDefine.ArrowRotZDown)
                {
                    if (ArrowActive == true)
                    {
                        SetRotZ(ArrowBase, arrowRotZ);
                        ArrowBase.SetActive(true);
                    }
                }
            } else {
                // Against audience or boss targets, a non-boss Good is raised to Great and so
                // shows Success, while a boss Good falls through to Failure.
                if ((isBoss == false) && (tapScore == MusicGameBase.ScoreResult.Good))
                {
                    tapScore = MusicGameBase.ScoreResult.Great;
                }

                switch (tapScore)
                {
                    case MusicGameBase.ScoreResult.Bad:
                    case MusicGameBase.ScoreResult.Good:
                        ScoreSprite = AttackModeScoreSprites[(int)AttackModeScoreType.Failure];
                        break;
                    case MusicGameBase.ScoreResult.Great:
                    case MusicGameBase.ScoreResult.Perfect:
                        ScoreSprite = AttackModeScoreSprites[(int)AttackModeScoreType.Success];
                        SetActiveImages(Stars, true);
                        break;
                    default:
                        break;
                }
            }
            Score.sprite = ScoreSprite;
            // In attack mode Scale stays 2.0, so a 100×40 texture becomes 128×51.2.
            Score.rectTransform.sizeDelta = ScoreSprite.textureRect.size * Scale * SizeDeltaAdjustAttackMode;
        }
        

        DestroyCounter = 0.55f;
        IsStart = true;
        // The label rises 0.084 local units over 0.25 s while its alpha goes from 0.3 to 1.
        iTween.MoveAdd(Score.gameObject, iTween.Hash("y", 0.08400001f, "time", 0.25f, "isLocal", true));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.3f, "to", 1.0f,
                                                        "time", 0.25f,
                                                        "onUpdate", "SetDispAlpha"));
        EffectObj = effect;
        //花火保存用には、エフェクトなし（ミスの場合含む）。普通は花火エフェクトあり。
        if ((EffectObj != null) && (tapScore != MusicGameBase.ScoreResult.Bad) && !Singleton<GameManager>.Instance.IsSavingEffect)
        {
            EffectObj.transform.SetParent(obj.transform.parent.transform);
            EffectObj.transform.localScale = Vector3.one;
            EffectObj.transform.localPosition = obj.transform.localPosition;
            EffectObj.transform.localRotation = Quaternion.identity;
            EffectObj.SetActive(true);
        }
        else if(EffectObj != null)
        {
            Destroy(EffectObj);
        }
    }



    private void Update()
    {
        if (IsStart)
        {
            // The check on a positive counter makes the fade-out tween start only once.
            if (DispOutCounter > 0.00f)
            {
                DispOutCounter -= Time.deltaTime;
                if (DispOutCounter <= 0.00f)
                {
                    iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.3f,
                                                            "time", 0.1f,
                                                            "onUpdate", "SetDispAlpha"));
                }
            }

            // After 0.55 s the effect is removed and the accents are hidden before this object is
            // destroyed or deactivated.
            DestroyCounter -= Time.deltaTime;
            if (DestroyCounter <= 0.00f)
            {
                if (EffectObj != null)
                {
                    Destroy(EffectObj);
                }
                SetActiveImages(Flowers, false);
                SetActiveImages(Stars, false);
                if (!IsNotDestroy)
                {
                    Destroy(this.gameObject);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
    }


    /// <summary>
    /// The arrow's alpha is set together with the label's even when the arrow is hidden.
    /// </summary>
    private void SetDispAlpha(float alpha)
    {
        SetImageAlpha(Score, alpha);
        SetImageAlpha(Arrow, alpha);
    }

    //自動進行のときは、スコア表示がなくなってしまう（画面が汚いと思われたため）
    public void SetScoreActive(bool active)
    {
        Score.gameObject.SetActive(active);
        return;
    }
}
