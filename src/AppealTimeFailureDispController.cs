/*
 * Pops four whisper images into view one after another, then lets each drift slowly in rotation
 * and scale while the message is shown, and on End shrinks them, hides them and destroys the
 * object. Create zeroes every scale before starting the MessageDisp coroutine, so the images never
 * flash at full size. Every animation goes through iTween.ValueTo with an onUpdate method name,
 * and that name must match one of the SetScale_ or SetRotZ_ methods here. Those methods index
 * Whispers 0 to 3, so the inspector array needs at least four images in enum order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AppealTimeFailureDispController : ControllerBase
{
    //  ゲイジの種類  インスペクタの順番注意
    public enum WhisperImage
    {
        Whisper0,
        Whisper1,
        Whisper2,
        Whisper3
    }

    /// <summary>
    /// Indexed directly as 0 to 3 by the per-image callbacks, so fewer than four entries throws
    /// once MessageDisp reaches the missing index.
    /// </summary>
    [SerializeField] private Image[] Whispers;
    /// <summary>
    /// Used both as the shrink tween length and as the wait before destroying, so the object is
    /// removed only after the shrink finishes.
    /// </summary>
    private readonly float ImageOutTime = 0.2f;

    //  メッセージ表示タイムがここで入ります
    private float MsgDispTime = 5.0f;

    public void Create()
    {
        InitializeObj(this.gameObject);
        this.gameObject.SetActive(true);
        // Scale 0 hides all images until their own pop-in tween starts.
        SetScaleAll(0);
        StartCoroutine(MessageDisp());
    }

    /// <summary>
    /// The stagger totals 0.7 seconds: image 0 pops at 0, image 1 at 0.3, image 2 at 0.4, image 3
    /// at 0.6. Once an image is up, its slow scale drift starts when the next one pops, and its
    /// rotation drift starts at once. All drifts run for MsgDispTime.
    /// </summary>
    IEnumerator MessageDisp()
    {
        WrapITween(0, 1, 0.1f, "SetScale_Whisper0");
        // localEulerAngles reports z in 0 to 360, so a tilt of -5 reads as 355 and tweens 355 to
        // 367, which looks the same on screen.
        float rotZ = GetImageRotZ(Whispers[0]);
        WrapITween(rotZ, rotZ + 12.0f, MsgDispTime, "SetRotZ_Whisper0");
        yield return new WaitForSeconds(0.3f);
        WrapITween(0, 1, 0.1f, "SetScale_Whisper1");
        rotZ = GetImageRotZ(Whispers[1]);
        WrapITween(rotZ, rotZ + 15.0f, MsgDispTime, "SetRotZ_Whisper1");
        WrapITween(1.0f, 1.2f, MsgDispTime, "SetScale_Whisper0");
        yield return new WaitForSeconds(0.1f);
        WrapITween(0, 1, 0.1f, "SetScale_Whisper2");
        rotZ = GetImageRotZ(Whispers[2]);
        WrapITween(rotZ, rotZ - 8.0f, MsgDispTime, "SetRotZ_Whisper2");
        WrapITween(1.0f, 1.3f, MsgDispTime, "SetScale_Whisper1");
        yield return new WaitForSeconds(0.2f);
        WrapITween(0, 1, 0.1f, "SetScale_Whisper3");
        rotZ = GetImageRotZ(Whispers[3]);
        WrapITween(rotZ, rotZ - 10.0f, MsgDispTime, "SetRotZ_Whisper3");
        WrapITween(1.0f, 0.8f, MsgDispTime, "SetScale_Whisper2");
        yield return new WaitForSeconds(0.1f);
        WrapITween(1.0f, 0.8f, MsgDispTime, "SetScale_Whisper3");
    }

    public void End(bool isScaleOut = true)
    {
        StartCoroutine(EndDisp(isScaleOut));
    }

    IEnumerator EndDisp(bool isScaleOut)
    {
        // With isScaleOut false the images are hidden at once, with no shrink and no wait.
        if (isScaleOut)
        {
            WrapITween(1, 0, ImageOutTime, "SetScaleAll");
            yield return new WaitForSeconds(ImageOutTime);
        }

        foreach (var whispers in Whispers)
        {
            whispers.gameObject.SetActive(false);
        }
        // Destroying the object also stops MessageDisp if it is still waiting between pops.
        Destroy(this.gameObject);
    }

    //  もはや意味のないラップ関数です
    void WrapITween(float from, float to, float time, string mode)
    {
        // iTween calls the method named by mode on this gameObject each frame, passing the
        // interpolated float, so every target takes one float.
        iTween.ValueTo(this.gameObject,
            iTween.Hash(
            "from", from,
            "to", to,
            "time", time,
            "onUpdate", mode));
    }

    /// <summary>
    /// Called directly by Create and also by name as the onUpdate target of the shrink in EndDisp.
    /// </summary>
    void SetScaleAll(float scale)
    {
        foreach (var whisper in Whispers)
        {
            SetImageScale(whisper, scale);
        }
    }

    void SetScale_Whisper0(float scale)
    {
        SetImageScale(Whispers[0], scale);
    }

    void SetScale_Whisper1(float scale)
    {
        SetImageScale(Whispers[1], scale);
    }

    void SetScale_Whisper2(float scale)
    {
        SetImageScale(Whispers[2], scale);
    }

    void SetScale_Whisper3(float scale)
    {
        SetImageScale(Whispers[3], scale);
    }

    void SetRotZ_Whisper0(float rotZ)
    {
        SetImageRotZ(Whispers[0], rotZ);
    }

    void SetRotZ_Whisper1(float rotZ)
    {
        SetImageRotZ(Whispers[1], rotZ);
    }

    void SetRotZ_Whisper2(float rotZ)
    {
        SetImageRotZ(Whispers[2], rotZ);
    }

    void SetRotZ_Whisper3(float rotZ)
    {
        SetImageRotZ(Whispers[3], rotZ);
    }

    float GetImageRotZ(Image image)
    {
        return image.gameObject.transform.localEulerAngles.z;
    }
}
