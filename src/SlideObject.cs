/*
 * Slides a UI element along one axis between two end points that are MoveAmount apart. The first
 * call to SetOut or SetIn records the current local position as the start point and places the end
 * point MoveAmount away from it: positive for SetOut, negative for SetIn. That first call also
 * decides which point each later call starts from. Update then steps toward TargetPosition every
 * frame and snaps onto it, and further SetOut or SetIn calls are ignored until that slide ends.
 */
using UnityEngine;

public class SlideObject : MonoBehaviour
{
    //スライドタイプ
    public enum SlideType
    {
        Horizontal, //横
        Vertical,   //縦
    }

    //スライド状態
    private enum State
    {
        None,   //無し
        Out,    //退出スライド
        In,     //進入スライド
    }

    [SerializeField]
    private SlideType Type;
    [SerializeField]
    private float MoveAmount = 160f;
    [SerializeField]
    private float MoveSpeed = 100f;

    private RectTransform RectTransform;
    private Vector3 DefaultStartPosition;
    private Vector3 DefaultEndPosition;
    private Vector3 TargetPosition;
    /// <summary>
    /// MoveState is the slide running now and drives Update. CurrentState is a separate marker that
    /// SetOut and SetIn step between None, Out and In, and each of them returns early when it
    /// already holds its own direction.
    /// </summary>
    private State MoveState;
    private State CurrentState;
    private bool IsFirst;
    private bool IsFirstIn;

    void Awake()
    {
        RectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (MoveState != State.None)
        {
            float addPosX = 0f;
            float addPosY = 0f;

            if (Type == SlideType.Horizontal)
            {
                // Step size is MoveSpeed plus MoveSpeed × deltaTime, e.g. 100 + 100 × 0.016 =
                // 101.6 units per frame. It is added for Out and subtracted for In.
                addPosX = MoveSpeed + (MoveSpeed * Time.deltaTime);
            }
            else
            {
                addPosY = MoveSpeed + (MoveSpeed * Time.deltaTime);
            }

            if (MoveState == State.In)
            {
                addPosX = -addPosX;
                addPosY = -addPosY;
            }

            Vector3 position = new Vector3(RectTransform.localPosition.x + addPosX, RectTransform.localPosition.y + addPosY, RectTransform.localPosition.z);
            RectTransform.localPosition = position;

            // The arrival test looks at the side the object is moving toward. With MoveSpeed 0 or
            // more, In heads down the axis and stops at or below the target, while Out stops at or
            // above it; a negative speed swaps these.
            if ((MoveSpeed >= 0f && MoveState == State.In) || (MoveSpeed < 0f && MoveState == State.Out))
            {
                if ((Type == SlideType.Horizontal && RectTransform.localPosition.x <= TargetPosition.x) || 
                    (Type == SlideType.Vertical && RectTransform.localPosition.y <= TargetPosition.y))
                {
                    // Snapping removes any overshoot left by the last step.
                    RectTransform.localPosition = TargetPosition;
                    MoveState = State.None;
                }
            }
            else if ((MoveSpeed < 0f && MoveState == State.In) || (MoveSpeed >= 0f && MoveState == State.Out))
            {
                if ((Type == SlideType.Horizontal && RectTransform.localPosition.x >= TargetPosition.x) ||
                    (Type == SlideType.Vertical && RectTransform.localPosition.y >= TargetPosition.y))
                {
                    RectTransform.localPosition = TargetPosition;
                    MoveState = State.None;
                }
            }
        }
    }

    public void SetOut()
    {
        if (MoveState != State.None)
            return;
        
        if (CurrentState == State.Out)
            return;
        
        if (CurrentState == State.In)
        {
            CurrentState = State.None;
        }
        else if (CurrentState == State.None)
        {
            CurrentState = State.Out;
        }

        // Only the first SetOut or SetIn fixes the end points; later calls reuse them even if the
        // object has been moved in between.
        if (IsFirst == false)
        {
            DefaultStartPosition = new Vector3(RectTransform.localPosition.x, RectTransform.localPosition.y, RectTransform.localPosition.z);
            
            DefaultEndPosition = DefaultStartPosition;
            if (Type == SlideType.Horizontal)
            {
                DefaultEndPosition.x += MoveAmount;
            }
            else
            {
                DefaultEndPosition.y += MoveAmount;
            }

            IsFirst = true;
            IsFirstIn = false;
        }
        
        // Example, MoveAmount 160 and first call SetOut at x 0: start is 0 and end is 160, so
        // SetOut jumps to 0 and slides to 160. A later SetIn jumps to 160 and slides back to 0.
        if (IsFirstIn)
        {
            RectTransform.localPosition = DefaultEndPosition;
            TargetPosition = DefaultStartPosition;
        }
        else
        {
            RectTransform.localPosition = DefaultStartPosition;
            TargetPosition = DefaultEndPosition;
        }

        MoveState = State.Out;
    }

    public void SetIn()
    {
        if (MoveState != State.None)
            return;

        if (CurrentState == State.In)
            return;

        if (CurrentState == State.Out)
        {
            CurrentState = State.None;
        }
        else if (CurrentState == State.None)
        {
            CurrentState = State.In;
        }
        
        if (IsFirst == false)
        {
            DefaultStartPosition = new Vector3(RectTransform.localPosition.x, RectTransform.localPosition.y, RectTransform.localPosition.z);

            DefaultEndPosition = DefaultStartPosition;
            if (Type == SlideType.Horizontal)
            {
                DefaultEndPosition.x -= MoveAmount;
            }
            else
            {
                DefaultEndPosition.y -= MoveAmount;
            }

            IsFirst = true;
            IsFirstIn = true;
        }

        if (IsFirstIn)
        {
            RectTransform.localPosition = DefaultStartPosition;
            TargetPosition = DefaultEndPosition;
        }
        else
        {
            RectTransform.localPosition = DefaultEndPosition;
            TargetPosition = DefaultStartPosition;
        }

        MoveState = State.In;
    }
    
    public bool IsSlide()
    {
        return !(MoveState == State.None);
    }
}
