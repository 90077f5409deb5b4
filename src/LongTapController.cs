/*
 * Shows a long-press marker over a button. Rings close in until the press moment, a gauge fills
 * while the press is held, and then everything fades and the object destroys itself. Create aligns
 * to the button, and zero scale hides the button and every ring part until their tweens grow them.
 * It picks the sprite set by SameButtonIndex (0 normal, 1 same-time, 2 boss), starts the pop-in
 * tweens and per-frame ring scaling, and launches ManagerLongRing. The coroutine waits
 * JudgeInTime, shows the pressed sprite, shrinks the rings and fills TapGaugeOn over the hold
 * time. It then fades out over 0.1 s and sets IsEnd, so Update destroys the object and OnDestroy
 * hides the button image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

/// <summary>
/// LongTapController.cs
/// 概要:ロングタップのクラス
/// @date 2017/4/19
/// </summary>
public class LongTapController : ControllerBase
{
    #region SerializeField
    [SerializeField]
    private Image LongRingZone;
    [SerializeField]
    private Image LongRingIn;
    [SerializeField]
    private Image LongRingOut;
    [SerializeField]
    private Image LongRingInside;
    [SerializeField]
    private Image LongRingMsg;

    [SerializeField]
    private Image TapGaugeOff;
    [SerializeField]
    private Image TapGaugeOn;

    private Image BaseImage;
    private Image MsgImage;

    // メロディたっぷ判定で使用する、ボタンのスプライトトのindex
    private int SameButtonIndex;

    [SerializeField]
    private Sprite[] TapOff;
    [SerializeField]
    private Sprite[] TapOn;
    [SerializeField]
    private Sprite[] RingZone;
    #endregion

    #region variable
    /// <summary>
    /// Needs at least ScaleStage (3) entries, because SetSpriteByScale indexes up to 2.
    /// </summary>
    private Sprite[] SpriteRings;

    // animation AlphaValue
    private readonly float ImageAlphaTime = 0.1f;

    private readonly float TapGaugeAdjustTime = 1.0f;
    /// <summary>
    /// After the press moment the rings shrink from 0.68 to 0.415 over the hold time.
    /// </summary>
    private readonly float JudgeInScale = 0.68f;

    private readonly float JudgeOutTime = 0.3f;
    private readonly float JudgeOutScale = 0.415f;

    private bool IsEnd = false;

    private float JudgeInTime;
    /// <summary>
    /// Create sets this to 1. It multiplies the pop-in durations.
    /// </summary>
    private float TimeScale;
    #region Var Scale

    [SerializeField]
    private AnimationCurve ScaleCurve;

    private float ScaleTime = TimerStop;
    private float ScaleTimeMax = 1.0f;
    private float ScaleWidth;
    private float ScaleDivisionValue;

    private readonly float ScaleMin = 0.4f;
    private readonly float ScaleMax = 1.0f;
    private readonly int ScaleStage = 3;
    #endregion

    #endregion

    /// <summary>
    /// Overwrites this instance's boss ring-zone sprite. It only takes effect if called before
    /// Create, which reads RingZone.
    /// </summary>
    public void SetRingZoneSpriteBoss(Sprite sprite)
    {
        RingZone[2] = sprite;        
    }
    #region Function

    /// <summary>
    /// 生成
    /// </summary>
    public void Create(Image image, Sprite[] SpriteNormalRings, Sprite[] SpriteSameButtonRings,
        float circleInTime, bool isSameTime, bool isBoss, float tapTime = 0.0f)
    {
        InitializeObj(gameObject);
        // Reparented beside the button, so the local position and rotation copied below line up
        // with it.
        transform.SetParent(image.gameObject.transform.parent);

        BaseImage = image;
        JudgeInTime = circleInTime;


        // set position from controllerobject
        TimeScale = 1.0f;
        transform.localPosition = image.transform.localPosition;
        transform.localRotation = image.transform.localRotation;


        // 指定Imageは非表示にする。
        BaseImage.transform.localScale = Vector3.zero;
        // Zero scale hides every part until its tween or UpdateScale grows it.
        LongRingZone.transform.localScale = Vector3.zero;
        LongRingIn.transform.localScale = Vector3.zero;
        LongRingOut.transform.localScale = Vector3.zero;
        LongRingInside.transform.localScale = Vector3.zero;
        TapGaugeOff.transform.localScale = Vector3.zero;

        // The gauge starts empty and is filled only during the hold.
        TapGaugeOn.fillAmount = 0.0f;


        BaseImage.gameObject.SetActive(true);
        gameObject.SetActive(true);

        SpriteRings = SpriteNormalRings;
        if (isSameTime)
        {
            SpriteRings = SpriteSameButtonRings;
            SameButtonIndex = 1;
        }

        if (isBoss)
        {
            SameButtonIndex = 2;
        }

        
        // The entering and leaving rings start on the last sprite and the inside ring on the
        // first. UpdateScale then moves the rings through the stages.
        int last = SpriteRings.Length - 1;

        LongRingIn.sprite = SpriteRings[last];
        LongRingOut.sprite = SpriteRings[last];
        LongRingInside.sprite = SpriteRings[0];
        LongRingZone.sprite = RingZone[SameButtonIndex];

        image.sprite = TapOff[SameButtonIndex];

        // The button pops from scale 0 to 1 over 0.2 s, while the rings fade in over a time
        // derived from circleInTime.
        iTween.ValueTo(gameObject, 
            iTween.Hash("from", 0.0f, "to", 1.0f,
            "time", 0.2f * TimeScale, 
            "onUpdate", "SetScaleBase"));
        iTween.ValueTo(gameObject, 
            iTween.Hash("from", TapEffectController.AlphaInStartValue, "to", 1.0f,
            "time", circleInTime * TapEffectController.AlphaInTimeAdjust * TimeScale,
            "onUpdate", "SetAlpha"));
        StartScale(circleInTime);
        // The gauge background grows from 0.4 to full size over 0.4 s.
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 0.4f, "to", 1.0f,
            "time", 0.4f * TimeScale, 
            "onUpdate", "SetScaleTapGaugeOff"));

        StartCoroutine(ManagerLongRing(tapTime));
    }

    /// <summary>
    /// リングの管理をコルーチンにて行う処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator ManagerLongRing(float tapTime)
    {
        SetScaleInside(0.2f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.2f, "to", 1.0f, "time", JudgeInTime, "onUpdate", "SetScaleInside"));
        SetAlphaInside(0.2f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.2f, "to", 1.0f, "time", ImageAlphaTime, "onUpdate", "SetAlphaInside"));


        // The message is only reset to 0.4 alpha if it is not already showing.
        if (!LongRingMsg.IsActive())
        {
            LongRingMsg.gameObject.SetActive(true);
            SetAlphaMsg(0.4f);
        }

        yield return new WaitForSeconds(JudgeInTime);

        // At the press moment the entering ring hides and the button takes its pressed sprite.
        LongRingIn.gameObject.SetActive(false);
        BaseImage.sprite = TapOn[SameButtonIndex];

        SetColorTouchTimeAll();

        // The leaving ring keeps the stage sprite that the entering ring last showed.
        LongRingOut.sprite = LongRingIn.sprite;

        SetAlphaMsg(1.0f);

        // The hold lasts at least 0.3 s: tapTime 0 gives 0.3, and 1.2 gives 1.2.
        float longTapTime = JudgeOutTime;
        if (tapTime > JudgeOutTime)
        {
            longTapTime = tapTime;
        }

        // UpdateScale also drives SetScale while its curve runs. That curve lasts circleInTime,
        // the same as the wait above, so it ends about when this tween takes over.
        iTween.ValueTo(gameObject, iTween.Hash("from", JudgeInScale, "to", JudgeOutScale, "time", longTapTime, "onUpdate", "SetScale"));


        // Both tweens aim past 1 to 1.05; SetFillZone and SetColorZone cap at 1, so the gauge is
        // full and fully bright before the tweens end.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.05f, "time", longTapTime * TapGaugeAdjustTime, "onUpdate", "SetFillZone"));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.4f, "to", 1.05f, "time", longTapTime * TapGaugeAdjustTime, "onUpdate", "SetColorZone"));


        yield return new WaitForSeconds(longTapTime * TapGaugeAdjustTime);

        TapGaugeOn.gameObject.SetActive(false);
        TapGaugeOff.gameObject.SetActive(false);

        
        if (LongRingMsg.IsActive())
        {
            SetAlphaMsg(0.0f);
        }

        // The rings fade out over 0.1 s, and the button reverts to its unpressed sprite.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", ImageAlphaTime, "onUpdate", "SetAlpha"));

        BaseImage.sprite = TapOff[SameButtonIndex];

        yield return new WaitForSeconds(ImageAlphaTime);
        // Destruction is left to Update, so the object goes on the next frame after the fade.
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
        if (BaseImage != null)
        {
            // Hides the button passed to Create, since this marker made it active. The null check
            // covers destruction before Create ran.
            BaseImage.gameObject.SetActive(false);
        }
        if (MsgImage != null)
        {
            MsgImage.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// ringの表示サイズ調整
    /// </summary>
    /// <param name="scale"></param>
    private void SetScale(float scale)
    {
        SetImageScale(LongRingZone, scale);
        SetImageScale(LongRingIn, scale);
        SetImageScale(LongRingOut, scale);
    }
    
    /// <summary>
    /// imageJudgeのサイズ調整
    /// </summary>
    /// <param name="scale"></param>
    private void SetScaleInside(float scale)
    {
        SetImageScale(LongRingInside, scale);
    }
    
    /// <summary>
    /// ringZoneの濃度調整
    /// </summary>
    private void SetColorTouchTimeAll()
    {
        // Dims the zone to half alpha once the press moment arrives.
        SetImageAlpha(LongRingZone, 0.5f);
    }
    
    /// <summary>
    /// ringの濃度調整
    /// </summary>
    /// <param name="alpha"></param>
    private void SetAlpha(float alpha)
    {
        SetImageAlpha(LongRingZone, alpha);
        SetImageAlpha(LongRingIn, alpha);
        SetImageAlpha(LongRingOut, alpha);
    }
    
    /// <summary>
    /// Judgeの濃度調整
    /// </summary>
    /// <param name="alpha"></param>
    private void SetAlphaInside(float alpha)
    {
        SetImageAlpha(LongRingInside, alpha);
    }
    
    /// <summary>
    /// Msgの濃度調整
    /// </summary>
    /// <param name="alpha"></param>
    private void SetAlphaMsg(float alpha)
    {
        SetImageAlpha(LongRingMsg, alpha);
    }
    /// <summary>
    /// BaseImageのサイズ調整
    /// </summary>
    /// <param name="scale"></param>
    private void SetScaleBase(float scale)
    {
        SetImageScale(BaseImage, scale);
    }

    /// <summary>
    /// TapGaugeOffのサイズ調整
    /// </summary>
    /// <param name="scale"></param>
    private void SetScaleTapGaugeOff(float scale)
    {
        SetImageScale(TapGaugeOff, scale);
    }
    
    /// <summary>
    /// fillZoneの調整
    /// </summary>
    /// <param name="fill"></param>
    private void SetFillZone(float fill)
    {
        if (fill > 1.0f)
        {
            fill = 1.0f;
        }
        SetImageFillAmount(TapGaugeOn, fill);
    }
    
    /// <summary>
    /// TapGaugeOnの色調整
    /// </summary>
    /// <param name="color"></param>
    private void SetColorZone(float color)
    {
        if (color > 1.0f)
        {
            color = 1.0f;
        }
        // Passes the capped value for all three components, so the gauge brightens evenly.
        SetImageColor(TapGaugeOn, color,color,color);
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
        // of the curve.
        if (TimerStart <= ScaleTime && ScaleTime <= ScaleTimeMax)
        {
            ScaleTime += Time.deltaTime;

            float scale = ScaleCurve.Evaluate(ScaleTime / ScaleTimeMax);
            SetScale(scale);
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
        // Range 0.4 to 1.0 in three stages gives 0.2 per stage.
        ScaleDivisionValue = ScaleWidth / ScaleStage;
    }
    private void SetSpriteByScale(float scale)
    {
        if (SpriteRings != null)
        {
            // Stage example: scale 0.75 gives 0.35/0.2 = 1.75, so sprite 1. Scale 1.0 gives 3,
            // capped to 2. Anything at or below 0.4 gives 0.
            scale = Mathf.Clamp(scale - ScaleMin, 0.0f, ScaleWidth);
            int index = Math.Min(
                Mathf.FloorToInt(scale / ScaleDivisionValue),
                ScaleStage - 1);
            LongRingIn.sprite = SpriteRings[index];
            LongRingOut.sprite = SpriteRings[index];
        }
    }
    #endregion
    #endregion
}
