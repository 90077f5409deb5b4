/*
 * Drives the effect for a button that is hit repeatedly for a set time. Create places this object
 * over the given tap image and zeroes that image's scale. It then starts iTween value tweens whose
 * onUpdate callbacks are the private setters below, and launches the ControllDisp coroutine. While
 * the coroutine runs, Update advances the outer ring's curve-driven scale every frame and picks a
 * ring sprite from the current scale. The coroutine shows the message and waits for the ring to
 * close. It then fills the gauge and pulses and rotates the base image until tapTime has passed,
 * and finally sets IsEnd, so the next Update resets the images and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ManyTapController : ControllerBase {

    //連打ボタンの円アニメ遅延
    private readonly float BaseBigSmallTime = 0.05f;
    //連打ボタンをもとにもどす時間
    private readonly float BaseNomalSetTime = 0.05f;
    /**
    * タップゲージとメッセージが消えるまでの時間
    */
    private readonly float ImageAlphaTime = 0.1f;
    [SerializeField]
    Image TapRing;
    [SerializeField]
    Image TapGaugeOff;
    [SerializeField]
    Image TapGaugeOn;
    [SerializeField]
    Image DispMsg;
    [SerializeField]
    private Sprite SpriteOff;
    [SerializeField]
    private Sprite SpriteOn;
    private Sprite[] SpriteRings;
    //----------------------//
    private Image BaseImage;
    private Image DispCount;
    private bool IsEnd;
    private float FrameSmallTime;
    private float TapTimeTotal;
    private float TapTimeScale;
    private bool IsBaseBig;
    private float SetRotateZ;
    /// <summary>
    /// ScaleTime holds TimerStop until StartScale sets it to TimerStart, and UpdateScale only
    /// advances it while it lies between TimerStart and ScaleTimeMax.
    /// </summary>
    private float ScaleTime = TimerStop;
    private float ScaleTimeMax = 1.0f;
    /// <summary>
    /// The range ScaleMin..ScaleMax (width 1.2) is cut into ScaleStage bands of 0.3 each, and
    /// SetSpriteByScale maps each band to one entry of SpriteRings.
    /// </summary>
    private readonly float ScaleMin = 1.0f;
    private readonly float ScaleMax = 2.2f;
    private readonly int ScaleStage = 4;

    /// <summary>
    /// 外枠につけるcurve
    /// </summary>
    [SerializeField]
    AnimationCurve ScaleCurve;

    private float ScaleWidth;
    private float ScaleDivisionValue;

    /// <summary>
    /// spriteRings must be non-empty and, for SetSpriteByScale, hold at least ScaleStage (4)
    /// entries. circleInTime is both the ring-in duration and the wait before the tapping phase.
    /// tapTime is in seconds; with the default 0 the tapping loop exits on its first frame.
    /// </summary>
    public void Create(Image tapImage, Image countImage, Sprite[] spriteRings, float circleInTime, float tapTime = 0) {
        InitializeObj(this.gameObject);
        BaseImage = tapImage;
        DispCount = countImage;
        FrameSmallTime = circleInTime;
        float timeAdjust = 1.0f;

        SpriteRings = spriteRings;
        this.transform.localPosition = tapImage.transform.localPosition;
        this.transform.localRotation = tapImage.transform.localRotation;
        // The base image starts at zero scale so that the 0-to-1 tween on SetScaleTarget over 0.3
        // s grows it into view.
        tapImage.transform.localScale = Vector3.zero;
        BaseImage.transform.localScale = Vector3.zero;
        // The ring starts on the last sprite, which SetSpriteByScale uses for the largest scale
        // band.
        TapRing.sprite = spriteRings[spriteRings.Length - 1];
        TapRing.color = new Color(1.0f, 1.0f, 1.0f, TapEffectController.AlphaInStartValue);
        TapGaugeOn.fillAmount = 0.0f;
        
        BaseImage.gameObject.SetActive(true);
        this.gameObject.SetActive(true);

        
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f,
                                                        "to", 1.0f,
                                                        "time", 0.3f * timeAdjust,
                                                        "onUpdate", "SetScaleTarget"));
        // Ring alpha rises from the shared AlphaInStartValue to 1 over circleInTime times
        // AlphaInTimeAdjust. With 0.95 and circleInTime 1 s, it reaches full alpha at 0.95 s, just
        // before the ring's scale curve ends.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", TapEffectController.AlphaInStartValue,
                                                        "to", 1.0f,
                                                        //待機時間＋隠すアニメ開始タイミング時間
                                                        "time", circleInTime * TapEffectController.AlphaInTimeAdjust * timeAdjust,
                                                        "onUpdate", "SetDispAlpha"));

        // Arms the per-frame curve scaling of TapRing over circleInTime seconds.
        StartScale(circleInTime);
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.4f, "to", 1.0f,
                                                        "time", 0.4f * timeAdjust,
                                                        "onUpdate", "SetScaleTapGaugeOff"));

        base.StartCoroutine(ControllDisp(tapTime));
    }


    private void Update() {
        // After ControllDisp sets IsEnd, Update calls OnDestroy directly to restore the sprite,
        // hide the message and count, and destroy the object.
        if (IsEnd) {
            OnDestroy();
            return;
        } else {
            //拡大縮小
            UpdateScale();
        }
    }

    private void OnDestroy() {
        if (BaseImage != null) {
            BaseImage.sprite = SpriteOff;
        }

        // The count image is only hidden together with an active message.
        if ((DispMsg != null) && (DispMsg.IsActive())) {
            DispMsg.gameObject.SetActive(false);
            DispCount.gameObject.SetActive(false);
        }
        Destroy(this.gameObject);
    }


    private System.Collections.IEnumerator ControllDisp(float tapTime) {
        //メッセージ表示
        if (!DispMsg.IsActive()) {
            SetAlphaMsg(0.4f);
            DispMsg.gameObject.SetActive(true);
        }
        // Waiting the ring-in time starts the tapping phase when the ring has closed, which is why
        // TapRing is hidden right after.
        yield return new WaitForSeconds(FrameSmallTime);

        TapRing.gameObject.SetActive(false);
        BaseImage.sprite = SpriteOn;
        SetAlphaMsg(1.0f);
        SetAlphaCount(1.0f);
        DispCount.gameObject.SetActive(true);
        // The gauge fill and brightness tweens reach full at 80% of tapTime; with tapTime 2 s the
        // gauge is full at 1.6 s and stays full for the remaining 0.4 s.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f,
                                                        "to", 1.0f,
                                                        "time",tapTime*0.8f,
                                                        "onUpdate", "SetFillZone"));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.4f, "to", 1.0f,
                                                        "time", tapTime * 0.8f,
                                                        "onUpdate", "SetColorZone"));

        // Frame time is accumulated until tapTime. Every time TapTimeScale passes BaseBigSmallTime
        // (0.05 s), the base image turns 30 degrees further. It also alternates a grow tween (0.9
        // to 1.5) and a shrink tween (1.4 to 0.8), each lasting one period.
        while (true) {
            TapTimeTotal += Time.deltaTime;
            if (TapTimeTotal >= tapTime) {
                break;
            }
            TapTimeScale += (Time.deltaTime);
            //大小
            if (TapTimeScale >= BaseBigSmallTime) {
                NextRotateZTarget();
                if (!IsBaseBig) {
                    iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.9f,
                                                    "to", 1.5f,
                                                    "time", BaseBigSmallTime,
                                                    "onUpdate", "SetScaleTarget"));
                }else{
                    iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.4f,
                                                    "to", 0.8f,
                                                    "time", BaseBigSmallTime,
                                                    "onUpdate", "SetScaleTarget"));
                }

                IsBaseBig = !IsBaseBig;
                TapTimeScale = 0.0f;
            }
            yield return null;
        }
        // Clears the accumulated rotation so the button returns upright.
        SetImageRotZ(BaseImage, 0);
        
        if (DispMsg != null) {
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f,
                                                         "to", 0.0f,
                                                         "time", ImageAlphaTime,
                                                         "onUpdate", "SetAlphaMsg"));
        }
        
        // A short 0.8-to-1 tween settles the base image at normal size. The wait of the same
        // length below lets it finish before the sprite swap and IsEnd.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.8f,
                                                         "to", 1.0f,
                                                         "time", BaseNomalSetTime,
                                                         "onUpdate", "SetScaleTarget"));
        
        yield return new WaitForSeconds(BaseNomalSetTime);

        BaseImage.sprite = SpriteOff;
        IsEnd = true;

        yield break;
    }


    private void SetScaleTarget(float scale) {
        SetImageScale(BaseImage, scale);
    }


    private void SetDispAlpha(float alpha) {
        SetImageAlpha(TapRing, alpha);
    }


    /// <summary>
    /// SetRotateZ keeps growing by 30 per pulse, so twelve pulses make one full turn, which takes
    /// at least 0.6 s at the 0.05 s period.
    /// </summary>
    private void NextRotateZTarget() {
        SetRotateZ += 30.0f;
        SetImageRotZ(BaseImage,SetRotateZ);
    }


    private void SetAlphaMsg(float alpha) {
        SetImageAlpha(DispMsg, alpha);
    }


    private void SetAlphaCount(float alpha) {
        SetImageAlpha(DispCount,alpha);
    }


    private void SetFillZone(float fill) {
        SetImageFillAmount(TapGaugeOn, fill);
    }


    private void SetScaleTapGaugeOff(float scale) {
        SetImageScale(TapGaugeOff, scale);
    }


    private void SetColorZone(float color) {
        SetImageColor(TapGaugeOn, color, color, color);
    }


    /// <summary>
    /// 外枠拡大縮小開始
    /// </summary>
    private void StartScale(float scaleTime) {
        ScaleTime = TimerStart;
        ScaleTimeMax = scaleTime;
        InitSpriteByScale();
    }

    /// <summary>
    /// 拡大縮小更新
    /// </summary>
    private void UpdateScale() {
        // The normalized time ScaleTime / ScaleTimeMax is fed to ScaleCurve. The resulting scale
        // sets both the ring size and its sprite, and once the time reaches ScaleTimeMax the timer
        // is parked at TimerStop.
        if (TimerStart <= ScaleTime && ScaleTime <= ScaleTimeMax) {
            ScaleTime += Time.deltaTime;
            var Scale = ScaleCurve.Evaluate(ScaleTime / ScaleTimeMax);
            SetImageScale(TapRing, Scale);
            SetSpriteByScale(Scale);

            if (ScaleTime >= ScaleTimeMax) {
                ScaleTime = TimerStop;
            }
        }
    }

    private void InitSpriteByScale() {
        ScaleWidth = ScaleMax - ScaleMin;
        ScaleDivisionValue = ScaleWidth / (float)ScaleStage;
    }

    /// <summary>
    /// 大きさに合わせて、画像セット
    /// </summary>
    private void SetSpriteByScale(float scale) {
        // SpriteRings stays null until Create, so this guard covers frames before Create has run.
        if( SpriteRings != null){
            scale = Mathf.Clamp(scale - ScaleMin, 0, ScaleWidth);
            // Example: scale 1.75 gives 0.75 / 0.3 = 2.5, which floors to sprite 2. Any scale of
            // 2.2 or more lands in band 3, and anything below 1 lands in band 0.
            var Type = Math.Min(Mathf.FloorToInt(scale / ScaleDivisionValue), ScaleStage - 1);
            TapRing.sprite = SpriteRings[Type];
        }
    }
}
