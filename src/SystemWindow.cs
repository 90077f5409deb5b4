/*
 * Shows an error message box whose size can be adjusted and which opens and closes through
 * Animator triggers. The object is activated on open, but closing only triggers the animation and
 * does not deactivate it.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// ネット機能以外の各シーンでのエラー表示に使う画面
/// </summary>
public class SystemWindow : ControllerBase
{
    [SerializeField]
    Image Window;
    [SerializeField]
    Text TextMessage;
    [SerializeField]
    Animator Animator;

    private bool isFirstEnd = false;
    private bool isOpen = false;

    readonly float WindowLongWidth = 1500f;
    readonly float TextLongWidth = 1500f;

    internal void SetTextMessage(string message)
    {
        TextMessage.text = message;
    }

    internal void SetMultiLineWindow(int lineCount, bool isLong = false)
    {
        // Exactly two lines get a height of 210; any other line count gets 200.
        if (lineCount == 2)
        {
            SetSizeDeltaHeight(Window, 210f);
        }
        else
        {
            SetSizeDeltaHeight(Window, 200f);
        }

        // The widths are only widened here and never set back, so a later short message keeps the
        // long width.
        if (isLong)
        {
            SetSizeDeltaWidth(Window, WindowLongWidth);
            SetSizeDeltaWidth(TextMessage, TextLongWidth);
        }
    }

    void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    // ウィンドウを開くアニメーション
    internal void OpenWindow()
    {
        SetActive(true);
        // The first open only activates the object without firing Open; every later open fires the
        // trigger.
        if (isFirstEnd)
        {
            Animator.SetTrigger("Open");
        }

        isFirstEnd = true;
        isOpen = true;
    }

    // ウィンドウを閉じるアニメーション
    internal void CloseWindow()
    {
        // Close fires only if the window is open, so repeated calls send a single trigger; the
        // object stays active.
        if (isOpen)
        {
            Animator.SetTrigger("Close");
            isOpen = false;
        }
    }
}
