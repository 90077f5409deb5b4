/*
 * Draws a bar that stretches along its length, then thins and fades, then collapses and destroys
 * itself. Create places and rotates the object, tweens X scale from 0.1 to distance/1000 over
 * inTime milliseconds, and stores both the in and out times in seconds. Update counts both timers
 * down each frame. When InTime passes zero it starts the thinning and fading. When EndTimer passes
 * zero it starts a 0.15 s collapse of Y to zero, then destroys the object once that second
 * countdown also ends.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// ButtonBarController.cs
/// 概要:ボタンのバー表示のクラス
/// @date 2017/4/20
/// </summary>
public class ButtonBarController : ControllerBase
{
    #region Serialize Field

    [SerializeField]
    private Image ImageBar;

    #endregion

    #region Variable

    // バーの開始スケールX
    private readonly float ScaleXStart = 0.1f;

    // バーの縮小後スケールY
    private readonly float ScaleYOut = 0.5f;

    // animation AlphaValue
    private readonly float AlphaValueEnd = 1.0f;
    private readonly float AlphaValueOut = 0.5f;

    // End処理の時間
    private float EndTimer = 1.0f;
    private readonly float ThisDestroyTime = 0.15f;

    // フリック可能なタイミングに入ってから、A判定時間までの時間
    private float InTime = 0.0f;

    /// <summary>
    /// Starts at EndStart, the enum default, so the first expiry of EndTimer begins the collapse
    /// rather than destroying.
    /// </summary>
    private State UpdateState;

    private enum State
    {
        EndStart,
        EndWait,
    };
    #endregion

    #region Function

    /// <summary>
    /// 生成
    /// </summary>
    public void Create(Vector3 pos,
        float distance, float angleZ, long inTime , long outTime)
    {
        InitializeObj(gameObject);


        // set position from controllerobject
        gameObject.transform.localPosition = pos;

        gameObject.SetActive(true);
        Vector3 angle = gameObject.transform.localEulerAngles;
        angle.z = angleZ;
        gameObject.transform.localEulerAngles = angle;

        // Milliseconds to a final X scale, e.g. distance 500 gives 0.5; inTime 300 gives a 0.3 s
        // stretch.
        float end = distance / 1000f;
        float time = inTime * 0.001f;

        SetScaleX(gameObject, ScaleXStart);
        iTween.ValueTo(gameObject, iTween.Hash("from", ScaleXStart, "to", end, "time", time,  "onUpdate", "SetScaleX"));

        SetScaleY(gameObject, 1.0f);
        SetImageAlpha(ImageBar, AlphaValueEnd);

        ImageBar.gameObject.SetActive(true);

        // EndTimer counts from Create, so outTime is measured from creation, not from the end of
        // the stretch.
        InTime = inTime * 0.001f;
        EndTimer = outTime * 0.001f;
    }

    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    private void Update()
    {
        EndTimer -= Time.deltaTime;
        if (EndTimer < 0.0f)
        {
            if (UpdateState == State.EndStart)
            {
                // Tweens from the current Y scale, which may still be mid-way through the shrink
                // to 0.5 started below.
                iTween.ValueTo(gameObject, iTween.Hash("from", gameObject.transform.localScale.y, "to", 0.0f, "time", ThisDestroyTime, "onUpdate", "SetScaleY"));
                // Moves to EndWait and reloads EndTimer with the collapse length, so the else
                // branch destroys the object only after the 0.15 s collapse.
                UpdateState++;
                EndTimer = ThisDestroyTime;
            }
            else
            {
                Destroy(gameObject);
            }
            
        }

        // Once InTime goes negative this block is skipped, so the fade and shrink tweens start
        // exactly once.
        if (InTime >= 0.0f)
        {
            InTime -= Time.deltaTime;
            if (InTime < 0.0f)
            {
                // Alpha fades to 0.5 over the remaining out time plus the collapse time; Y shrinks
                // to 0.5 over the remaining out time only.
                iTween.ValueTo(gameObject, iTween.Hash("from", ImageBar.color.a, "to", AlphaValueOut, "time", EndTimer + ThisDestroyTime, "onUpdate", "SetImageBarAlpha"));
                iTween.ValueTo(gameObject, iTween.Hash("from", gameObject.transform.localScale.y, "to", ScaleYOut, "time", EndTimer, "onUpdate", "SetScaleY"));
            }
        }
    }
    /// <summary>
    /// iTween's onUpdate calls these one-float methods by name; each forwards to the ControllerBase
    /// helper.
    /// </summary>
    private void SetScaleX(float scale)
    {
        SetScaleX(gameObject, scale);
    }
    private void SetScaleY(float scale)
    {
        SetScaleY(gameObject, scale);
    }
    private void SetImageBarAlpha(float alpha)
    {
        SetImageAlpha(ImageBar, alpha);
    }
    #endregion
}
