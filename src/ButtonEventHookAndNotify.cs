/*
 * Makes another UI object react as if it were touched, by passing pointer events received here to
 * that object's Button, UIButtonClickMotion and UIButtonClickSound components. A click also
 * invokes the stored callback. Initialize must run first: until it does, every reference is null
 * and each handler does nothing. Only the click reaches the sound component, press, release, enter
 * and exit reach the Button and the motion component, and select reaches the Button alone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEventHookAndNotify : MonoBehaviour
    , IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler
{
    /// <summary>通知を出すボタン</summary>
    private Button NotifyButton = null;
    /// <summary>通知を出すボタンのサポート</summary>
    private UIButtonClickMotion NotifyButtonMotion = null;
    /// <summary>通知を出すボタンのサポート</summary>
    private UIButtonClickSound NotifyButtonSound = null;
    /// <summary>タップされた時に通知を受け取る処理</summary>
    private System.Action ClickCallback = null;

    /// <summary>
    /// 指定したパスのGameObjectをフックして動作を通知するようにします
    /// </summary>
    /// <param name="clickCallback"></param>
    public void Initialize(string buttonObjectNameFullPath, System.Action clickCallback)
    {
        // フック先のコンポーネントを引っ張る
        GameObject ntfButton = GameObject.Find(buttonObjectNameFullPath);
        // The path must resolve to an object that GameObject.Find can see at this moment, which
        // means an active one. Any of the three components the object lacks stays null, and the
        // handlers then skip it.
        NotifyButton = ntfButton.GetComponent<Button>();
        NotifyButtonMotion = ntfButton.GetComponent<UIButtonClickMotion>();
        NotifyButtonSound = ntfButton.GetComponent<UIButtonClickSound>();
        // タップ通知関数を保持しておく
        ClickCallback = clickCallback;
    }

    /// <summary>
    /// ポインタがこのボタンをクリックした時のことをエミュレートするよ
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // The target's own click handling runs before the stored callback. Listeners attached to
        // its Button therefore fire first.
        if (NotifyButton != null) NotifyButton.OnPointerClick(eventData);
        if (NotifyButtonMotion != null) NotifyButtonMotion.OnPointerClick(eventData);
        if (NotifyButtonSound != null) NotifyButtonSound.OnPointerClick(eventData);
        // Notify中の関数を呼び出す
        if (ClickCallback != null) { ClickCallback(); }
    }

    /// <summary>
    /// ボタンが押された時の演出
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Forwarding the press and release keeps the target Button's pressed state and its motion
        // in step with the touch on this object.
        if (NotifyButton != null) NotifyButton.OnPointerDown(eventData);
        if (NotifyButtonMotion != null) NotifyButtonMotion.OnPointerDown(eventData);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (NotifyButton != null) NotifyButton.OnPointerEnter(eventData);
        if (NotifyButtonMotion != null) NotifyButtonMotion.OnPointerEnter(eventData);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (NotifyButton != null) NotifyButton.OnPointerExit(eventData);
        if (NotifyButtonMotion != null) NotifyButtonMotion.OnPointerExit(eventData);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (NotifyButton != null) NotifyButton.OnPointerUp(eventData);
        if (NotifyButtonMotion != null) NotifyButtonMotion.OnPointerUp(eventData);
    }
    public void OnSelect(BaseEventData eventData)
    {
        // Selection is forwarded only to the Button, since neither support component receives it
        // here.
        if (NotifyButton != null) NotifyButton.OnSelect(eventData);
    }
}
