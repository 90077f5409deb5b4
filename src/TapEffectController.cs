/*
 * Shows the outer approach ring of a tap note and drives a TapRingController for the inner circle.
 * Create chooses the sprite set: appear rings for waza notes, blue rings for same-time notes, red
 * rings otherwise. It then positions this object and the ring controller over the tap image and
 * starts an alpha tween and curve-driven scaling. Update counts DestroyCounter down, advancing the
 * scale each frame. At zero it destroys the effect, or only deactivates it once SetNotDestroy has
 * been called, so the instance can be reused.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

internal class TapEffectController : ControllerBase
{
	//大きさから画像切り替え
	//青と赤共通
	[SerializeField]
    Image ImageOutRing;

    /// <summary>
    /// 赤と青共通：色
    /// </summary>
    private Sprite[] SpriteRings;

    [SerializeField]
    AnimationCurve TapScaleCurve;
    [SerializeField]
    AnimationCurve WazaScaleCurve;
    [SerializeField]
    AnimationCurve WazaAddPosXCurve;
    [SerializeField]
    AnimationCurve WazaAddPosYCurve;
    
    [SerializeField]
    TapRingController RingController;
	//遅延消し
	private float DestroyCounter;
	private bool IsStart;
	private bool IsWaza;
	/// <summary>
	/// These public statics are also read by ManyTapController, so changing them changes both
	/// effects.
	/// </summary>
	public static float AlphaInStartValue = 0.1f;
    public static float AlphaInTimeAdjust = 0.95f;

    /// <summary>
    /// Create resets this to 2 for each note, or to InitRingScaleWaza (3) for waza notes.
    /// </summary>
    private float InitRingScale = 2f;
    private readonly float InitRingScaleWaza = 3f;

    //内円
    internal static readonly Vector3 TapSizeDelta = new Vector2(250,250);
    internal static readonly Vector3 WazaSizeDelta = new Vector2(320,320);

    private readonly Vector3 TapPosAdd = new Vector3(0, 0, 0);
    private readonly Vector3 WazaPosAdd = new Vector3(15, 38, 0);

    private float ScaleTime = TimerStop;
    private float ScaleTimeMax = 1.0f;
    private readonly float ScaleMin = 1.0f;
    private readonly float ScaleMax = 3.0f;
    private readonly int ScaleStage = 3;

    private Vector3 BasePosInit;

    private bool IsNotDestroy;
    private bool IsCloneTapRingController;

    private float ScaleWidth;
    private float ScaleDivisionValue;

    /// <summary>
    /// Called before Create, this also drops the 0.3 s margin from DestroyCounter. Create makes the
    /// object active again through SetActive(true).
    /// </summary>
    public void SetNotDestroy()
    {
        IsNotDestroy = true;
        this.gameObject.SetActive(false);
        if (RingController != null)
        {
            RingController.SetNotDestroy();
        }
    }

    /// <summary>
    /// Deactivating stops every iTween on this object so no onUpdate callbacks reach hidden images.
    /// The ring controller goes through SetActiveFalse, which also stops its own tweens.
    /// </summary>
    public void SetActive(bool isActive)
    {
        
        this.gameObject.SetActive(isActive);
        if(isActive == false)
        {
            iTween.Stop(this.gameObject);
        }

        if (RingController != null)
        {
            if (isActive == true)
            {
                RingController.gameObject.SetActive(isActive);
            }
            else
            {
                RingController.SetActiveFalse();
            }
        }
    }

    /// <summary>
    /// tapAppearTime is in milliseconds, converted to seconds below. The chosen sprite array needs
    /// at least one entry. When tapRingController is null, the serialized RingController is used
    /// and must be set.
    /// </summary>
    public void Create(Image tapImage, Sprite[] spriteRedRings, Sprite[] spriteBlueRings, Sprite[] spriteAppearRings, TapRingController tapRingController, bool isSameTime, long tapAppearTime, float ringInTime, bool isButtonStartScaling, bool isWaza)
    {
        InitializeObj(this.gameObject);
        this.transform.SetParent(tapImage.gameObject.transform.parent);
        SetActive(true);
        this.gameObject.transform.SetAsLastSibling();
        IsWaza = isWaza;
        SpriteRings = spriteRedRings;
        InitRingScale = 2f;
        // The waza case takes precedence over isSameTime.
        if (IsWaza)
        {
            InitRingScale = InitRingScaleWaza;
            SpriteRings = spriteAppearRings;
        }
        else if (isSameTime)
        {
            SpriteRings = spriteBlueRings;
        }

        float timeAdjust = 1.0f;
        
        //外についてるエフェクト
        Vector3 addPos = !IsWaza ? TapPosAdd : WazaPosAdd;
        // A passed-in ring controller replaces the serialized one and is flagged so that it is
        // destroyed along with this effect.
        if (tapRingController != null)
        {
            RingController = tapRingController;
            IsCloneTapRingController = true;
        }
        RingController.gameObject.transform.SetParent(this.gameObject.transform.parent);
        RingController.Create(tapImage, SpriteRings[0], tapAppearTime, ringInTime, addPos, isWaza);
        ImageOutRing.sprite = SpriteRings[0];
        this.transform.localScale = Vector3.one * InitRingScale;
        this.transform.localPosition = tapImage.transform.localPosition;

        // The offset is applied after copying the tap position; waza notes shift by (15, 38).
        AddPos(this.gameObject, addPos);
        this.transform.localRotation = tapImage.transform.localRotation;
        // The tap image is activated but kept at zero scale.
        tapImage.rectTransform.localScale = Vector3.zero;
        tapImage.gameObject.SetActive(true);
        ImageOutRing.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);

        if (IsWaza == false)
        {//通常
            ImageOutRing.rectTransform.sizeDelta = TapSizeDelta;
        }
        else
        {//はな
            ImageOutRing.rectTransform.sizeDelta = WazaSizeDelta;
        }
        
        StartScale(ringInTime);

        iTween.ValueTo(this.gameObject, iTween.Hash("from", AlphaInStartValue, "to", 0.9411765f,
                                                        //待機時間＋隠すアニメ開始タイミング時間
                                                        "time", ringInTime * AlphaInTimeAdjust * timeAdjust,
                                                        "onUpdate", "SetDispAlpha"));

        if(IsWaza == true)
        {
            // Saved so the waza position curves in UpdateScale are added to a fixed starting point
            // rather than to the moving position.
            BasePosInit = ImageOutRing.transform.localPosition;
        }

        //リングが押してから消えるまでの時間ここから。
        var IsNotDestroyInitTime = IsNotDestroy ? 0.0f : 0.3f;
        // Example: tapAppearTime 1500 gives 0.3 + 1.5 = 1.8 s before removal, or 1.5 s in
        // not-destroy mode.
        DestroyCounter = IsNotDestroyInitTime + (tapAppearTime * 0.001f);
		IsStart = true;
    }


    /// <summary>
    /// 遅延で消える処理
    /// </summary>
    private void Update(){
        if(IsStart){
            DestroyCounter -= Time.deltaTime;
            if ((DestroyCounter <= 0.00f)){
                if (!IsNotDestroy)
                {
                    if ((RingController != null) && (IsCloneTapRingController == true))
                    {
                        // Destroying the ring controller component runs its OnDestroy, which in
                        // turn destroys its GameObject.
                        Destroy(RingController);
                    }
                    Destroy(this.gameObject);
                }
                else
                {
                    SetActive(false);
                }
			} else {
                //リング拡大縮小
                UpdateScale();
            }
		}
	}


	private void OnDestroy()
    {
        if (!IsNotDestroy && (RingController != null ) && (IsCloneTapRingController == true))
        {
            Destroy(RingController);
        }
    }

    private void SetDispAlpha(float alpha)
    {
        SetImageAlpha(ImageOutRing, alpha);
    }



    /// <summary>
    /// 外枠拡大縮小開始
    /// </summary>
    private void StartScale(float scaleTime)
    {
        ScaleTime = TimerStart;
        ScaleTimeMax = scaleTime;
        InitSpriteByScale();
    }

    /// <summary>
    /// 拡大縮小更新
    /// </summary>
    private void UpdateScale()
    {
        // The outer ring is scaled by TapScaleCurve for normal notes. Waza notes use
        // WazaScaleCurve and also offset the position by the X/Y curves from BasePosInit, all
        // sampled at the same normalized time.
        if (TimerStart <= ScaleTime && ScaleTime <= ScaleTimeMax)
        {
            ScaleTime += Time.deltaTime;
            float Scale;
            if (!IsWaza) { Scale = TapScaleCurve.Evaluate(ScaleTime / ScaleTimeMax);
                SetImageScale(ImageOutRing, Scale);
            }
            else {
                Scale = WazaScaleCurve.Evaluate(ScaleTime / ScaleTimeMax);
                SetImageScale(ImageOutRing, Scale);
                var PosXAdjust = WazaAddPosXCurve.Evaluate(ScaleTime / ScaleTimeMax);
                var PosYAdjust = WazaAddPosYCurve.Evaluate(ScaleTime / ScaleTimeMax);
                SetImagePosX(ImageOutRing, BasePosInit.x + PosXAdjust);
                SetImagePosY(ImageOutRing, BasePosInit.y + PosYAdjust);
            }
            SetSpriteByScale(Scale);
            if (ScaleTime >= ScaleTimeMax)
            {
                ScaleTime = TimerStop;
            }
        }
    }

    private void InitSpriteByScale()
    {
        ScaleWidth = ScaleMax - ScaleMin;
        ScaleDivisionValue = ScaleWidth / (float)ScaleStage;
    }

    /// <summary>
    /// 大きさに合わせて、画像セット
    /// </summary>
    private void SetSpriteByScale(float scale)
    {
        if (SpriteRings != null)
        {
            // ScaleMin..ScaleMax (width 2) splits into 3 bands of about 0.667 each. Example: scale
            // 2.5 gives 1.5 / 0.667 = 2.25, which is sprite 2. The length check keeps the current
            // sprite when the array has fewer entries.
            scale = Mathf.Clamp(scale - ScaleMin, 0, ScaleWidth);
            var Type = Math.Min(Mathf.FloorToInt(scale / ScaleDivisionValue), ScaleStage - 1);
            if (SpriteRings.Length > Type)
            {
                ImageOutRing.sprite = SpriteRings[Type];
            }
        }
    }
    
    /// <summary>
    /// spriteRings must be non-empty and RingController must be set, since its first sprite is
    /// passed on.
    /// </summary>
    internal void SetSpriteRings(Sprite[] spriteRings)
    {
        SpriteRings = spriteRings;
        RingController.SetSpriteRings(spriteRings[0]);
    }
}
