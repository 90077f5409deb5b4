/*
 * Runs a dialog's open and close animations as coroutines that the caller must run, for example
 * with StartCoroutine. Open shows Root, sets the window to 0.75 scale, fades the mask and panel in
 * through OnAnimationOpen and chains three scale tweens into a small bounce. Close fades and
 * shrinks the window through OnAnimationClose, then hides Root. Each waits AnimTime before running
 * its virtual post-process hook and callback. IsSizeM, set by Open, makes GetWindow pick the same
 * window for both paths.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DialogBase : MonoBehaviour {
    [SerializeField]
    protected CanvasGroup CanvasGroupPanel;
    [SerializeField]
    protected GameObject Root;
    [SerializeField]
    protected Image Mask;
    [SerializeField]
    protected GameObject Window;
    [SerializeField]
    protected GameObject WindowSizeM;
    [SerializeField]
    private UiOutline2D Outline;

    private static readonly float AnimTime      = 0.4f;
    private static readonly float AnimTimeMin   = 0.1f;
    private static readonly float AnimTimeStart = 0.2f;

    private static readonly float MaskAlphaMax = 0.75f;
    private static readonly float ViewAlphaMin = 0.25f;
    private static readonly float ViewScaleMin = 0.75f;
    private static readonly float ViewScaleMax = 1.0f;
    private static readonly float ViewScaleFun = 0.98f;

    private bool IsSizeM;

    public bool IsClosed { get; private set; }

    /// <summary>
    /// A dialog counts as closed until Open runs.
    /// </summary>
    public DialogBase() {
        IsClosed = true;
    }

    public IEnumerator Open(bool isSizeM=false, Action openDialogEndCallback=null) {
        IsSizeM = isSizeM;

        // Runs before Root is shown so the mask starts fully transparent; the panel alpha this
        // sets is overwritten with 0 just below.
        OnAnimationOpen(0F);
        if (CanvasGroupPanel != null) {
            CanvasGroupPanel.alpha = 0F;
        }
        Root.SetActive(true);

        IsClosed = false;

        Vector3 scale = GetWindow().transform.localScale;
        scale.x             = ViewScaleMin;
        scale.y             = scale.x;
        GetWindow().transform.localScale = scale;

        OnPreprocessOpen();
        // iTween calls OnAnimationOpen by its string name on each update, so renaming that method
        // silently stops the fade.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", AnimTime, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "OnAnimationOpen"));
        float time = AnimTimeStart;
        // The scale steps run over 0–0.2 s to 1.0, 0.2–0.3 s to 0.98 and 0.3–0.4 s back to 1.0, so
        // the bounce ends at AnimTime when the coroutine resumes.
        iTween.ScaleTo(GetWindow(), iTween.Hash("x", ViewScaleMax, "y", ViewScaleMax,   "time", time, "easetype", iTween.EaseType.easeOutCubic));
        float delay = time;
        time = AnimTimeMin;
        iTween.ScaleTo(GetWindow(), iTween.Hash("x", ViewScaleFun, "y", ViewScaleFun, "delay", delay,   "time", time, "easetype", iTween.EaseType.easeOutCubic));
        delay += time;
        iTween.ScaleTo(GetWindow(), iTween.Hash("x", ViewScaleMax, "y", ViewScaleMax, "delay", delay,   "time", time, "easetype", iTween.EaseType.easeOutCubic));

        yield return new WaitForSeconds(AnimTime);

        OnPostprocessOpen();

        if (openDialogEndCallback != null) {
            openDialogEndCallback();
        }
    }

    private void OnAnimationOpen(float animValue) {
        if (Mask != null) {
            float maskAlpha = MaskAlphaMax * animValue;
            Mask.color = new Color(0, 0, 0, maskAlpha);

            // At animValue 0 the panel alpha is 0.25, and at 1 it is 0.25 + 0.75 = 1.0; the panel
            // is updated only when Mask is assigned.
            float viewAlpha = ViewAlphaMin + maskAlpha;
            if (CanvasGroupPanel != null) {
                CanvasGroupPanel.alpha = viewAlpha;
            }
        }
    }

    public virtual void OnPreprocessOpen() {
    }

    public virtual void OnPostprocessOpen() {
    }

    public IEnumerator Close(Action callbackOnFinished=null) {
        OnPreprocessClose();

        if (Outline != null) {
            Outline.enabled      = false;
        }

        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", AnimTime, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "OnAnimationClose"));

        yield return new WaitForSeconds(AnimTime);

        Root.SetActive(false);

        OnPostprocessClose();

        if (callbackOnFinished != null) {
            callbackOnFinished();
        }

        // Set after the callback, so the callback still sees IsClosed as false.
        IsClosed = true;
    }

    private void OnAnimationClose(float animValue) {
        if (Mask != null) {
            // At animValue 0.5 the mask alpha is 0.375 and the window scale is 1.0 − 0.25 × 0.5 =
            // 0.875.
            float maskAlpha = MaskAlphaMax - MaskAlphaMax * animValue;
            Mask.color = new Color(0, 0, 0, maskAlpha);

            if (CanvasGroupPanel != null) {
                CanvasGroupPanel.alpha = maskAlpha;
            }
        }

        if (GetWindow() != null) {
            RectTransform window = GetWindow().GetComponent<RectTransform>();
            Vector3 scale = window.localScale;
            scale.x             = ViewScaleMax - ((ViewScaleMax - ViewScaleMin) * animValue);
            scale.y             = scale.x;
            window.localScale   = scale;
        }
    }

    /// <summary>
    /// Blocks input while the dialog closes; overrides should call base so that the next hook
    /// restores it.
    /// </summary>
    public virtual void OnPreprocessClose() {
        CanvasGroupPanel.blocksRaycasts = false;
    }

    public virtual void OnPostprocessClose() {
        CanvasGroupPanel.blocksRaycasts = true;
    }

    public bool IsBlocksRaycasts() {
        return CanvasGroupPanel.blocksRaycasts;
    }

    private GameObject GetWindow() {
        // WindowSizeM is used only when Open asked for it and the field is assigned; otherwise
        // Window is used.
        if (IsSizeM && WindowSizeM != null) {
            return WindowSizeM;
        }
        return Window;
    }
}
