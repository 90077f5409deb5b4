/*
 * Animates the inner circle of a tap note. Create places it over the tap image with an offset and
 * sizes it by note kind. It tweens the scale from 0.2 to 1 and the alpha from 0.1 to 0.6, and for
 * waza notes slides it in from an offset. Update counts DestroyCounter down and, at zero, fades
 * the alpha out over ImageOutTime. After EndTime more seconds it destroys the object, or
 * deactivates it once SetNotDestroy has been called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapRingController : ControllerBase
{
	/// <summary>
	/// Both values are overwritten: DestroyCounter in Create and EndTime when the fade-out starts.
	/// </summary>
	private float DestroyCounter = 0.5f; //遅延消し
	private float EndTime = 0.3f; //アニメ終了時の遅延消し

	[SerializeField]
    Image ImageCircle;

	private readonly float ImageOutTime = 0.1f;
   
    private bool IsStart;
    private bool IsEnd;

    private readonly Vector3 InCirclePosAdjustWaza = new Vector3(-15, -65, 0);

    private Vector3 BasePosInit;
    private bool IsNotDestroy;

    public void SetNotDestroy()
    {
        IsNotDestroy = true;
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Stopping the tweens first keeps their onUpdate callbacks from touching the image while
    /// hidden.
    /// </summary>
    public void SetActiveFalse()
    {
        iTween.Stop(this.gameObject);
        this.gameObject.SetActive(false);
    }

    public void Create(Image tapImage, Sprite ringSprite, long tapAppearTime, float circleInTime, Vector3 addPos, bool isWaza)
    {
        InitializeObj(this.gameObject);
        this.transform.SetParent(tapImage.gameObject.transform.parent);
        this.gameObject.SetActive(true);
        this.gameObject.transform.SetAsLastSibling();
        SetSpriteRings(ringSprite);
        this.transform.localPosition = tapImage.transform.localPosition;
        AddPos(this.gameObject, addPos);
        this.transform.localRotation = tapImage.transform.localRotation;

        if (!isWaza) { //通常
            ImageCircle.rectTransform.sizeDelta = TapEffectController.TapSizeDelta;
        }else{//はな
            ImageCircle.rectTransform.sizeDelta = TapEffectController.WazaSizeDelta;
        }

        // Example: tapAppearTime 1000 gives 0.65 + 1.0 = 1.65 s. That is 0.35 s longer than
        // TapEffectController's 1.3 s, and the circle then needs EndTime (0.3 s) more before
        // removal.
        var isNotDestroyInitTime = IsNotDestroy ? 0.0f : 0.65f;
        DestroyCounter = isNotDestroyInitTime + (tapAppearTime * 0.001f);
        IsStart = true;
        IsEnd = false;
        this.gameObject.SetActive(true);

        SetDispScale(0.2f);
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.2f, "to", 1.0f,
                                                "time", circleInTime,
                                                "onUpdate", "SetDispScale"));
        SetDispAlpha(0.1f);
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.1f, "to", 0.6f,
                                                "time", 0.1f,
                                                "onUpdate", "SetDispAlpha"));

        if (isWaza == true)
        {
            BasePosInit = this.transform.localPosition;
            // For waza notes the circle slides from the base position plus (-15, -65) back to the
            // base position over circleInTime.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", BasePosInit.x + InCirclePosAdjustWaza.x, "to", BasePosInit.x,
                                            "time", circleInTime,
                                            "onUpdate", "SetDispPosX"));
            iTween.ValueTo(this.gameObject, iTween.Hash("from", BasePosInit.y + InCirclePosAdjustWaza.y, "to", BasePosInit.y,
                                            "time", circleInTime,
                                            "onUpdate", "SetDispPosY"));
        }
    }

    public void SetSpriteRings(Sprite ringSprite)
    {
        if ((ringSprite != null) && (ImageCircle != null))
        {
            ImageCircle.sprite = ringSprite;
        }
    }

    private void Update(){
        if (IsStart){
            DestroyCounter -= Time.deltaTime;
            if (DestroyCounter <= 0.00f){
                IsStart = false;
				IsEnd = true;
                // EndTime is reset here so a reused instance again waits the full 0.3 s after
                // fading.
                EndTime = 0.3f;
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.6f, "to", 0.0f,
                                                        "time", this.ImageOutTime,
                                                        "onUpdate", "SetDispAlpha"));
            }
        }

        // IsEnd stays true after the end. In not-destroy mode SetActiveFalse deactivates the
        // object so Update stops, and the next Create clears IsEnd.
        if (IsEnd){
            EndTime -= Time.deltaTime;
            if (EndTime <= 0.00f){
                if (!IsNotDestroy)
                {
                    Destroy(this.gameObject);
                }
                else
                {
                    SetActiveFalse();
                }
            }
        }
    }

    /// <summary>
    /// When only this component is destroyed, such as from TapEffectController, this removes its
    /// GameObject too, or deactivates it in not-destroy mode.
    /// </summary>
    private void OnDestroy()
    {
        if (!IsNotDestroy )
        {
            Destroy(this.gameObject);
        }
        else
        {
            SetActiveFalse();
        }
    }

    private void SetDispScale(float scale)
    {
        SetImageScale(ImageCircle, scale);
    }


    private void SetDispAlpha(float alpha)
    {
        SetImageAlpha(ImageCircle, alpha);
    }

    private void SetDispFillAmount(float value)
    {
        SetImageFillAmount(ImageCircle, value);
    }

    private void SetDispPosX(float posX)
    {
        SetImagePosX(ImageCircle, posX);
    }

    private void SetDispPosY(float posY)
    {
        SetImagePosY(ImageCircle, posY);
    }
}
