/*
 * Animates a tap button's lead-in and then its brightening, with up to three number images
 * following the button's colour and alpha. StartOmen dims the button to 0.15 and grows it from
 * scale 0.1 to 1 while alpha rises from 0.1 to 0.45. StartUntilButtonOn then tweens colour up to 1
 * and alpha up to FinalAlpha over the given time. Both methods find the button image lazily and do
 * nothing if there is none. Times arrive in milliseconds or seconds, depending on the overload.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawButtonOmenController : ControllerBase
{
    #region variable
    private Image ImageTap;
    private Image[] ImageNumbers = new Image[3];


    // Image AnimationScaleValue
    private readonly float ScaleValueStart = 0.1f;
    private readonly float ScaleValueEnd = 1.0f;

    // Image AnimationAlphaValue
    private readonly float AlphaValueStart = 0.1f;
    private readonly float AlphaValueEnd = 0.45f;
    /// <summary>
    /// Cap for the button's alpha. SetImageButtonAlpha stops writing once the button reaches it, so
    /// later tween updates are ignored.
    /// </summary>
    internal static readonly float FinalAlpha = 0.9411765f;

    // Image animatio Color
    private readonly float InitColor = 0.15f;
    private readonly float FinalColor = 1.0f;

    #endregion

    #region function

    /// <summary>
    /// 予兆の演出
    /// </summary>
    /// <param name="time"></param>
    public void StartOmen(long time)
    {
        if (ImageTap == null)
        {
            // First Image on this object or its children, cached so later calls skip the lookup.
            ImageTap = gameObject.GetComponentInChildren<Image>();
        }
        if (ImageTap != null)
        {
            ImageTap.gameObject.SetActive(true);

            // Milliseconds to seconds, e.g. 800 becomes 0.8 s. This local shadows UnityEngine.Time
            // inside the block.
            float Time = (float)time * 0.001f;

            SetImageButtonColor(InitColor);
            SetImageScale(ImageTap, ScaleValueStart);
            iTween.ValueTo(gameObject, iTween.Hash("from", ScaleValueStart, "to", ScaleValueEnd, "time", Time, "onUpdate", "SetImageButtonScale"));
            
            SetImageAlpha(ImageTap, AlphaValueStart);
            iTween.ValueTo(gameObject, iTween.Hash("from", AlphaValueStart, "to", AlphaValueEnd, "time", Time, "onUpdate", "SetImageButtonAlpha"));
            
        }
    }

    /// <summary>
    /// 時間以内にボタンを押せるようにする演出
    /// </summary>
    /// <param name="time"></param>
    public void StartUntilButtonOn(long time, 
        Image number = null, Image numberDigit1 = null, Image numberDisit2 = null)
    {
        // The millisecond overload converts, e.g. 1500 to 1.5 s, and forwards to the seconds
        // overload.
        StartUntilButtonOn((float)time *0.001f, number, numberDigit1, numberDisit2);
    }
    public void StartUntilButtonOn(float time, Image number, Image numberDigit1, Image numberDisit2)
    {
        if (ImageTap == null)
        {
            ImageTap = gameObject.GetComponentInChildren<Image>();
        }
        if (ImageTap != null)
        {
            ImageTap.gameObject.SetActive(true);

            // Any of these may be null when a caller omits them. They are handed to the
            // ControllerBase helpers as they are.
            ImageNumbers[0] = number;
            ImageNumbers[1] = numberDigit1;
            ImageNumbers[2] = numberDisit2;
            SetImageButtonColor(InitColor);

            SetImageAlpha(ImageTap, AlphaValueEnd);
            // Starts from the current red channel, just set by the 0.15 colour above, and tweens
            // to 1.
            iTween.ValueTo(gameObject, iTween.Hash("from", ImageTap.color.r, "to", FinalColor, "time", time, "onUpdate", "SetImageButtonColor"));
            iTween.ValueTo(gameObject, iTween.Hash("from", ImageTap.color.a, "to", FinalAlpha, "time", time, "onUpdate", "SetImageButtonAlpha"));
        }
    }
    private void SetImageButtonScale(float scale)
    {
        SetImageScale(ImageTap, scale);
    }
    private void SetImageButtonAlpha(float alpha)
    {
        // Once the button's alpha reaches FinalAlpha, neither the button nor the numbers change
        // alpha any more.
        if (ImageTap.color.a < FinalAlpha)
        {
            SetImageAlpha(ImageTap, alpha);
            foreach (var number in ImageNumbers)
            {
                SetImageAlpha(number, alpha);
            }
        }
    }

    /// <summary>
    /// StartOmen never fills ImageNumbers, so during the omen this recolours whatever the last
    /// StartUntilButtonOn stored.
    /// </summary>
    private void SetImageButtonColor(float color)
    {
        SetImageColor(ImageTap, color);
        foreach (var number in ImageNumbers)
        {
            SetImageColor(number, color);
        }
    }
    #endregion
}
