/*
 * Stores the skip callback and forwards single-touch taps of the skip button to it. Init also
 * binds the canvas to the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialImageDescriptionSkipButtonComponent : ControllerBase
{
    [SerializeField]
    private Canvas MainCanvas;

    [SerializeField]
    private Button SkilButton;

    private System.Action OnClickSkilCallback;

    public void Init(System.Action clickSkipCallback)
    {
        OnClickSkilCallback = clickSkipCallback;
        MainCanvas.worldCamera = Camera.main;
    }

    public void OnClickSkipButton()
    {
        if (OnClickSkilCallback != null)
        {
            // Multi-touch taps are ignored, and without a callback nothing happens.
            if (Input.touchCount > 1) { return; }
            OnClickSkilCallback();
        }
    }
}
