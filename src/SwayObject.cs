/*
 * Makes a UI element bob back and forth on X and Y independently. Each axis moves a fixed step
 * every frame between its starting coordinate and that coordinate plus MoveValue. Awake records
 * the start and sets both axes to Go. Update moves each axis toward its target, snaps onto it when
 * it is reached or passed, then swaps the target to the other end and reverses direction.
 */
using UnityEngine;

public class SwayObject : MonoBehaviour
{
    //スライド状態
    private enum State
    {
        /// <summary>
        /// Only Go and Back have branches in Update; an axis left in None or Default does not move.
        /// </summary>
        None,   //無し
        Go,     //−→＋
        Back,   //＋→−
        Default,//初期位置に移動
    }

    [SerializeField]
    private float MoveValueY = 5f;
    [SerializeField]
    private float MoveValueX;
    [SerializeField]
    private float MoveSpeedY = 0.5f;
    [SerializeField]
    private float MoveSpeedX;

    private RectTransform RectTransform;
    private float DefaultPositionX;
    private float DefaultPositionY;
    private float TargetPositionX;
    private float TargetPositionY;
    private State VerticalState;
    private State HorizonState;

    void Awake()
    {
        RectTransform = GetComponent<RectTransform>();
        DefaultPositionX = RectTransform.localPosition.x;
        DefaultPositionY = RectTransform.localPosition.y;
        TargetPositionX = DefaultPositionX + MoveValueX;
        // Both targets start at the far end, so with positive MoveValue and speed the first motion
        // is toward positive coordinates.
        TargetPositionY = DefaultPositionY + MoveValueY;
        VerticalState = State.Go;
        HorizonState = State.Go;
    }

    void Update()
    {
        if(VerticalState == State.Go)
        {
            // The step is per frame, not scaled by deltaTime: with MoveValueY 5 and MoveSpeedY
            // 0.5, the Y axis takes 10 frames up and 10 frames down.
            Vector3 position = new Vector3(RectTransform.localPosition.x, RectTransform.localPosition.y + MoveSpeedY, RectTransform.localPosition.z);
            RectTransform.localPosition = position;

            if (RectTransform.localPosition.y >= TargetPositionY)
            {
                position.y = TargetPositionY;
                RectTransform.localPosition = position;
                TargetPositionY = DefaultPositionY;
                VerticalState = State.Back;
            }
        }
        else if(VerticalState == State.Back)
        {
            Vector3 position = new Vector3(RectTransform.localPosition.x, RectTransform.localPosition.y - MoveSpeedY, RectTransform.localPosition.z);
            RectTransform.localPosition = position;

            if (RectTransform.localPosition.y <= TargetPositionY)
            {
                position.y = TargetPositionY;
                RectTransform.localPosition = position;
                TargetPositionY = DefaultPositionY + MoveValueY;
                VerticalState = State.Go;
            }
        }

        if (HorizonState == State.Go)
        {
            // With the default MoveValueX and MoveSpeedX of zero, x never changes. The arrival
            // test below passes on every frame, so the X state just flips between Go and Back.
            Vector3 position = new Vector3(RectTransform.localPosition.x + MoveSpeedX, RectTransform.localPosition.y, RectTransform.localPosition.z);
            RectTransform.localPosition = position;

            if (RectTransform.localPosition.x >= TargetPositionX)
            {
                position.x = TargetPositionX;
                RectTransform.localPosition = position;
                TargetPositionX = DefaultPositionX;
                HorizonState = State.Back;
            }
        }
        else if (HorizonState == State.Back)
        {
            Vector3 position = new Vector3(RectTransform.localPosition.x - MoveSpeedX, RectTransform.localPosition.y, RectTransform.localPosition.z);
            RectTransform.localPosition = position;

            if (RectTransform.localPosition.x <= TargetPositionX)
            {
                position.x = TargetPositionX;
                RectTransform.localPosition = position;
                TargetPositionX = DefaultPositionX + MoveValueX;
                HorizonState = State.Go;
            }
        }
    }
    
}
