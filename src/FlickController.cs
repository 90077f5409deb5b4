/*
 * Shows a flick marker on a given button. A ring closes in until the judgment moment, then a tap
 * indicator slides out while a navigation arrow fills, and finally everything fades and the object
 * destroys itself. Create copies the button's parent, position and rotation, picks the normal or
 * same-time ring sprites, and shows either one number sprite or a tens-and-ones pair. It then
 * starts two things that run side by side: the per-frame outer-ring scaling (StartScale, then
 * UpdateScale from Update) and the ControllFlick coroutine. The coroutine runs JudgeInTime seconds
 * of approach, then the flick time plus 0.5 s, then a 0.1 s fade. After that it sets IsEnd so
 * Update destroys the object. OnDestroy sets the shared tap circle's alpha back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

/// <summary>
/// FlickController.cs
/// 概要:フリックタイミング時のフリックコントローラー
/// @date 2017/4/13
/// </summary>
public class FlickController : ControllerBase
{
    #region SerializeField
    [SerializeField]
    private Image Navi;
    [SerializeField]
    private Image TapOnMove;
    /// <summary>
    /// Supplied by Create rather than serialized. Hidden at the judgment moment, and brought back
    /// by the final fade and by OnDestroy.
    /// </summary>
    private Image FlickTapCircle;

    [SerializeField]
    private Image Ring;
    [SerializeField]
    private Image Inside;
    [SerializeField]
    private Image OutSide;
    
    [SerializeField]
    private Image Number;
    [SerializeField]
    private Image NumberTen;
    [SerializeField]
    private Image NumberOne;
    [SerializeField]
    private GameObject NumberBase;

    #endregion

    #region variable
    /// <summary>
    /// Needs at least ScaleStage (3) entries, because SetSpriteByScale indexes up to 2.
    /// </summary>
    private Sprite[] SpriteRings;

    // animation AlphaValue
    private readonly float ImageAlphaTime = 0.1f;

    private readonly float FlickTime = 0.3f;

    private readonly float FillAmountTimeMin = 0.15f;

    private bool IsEnd = false;

    /// <summary>
    /// Seconds from creation to the judgment moment. Used both as the coroutine's first wait and as
    /// the length of the outer-ring curve.
    /// </summary>
    private float JudgeInTime;

    #region Var Scale

    [SerializeField]
    private AnimationCurve ScaleCurve;

    /// <summary>
    /// StartScale sets it to TimerStart; UpdateScale sets it back to TimerStop when the curve
    /// finishes.
    /// </summary>
    private float ScaleTime = TimerStop;
    private float ScaleTimeMax = 1.0f;
    private float ScaleWidth;
    private float ScaleDivisionValue;

    /// <summary>
    /// Outer-ring scale range 1.0 to 4.5, split into 3 sprite stages of about 1.1667 each.
    /// </summary>
    private readonly float ScaleMin = 1.0f;
    private readonly float ScaleMax = 4.5f;
    private readonly int ScaleStage = 3;
    #endregion
    #endregion
    #region Function

    /// <summary>
    /// 生成
    /// </summary>
    public void Create(Image image, Image circle, Sprite[] spriteNumbers,
        Sprite spriteNavi, Sprite[] spriteNormalRings, Sprite[] spriteSameTimeRings,
        float circleInTime, bool isButtonStartScaling, bool isSameTime,
        bool isAttackMode, float tapTime = 0.0f)
    {
        FlickTapCircle = circle;


        // 判定タイミング(秒)
        JudgeInTime = circleInTime;

        InitializeObj(gameObject);

        // Reparented beside the button, so the local position and rotation copied next line up
        // with it.
        transform.SetParent(image.gameObject.transform.parent);
        
        // set position from controllerobject
        gameObject.SetActive(true);
        transform.localRotation = image.transform.localRotation;
        transform.localPosition = image.transform.localPosition;

        // 指定Imageの拡大率を戻し、表示する。
        image.transform.localScale = Vector3.one;

        image.gameObject.SetActive(true);

        // 回転軸(angle.z)を取得
        Vector3 angle = image.rectTransform.eulerAngles;

        // AttackMode ではリングの表示位置を回転しない
        if (!isAttackMode)
        {
            // angleの回転軸に対してLocalPositionを反転
            Ring.transform.localEulerAngles
                = new Vector3(0.0f, 0.0f, 360.0f - angle.z);
            Vector3 pos = Ring.gameObject.transform.localPosition;
            // Multiplies the ring's local x by the parent's x scale, so a negative parent scale
            // mirrors the ring to the other side.
            pos.x *= image.gameObject.transform.parent.transform.localScale.x;
            Ring.gameObject.transform.localPosition = pos;
        }

        SpriteRings = spriteNormalRings;
        if (isSameTime)
        {
            SpriteRings = spriteSameTimeRings;
        }
        // Inside starts on the first ring sprite and OutSide on the last; SetSpriteByScale then
        // moves OutSide through the stages.
        Ring.sprite = SpriteRings[0];
        Inside.sprite = SpriteRings[0];
        OutSide.sprite = SpriteRings[SpriteRings.Length-1];
        Number.gameObject.SetActive(false);
        NumberTen.gameObject.SetActive(false);
        NumberOne.gameObject.SetActive(false);

        if(spriteNumbers != null)
        {
            // A non-null first entry means one number sprite. Otherwise entries 1 and 2 are the
            // tens and ones digits, so the array needs three entries.
            if (spriteNumbers[0] != null)
            {
                Number.gameObject.SetActive(true);
               Number.sprite = spriteNumbers[0];
            }
            else
            {
                NumberTen.gameObject.SetActive(true);
                NumberOne.gameObject.SetActive(true);
                NumberTen.sprite = spriteNumbers[1];
                NumberOne.sprite = spriteNumbers[2];
            }
        }
        // Counter-rotates the number holder by the button's z angle.
        NumberBase.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 360.0f - angle.z);
        Navi.sprite = spriteNavi;


        // Both the curve and the coroutine use circleInTime, so the outer ring finishes shrinking
        // at the judgment moment.
        StartScale(circleInTime);
        StartCoroutine(ControllFlick(tapTime));
    }

    /// <summary>
    /// リングの管理をコルーチンにて行う処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator ControllFlick(float tapTime)
    {
        // The inside ring grows from 0.2 to full size over the whole approach, and its alpha snaps
        // in over 0.1 s.
        SetScaleFlickTimingRingInside(0.2f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.2f, "to", 1.0f, "time", JudgeInTime, "onUpdate", "SetScaleFlickTimingRingInside"));


        SetAlphaFlickTimingRing(0.2f);
        // The fade-in time scales with JudgeInTime; for example, a JudgeInTime of 0.5 gives 0.5 ×
        // AlphaInTimeAdjust.
        iTween.ValueTo(gameObject, iTween.Hash("from", TapEffectController.AlphaInStartValue, "to", 1.0f, "time", JudgeInTime * TapEffectController.AlphaInTimeAdjust, "onUpdate", "SetAlphaFlickTimingRing"));
        SetAlphaFlickTimingRingInside(0.2f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.2f, "to", 1.0f, "time", ImageAlphaTime, "onUpdate", "SetAlphaFlickTimingRingInside"));

        yield return new WaitForSeconds(JudgeInTime);

        // At the judgment moment the tap circle and ring hide and the moving tap indicator
        // appears.
        SetAlphaFlickTapCircle(0.0f);
        Ring.gameObject.SetActive(false);
        TapOnMove.gameObject.SetActive(true);

        // A tapTime below 1e-5 counts as unset: 0 gives the 0.3 s default, while 0.8 gives 0.8 s.
        float flickTime = (tapTime < 1e-05f) ? FlickTime : tapTime;

        // The fill runs 0.15 s shorter than the flick but never under 0.15 s: 0.3 gives 0.15, and
        // 0.8 gives 0.65.
        float fillAmountTime = Mathf.Max(flickTime - FillAmountTimeMin, FillAmountTimeMin);
        // Slides the indicator to local x 250, slowing as it arrives.
        iTween.MoveTo(TapOnMove.gameObject, iTween.Hash("x", 250.0f, "time", flickTime, "isLocal", true, "easeType", iTween.EaseType.easeOutQuad));


        iTween.ValueTo(gameObject, iTween.Hash("from", 0.1f, "to", 1.0f, "time", fillAmountTime, "onUpdate", "SetFillAmountFlick"));
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", ImageAlphaTime, "onUpdate", "SetAlphaFlickTimingRingInside"));
        // Holds the finished flick for an extra 0.5 s before fading.
        yield return new WaitForSeconds(flickTime + 0.5f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", ImageAlphaTime, "onUpdate", "SetAlphaFlickTimingRing"));
        
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", ImageAlphaTime, "onUpdate", "SetAlphaFlick"));

        // Fades the shared tap circle back in as the marker fades out.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", ImageAlphaTime, "onUpdate", "SetAlphaFlickTapCircle"));
        
        yield return new WaitForSeconds(ImageAlphaTime);
        // Destruction is left to Update, so the object goes on the next frame after the last fade.
        IsEnd = true;
        yield break;
    }

    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    private void Update()
    {
        if (IsEnd)
        {
            Destroy(this.gameObject);
        }
        else
        {
            UpdateScale();
        }
    }
    private void OnDestroy()
    {
        // Restores the tap circle even if the object is destroyed before the coroutine has faded
        // it back.
        SetAlphaFlickTapCircle(1.0f);
    }
    /// <summary>
    /// image.ring.scaleの拡大
    /// </summary>
    /// <param name="scale"></param>
    private void SetScaleFlickTimingRingInside(float scale)
    {
        SetImageScale(Inside, scale);
    }

    /// <summary>
    /// ring.alphaの濃度調整
    /// </summary>
    /// <param name="alpha"></param>
    private void SetAlphaFlickTimingRing(float alpha)
    {
        SetImageAlpha(OutSide, alpha);
    }
    /// <summary>
    /// imageTimingの表示濃度調整
    /// </summary>
    /// <param name="alpha"></param>
    private void SetAlphaFlickTimingRingInside(float alpha)
    {
        SetImageAlpha(Inside, alpha);
    }
    /// <summary>
    /// imageの表示濃度調整
    /// </summary>
    /// <param name="alpha"></param>
    private void SetAlphaFlick(float alpha)
    {
        SetImageAlpha(Navi, alpha);
    }
    /// <summary>
    /// imageの表示濃度調整
    /// </summary>
    /// <param name="alpha"></param>
    private void SetAlphaFlickTapCircle(float alpha)
    {
        SetImageAlpha(FlickTapCircle, alpha);
    }

    /// <summary>
    /// image.fillAmountの設定
    /// </summary>
    /// <param name="value"></param>
    private void SetFillAmountFlick(float value)
    {
        SetImageFillAmount(Navi, value);
    }

    #region TimingSprite

    /// <summary>
    /// タイミング調整スプライト制御
    /// </summary>
    /// <param name="scaleTime"></param>
    private void StartScale(float scaleTime)
    {
        ScaleTime = TimerStart;
        ScaleTimeMax = scaleTime;
        InitSpriteByScale();
    }
    private void UpdateScale()
    {
        // Advances only while the timer runs. ScaleTime/ScaleTimeMax maps the approach onto 0 to 1
        // of the curve, and on the final frame it can go slightly past 1.
        if (TimerStart <= ScaleTime && ScaleTime <= ScaleTimeMax)
        {
            ScaleTime += Time.deltaTime;

            float scale = ScaleCurve.Evaluate(ScaleTime / ScaleTimeMax);
            // The curve's value drives both OutSide's scale and its sprite stage.
            SetImageScale(OutSide, scale);
            SetSpriteByScale(scale);

            if (ScaleTime >= ScaleTimeMax)
            {
                ScaleTime = TimerStop;
            }
        }
    }
    private void InitSpriteByScale()
    {
        ScaleWidth = ScaleMax - ScaleMin;
        // StartScale calls this, so the divisor is set before UpdateScale uses it.
        ScaleDivisionValue = ScaleWidth / ScaleStage;
    }
    private void SetSpriteByScale(float scale)
    {
        if (SpriteRings != null)
        {
            // Stage example: scale 3.0 gives 2.0/1.1667 ≈ 1.71, so sprite 1. Scale 4.5 gives 3,
            // capped to 2. Anything at or below 1.0 gives 0.
            scale = Mathf.Clamp(scale - ScaleMin, 0.0f, ScaleWidth);
            int index = Math.Min(
                Mathf.FloorToInt(scale / ScaleDivisionValue),
                ScaleStage - 1 );
            OutSide.sprite = SpriteRings[index];
        }
    }
    #endregion
    #endregion
}
