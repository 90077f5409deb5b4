/*
 * Rotates the current catalog model by horizontal drag and, on a tap without dragging, advances it
 * through a fixed cycle of animation clips. Update first checks whether the current clip has
 * played past 70% to allow the next change, ignores presses over UI, and then runs a
 * press/hold/release state machine for a single touch. IsScrollLock separates taps from drags: a
 * horizontal move beyond 20 pixels unlocks rotation, and a release while still locked counts as a
 * tap. SetTargetObj must be called with a model before any of this takes effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MedalYoukaiTouchCtrl : MonoBehaviour
{
    /// <summary>
    /// Press area in normalized screen coordinates; the default covers the left half, e.g. on a
    /// 1920x1080 screen a press counts only when x is between 0 and 960.
    /// </summary>
    [SerializeField] private Rect ValidArea = new Rect(0.0f, 0.0f, 0.5f, 1.0f);
    
    private GameObject TargetObj = null;
    private Animator TargetAnim = null;
    private Vector3 BaseMousePos = Vector3.zero;

    private Vector3 StartAngle = Vector3.zero;
    private bool Pressing = false;
    private bool IsScrollLock = false;
    private Vector2 MinPos = Vector2.zero;
    private Vector2 MaxPos = Vector2.one;
    /// <summary>
    /// Horizontal pixel distance a hold must travel before it becomes a rotation instead of a tap.
    /// </summary>
    private float UnLockScrollRange = 20;

    private int PlayAnimIndex = 0;
    private bool IsEnableChangeAnim = false;
    /// <summary>
    /// Clip progress, as an Animator normalizedTime, that must be exceeded before a tap may switch
    /// animations.
    /// </summary>
    private readonly float EnableChangeAnimTime = 0.7f;
    /// <summary>
    /// Crossfade length in seconds, converted in ChangeAnim into a fraction of the current state's
    /// length.
    /// </summary>
    private readonly float AnimDurationTime = 0.3f;
    private bool IsAnimDurationAdjust = false;   // アニメーションを切り替えた時の調整

    private bool IsBoss = false;
    /// <summary>
    /// Clips are played in array order and wrap around; the boss array replaces this one when the
    /// target is a boss.
    /// </summary>
    private readonly string[] AudienceClipNames = { "audience_stand", "audience_attack", "audience_good", "audience_bad" };
    private readonly string[] BossClipNames = { "boss_stand", "boss_appear", "boss_good", "boss_bad" };
    private readonly string AudienceLoopClipName = "audience_good_l";
    private readonly string BossLoopClipName = "boss_good_l";


    void OnEnable()
    {
        // Clears a press left over from before the component was disabled, so that a drag does not
        // resume on re-enable.
        this.Pressing = false;
    }

    void Update()
    {
        // オブジェクトセットチェック.
        if (this.TargetObj == null) { return; }

        // アニメ指定のあるオブジェクトの処理.
        if (this.TargetAnim != null && this.IsEnableChangeAnim == false)
        {
            // Anim changes stay blocked until the current clip, or the matching loop clip, is more
            // than 70% through.
            if (this.IsBoss == false)
            {
                this.CheckNormalizedTime(this.AudienceClipNames, this.AudienceLoopClipName);
            }
            else
            {
                this.CheckNormalizedTime(this.BossClipNames, this.BossLoopClipName);
            }
        }
        
        // Presses that begin over UI are ignored, but a press already in progress continues even
        // if the pointer moves over UI.
        if (this.IsPointerOverGameObject() && !this.Pressing)
        {
            return;
        }

        // Only a single touch drives rotation; any other touch count cancels the press.
        if (Input.touchCount == 1)
        {
            // プレス中ではない.
            if (!this.Pressing)
            {
                // プレス.
                if (Input.GetMouseButtonDown(0))
                {
                    Vector2 pos = Input.mousePosition;
                    // Converts the normalized valid area into pixels on each press, so it follows
                    // the current screen size.
                    this.MinPos.Set(this.ValidArea.xMin * Screen.width, this.ValidArea.yMin * Screen.height);
                    this.MaxPos.Set(this.ValidArea.xMax * Screen.width, this.ValidArea.yMax * Screen.height);

                    // 押せるエリアか.
                    if (this.MinPos.x <= pos.x && pos.x <= this.MaxPos.x && this.MinPos.y <= pos.y && pos.y <= this.MaxPos.y)
                    {
                        // プレス状態にする.
                        this.Pressing = true;
                    }

                    // The start point and angle are recorded even when the press is outside the
                    // area; rotation uses them only when Pressing was set.
                    this.BaseMousePos = Input.mousePosition;
                    this.StartAngle.y = this.TargetObj.transform.localEulerAngles.y;
                }
                else
                {
                    // Frames without a new press while idle re-arm the lock, so that the next hold
                    // starts as a potential tap.
                    this.IsScrollLock = true;
                }
            }
            else
            {
                // プレス中.
                if (Input.GetMouseButton(0))
                {
                    // 押しっぱなしの時の処理.
                    Vector3 newMousePos = Input.mousePosition;
                    // The offset is measured from the press point and not from the previous frame,
                    // so rotation is absolute relative to the start angle.
                    Vector3 sub = (newMousePos - this.BaseMousePos);

                    // ロック解除.
                    if (Mathf.Abs(sub.x) > this.UnLockScrollRange)
                    {
                        if (this.IsScrollLock)
                        {
                            this.IsScrollLock = false;  // ちゃんとモーションを正しく取れるように.
                        }
                    }

                    if (this.IsScrollLock == false)
                    {
                        // スワイプ範囲.
                        float destZ = -(sub.x * 0.5f);

                        this.TargetObj.transform.eulerAngles = new Vector3(this.StartAngle.x, this.StartAngle.y + destZ, this.StartAngle.z);
                    }
                }
                else
                {
                    // 離した時に色んなキャンセル.
                    if (this.IsScrollLock && this.TargetAnim != null && this.IsEnableChangeAnim == true)
                    {
                        if (this.IsBoss == false)
                        {
                            this.ChangeAnim(this.AudienceClipNames);
                        }
                        else
                        {
                            this.ChangeAnim(this.BossClipNames);
                        }

                        // Blocks further changes until the new clip itself passes 70% progress.
                        this.IsEnableChangeAnim = false;
                    }

                    this.Pressing = false;
                    this.IsScrollLock = true;
                }
            }
        }
        else
        {
            this.Pressing = false;
        }
    }

    private void CheckNormalizedTime(string[] clipNames, string loopClipName)
    {
        // The loop clip also counts, because the current state may be the loop clip instead of the
        // indexed one.
        if (this.TargetAnim.GetCurrentAnimatorStateInfo(0).IsName(clipNames[this.PlayAnimIndex]) || this.TargetAnim.GetCurrentAnimatorStateInfo(0).IsName(loopClipName))
        {
            if (this.TargetAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > this.EnableChangeAnimTime)
            {
                this.IsEnableChangeAnim = true;
            }
        }
    }

    private void ChangeAnim(string[] clipNames)
    {
        Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.HomeYoukaiTap));
        
        // CrossFade takes a duration normalized to the state length: a 1.5-second state gives 0.3
        // / 1.5 = 0.2.
        float destTime = this.AnimDurationTime / this.TargetAnim.GetCurrentAnimatorStateInfo(0).length;

        if (this.IsAnimDurationAdjust)
        {
            // y501000_AUの為調整する.
            destTime *= 0.0f;
        }

        // Advances cyclically: with four clips the index runs 0, 1, 2, 3, 0.
        this.PlayAnimIndex = this.PlayAnimIndex >= clipNames.Length - 1 ? 0 : this.PlayAnimIndex + 1;
        this.TargetAnim.CrossFade(clipNames[this.PlayAnimIndex], destTime, 0);
    }

    /// <summary>
    /// Resets the clip cycle and the change gate for the new model, so it must play 70% of its
    /// first clip before a tap can switch animations.
    /// </summary>
    internal void SetTargetObj(GameObject obj, bool isBoss)
    {
        this.TargetObj = obj;
        this.TargetAnim = this.TargetObj.GetComponent<Animator>();
        this.IsBoss = isBoss;
        this.PlayAnimIndex = 0;
        this.IsEnableChangeAnim = false;

        // y501000_AUはアニメ切り替え時、止まるので.
        if (obj.name.Contains("y501000_AU"))
        {
            this.IsAnimDurationAdjust = true;
        }
        else
        {
            this.IsAnimDurationAdjust = false;
        }
    }

    private bool IsPointerOverGameObject()
    {
        EventSystem eventSys = EventSystem.current;
        if (eventSys != null)
        {
             // The default pointer is checked first, then each active touch by its fingerId, so
             // any finger over UI counts.
             if (eventSys.IsPointerOverGameObject())
             {
                 return true;
             }

             for (int i = 0; i < Input.touches.Length; ++i)
             {
                 if (eventSys.IsPointerOverGameObject(Input.touches[i].fingerId))
                 {
                     return true;
                 }
             }
         }

        return false;
    }
}
