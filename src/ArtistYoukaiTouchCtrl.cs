/*
 * Lets the player turn a character model by dragging sideways inside a screen region and cycle its
 * animation clips by tapping. SetTargetObj must be called first: it binds the character animator
 * and an optional instrument animator and picks the clip name prefix from the instrument type.
 * Each frame, Update tracks one-finger presses, turns the model once the drag passes a threshold,
 * and treats a release without such a drag as a tap. A tap advances PlayAnimIndex only after
 * CheckNormalizedTime has seen the current clip pass its threshold time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
//--------------------------------------------------------------------
// 妖怪招待シーン カメラ移動
//--------------------------------------------------------------------
public class ArtistYoukaiTouchCtrl : MonoBehaviour
{
    // ローカル変数
    private GameObject TargetObj;
    private Animator TargetAnim;
    private GameObject TargetInstObj;
    private Animator TargetInstAnim;
    private Vector3 BaseMousePos;
    private Vector3 StartAngle = Vector3.zero;
    private bool Pressing;
    private bool IsScrollLock;

    /// <summary>
    /// The press region is given in fractions of the screen and converted to pixels on each press;
    /// the default covers the left half at full height.
    /// </summary>
    [SerializeField]
    private Rect ValidArea = new Rect(0, 0, 0.5f, 1.0f);

    private Vector2 MinPos = Vector2.zero;
    private Vector2 MaxPos = Vector2.one;

    /// <summary>
    /// The horizontal distance in pixels a drag must exceed before the model starts turning;
    /// shorter presses count as taps.
    /// </summary>
    private float UnLockScrollRange  = 20.0f;

    private int PlayAnimIndex;

    /// <summary>
    /// EnableChangeAnimTime is a normalized clip time, while AnimDurationTime is in seconds and is
    /// converted to normalized time in ChangeAnim.
    /// </summary>
    private readonly float EnableChangeAnimTime = 0.7f;
    private readonly float AnimDurationTime     = 0.3f;

    private bool IsEnableChangeAnim = false;
    private string ArtistClipNameLead;

    /// <summary>
    /// Indexed by the instType passed to SetTargetObj, so that value must be 0 to 7; each entry is
    /// put in front of the state names below.
    /// </summary>
    private string[] ArtistClipNamesLead = {
       string.Empty,
       "guitar_"  ,
       "drum_"    ,
       "keyboard_",
       "saxophone_",
       "djset_",
       "accordion_",
       "bass_"
    };
    private readonly string[] ArtistClipNamesBehind = {
       "idle"     ,
       "play01"   ,
       "play02"   ,
       "complete" ,
       "failure" 
    };

    /// <summary>
    /// The indexes of "complete" and "failure" in ArtistClipNamesBehind; moving away from either of
    /// them skips the cross-fade.
    /// </summary>
    private readonly int ArtistClipNumWin  = 3;
    private readonly int ArtistClipNumLose = 4;

    private readonly string ArtistLoopClipWinNameBehind  = "complete_l";
    private readonly string ArtistLoopClipLoseNameBehind = "failure_l";

    //-----------------------------------------------------------
    // 有効時に呼び出される
    //-----------------------------------------------------------
    void OnEnable()
    {
        this.Pressing = false;
    }

    //-----------------------------------------------------------
    // 毎フレーム呼び出される
    //-----------------------------------------------------------
    void Update()
    {
        if (this.TargetObj == null)
        {
            return;
        }
        // Clip progress is checked only while a change is not yet allowed; once set, the flag
        // stays until a tap uses it.
        if (this.TargetAnim != null && !this.IsEnableChangeAnim)
        {
            this.CheckNormalizedTime(
                this.ArtistClipNamesBehind, 
                this.ArtistLoopClipWinNameBehind, 
                this.ArtistLoopClipLoseNameBehind
                );
        }

        // A press that starts over UI is ignored, but a drag already in progress keeps going when
        // the pointer moves over UI.
        if (this.IsPointerOverGameObject() && !this.Pressing)
        {
            return;
        }

        // シングルタッチの場合のみ操作を受けつける
        if (Input.touchCount == 1)
        {
            // スクロールによって操作するオブジェクトを回転させる
            if (!Pressing && Input.GetMouseButtonDown(0))
            {
                // 押された位置取得
                Vector2 down = (Vector2)Input.mousePosition;

                //割合から座標に変換
                MinPos.Set(ValidArea.xMin * Screen.width, ValidArea.yMin * Screen.height);
                MaxPos.Set(ValidArea.xMax * Screen.width, ValidArea.yMax * Screen.height);

                //有効範囲内化を確認
                if (MinPos.x <= down.x && down.x <= MaxPos.x)
                {
                    if (MinPos.y <= down.y && down.y <= MaxPos.y)
                    {
                        Pressing = true;
                    }
                }

                // 押した位置と向きを保持する
                BaseMousePos = Input.mousePosition;
                // The origin and angle are recorded even when the press lands outside ValidArea.
                // On a 1080-pixel-wide screen MaxPos.x is 540, so a press at x 600 does not set
                // Pressing.
                StartAngle.y = TargetObj.transform.localEulerAngles.y;
            }
            else if (Pressing) 
            {
                // スクロール中処理
                if (Input.GetMouseButton(0))
                {
                    Vector3 mNowPos    = Input.mousePosition;
                    Vector3 mDifferent = mNowPos - BaseMousePos;
                    // ロック解除確認
                    if (Mathf.Abs(mDifferent.x) > UnLockScrollRange)
                    {
                        if (IsScrollLock)
                        {
                            IsScrollLock = false;
                        }
                    }

                    if (!IsScrollLock)
                    {
                        // The model turns half a degree per pixel, against the drag direction:
                        // dragging 100 pixels right sets y to the start angle minus 50. The angle
                        // is always measured from the press origin, not added up frame by frame.
                        float MoveVal = -(mDifferent.x * 0.5f);
                        TargetObj.transform.eulerAngles 
                            = new Vector3(StartAngle.x, StartAngle.y + MoveVal, StartAngle.z);

                        // The instrument copies the character's rotation, but only when an
                        // instrument animator was passed in.
                        if (TargetInstAnim != null)
                        {
                            TargetInstObj.transform.eulerAngles 
                                = TargetObj.transform.eulerAngles;
                        }
                    }
                }
                else 
                {
                    // スクロールをロックしている場合
                    if (IsScrollLock)
                    {
                        // A lock still set on release means the finger never moved more than
                        // UnLockScrollRange, so the press counts as a tap.
                        if (this.TargetAnim != null)
                        {
                            if (this.IsEnableChangeAnim)
                            {
                                this.ChangeAnim(this.ArtistClipNamesBehind);
                                this.IsEnableChangeAnim = false;
                            }
                        }
                    }

                    // LTスクロールを座標リセット
                    Pressing = false;
                    IsScrollLock = true;
                }
            }
            else 
            {
                // Sets the lock again for the next press while one finger is down with no press in
                // progress.
                IsScrollLock = true;
            }
        }
        else 
        {
            Pressing = false;
        }
    }

    /// <summary>
    /// アニメーションの状態をチェックし、切り替えの可能/不能フラグを切り替える
    /// </summary>
    /// <param name="clipNames"> かけ物以外クリップ名の配列 </param>
    /// <param name="loopClipNameWin"> かけ物勝利クリップのリスト </param>
    /// <param name="loopClipNameLose"> かけ物敗北クリップのリスト </param>
    private void CheckNormalizedTime(string[] clipNames, string loopClipNameWin, string loopClipNameLose)
    {
        // Compares the current state on layer 0 with the clip for PlayAnimIndex and both loop
        // clips; any other state leaves the flag unchanged.
        if (this.TargetAnim.GetCurrentAnimatorStateInfo(0).IsName(this.ArtistClipNameLead + clipNames[this.PlayAnimIndex])
            || this.TargetAnim.GetCurrentAnimatorStateInfo(0).IsName(this.ArtistClipNameLead + loopClipNameWin)
            || this.TargetAnim.GetCurrentAnimatorStateInfo(0).IsName(this.ArtistClipNameLead + loopClipNameLose)
            )
        {
            if (this.TargetAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > this.EnableChangeAnimTime)
            {
                this.IsEnableChangeAnim = true;
            }
        }
    }

    /// <summary>
    /// アニメーション切り替えしつつSEを再生する
    /// </summary>
    /// <param name="clipNames"> かけ物以外クリップ名の配列 </param>
    private void ChangeAnim(string[] clipNames)
    {
        Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.HomeYoukaiTap));
        // CrossFade takes its duration as a fraction of the current state's length, so 0.3 seconds
        // on a 1.5-second clip gives 0.2.
        float withAnimDurationTime = this.AnimDurationTime / this.TargetAnim.GetCurrentAnimatorStateInfo(0).length;
        if (this.PlayAnimIndex == this.ArtistClipNumWin
            || this.PlayAnimIndex == this.ArtistClipNumLose)
        {
            withAnimDurationTime = 0.0f;
        }
        // Wraps after the last name: with five names, index 4 goes back to 0, the idle clip.
        this.PlayAnimIndex = (this.PlayAnimIndex < clipNames.Length - 1) ? this.PlayAnimIndex + 1 : 0;
        this.SetBoolAnimPlay(this.PlayAnimIndex);
        this.TargetAnim.CrossFade(this.ArtistClipNameLead + clipNames[this.PlayAnimIndex], withAnimDurationTime, 0);

        if (this.TargetInstAnim != null)
        {
            this.TargetInstAnim.CrossFade(this.ArtistClipNameLead + clipNames[this.PlayAnimIndex], withAnimDurationTime, 0);
        }
    }

    private void SetBoolAnimPlay(int index)
    {
        // "Play" is false only for the idle clip at index 0.
        var boolVal = (index == 0) ? false : true;
        this.TargetAnim.SetBool("Play", boolVal);
        if (this.TargetInstAnim != null)
        {
            this.TargetInstAnim.SetBool("Play", boolVal);
        }
    }

    internal void SetTargetObj(GameObject charaObj, GameObject instrumentObj, Animator instAnimator, int instType)
    {
        this.TargetObj = charaObj;
        this.TargetAnim = this.TargetObj.GetComponent<Animator>();
        this.TargetInstObj  = instrumentObj;
        this.TargetInstAnim = instAnimator;

        this.TargetAnim.Rebind();
        if (this.TargetInstAnim != null)
        {
            this.TargetInstAnim.Rebind();
        }
        // AlwaysAnimate keeps the animators updating even when their renderers are off screen.
        this.TargetAnim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        if (this.TargetInstAnim != null)
        {
            this.TargetInstAnim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }

        this.ArtistClipNameLead = this.ArtistClipNamesLead[instType];

        // Starts again from the idle clip and needs a new threshold pass before the first tap can
        // change it.
        this.PlayAnimIndex = 0;
        this.IsEnableChangeAnim = false;
    }


    //--------------------------------------
    // がポインターがUIにあるかどうか
    //--------------------------------------
    private bool IsPointerOverGameObject()
    {
        EventSystem eventSystem = EventSystem.current;
        if (eventSystem != null)
        {
            //mouse/touchのfinger idが-1～-11になる
            if (eventSystem.IsPointerOverGameObject()) { return true; }
            // The check with no argument covers the mouse pointer; each touch is then checked by
            // its fingerId.
            for (int ii = 0; ii < Input.touches.Length; ii++)
            {
                if (eventSystem.IsPointerOverGameObject(Input.touches[ii].fingerId)) { return true; }
            }
        }
        return false;
    }
}
