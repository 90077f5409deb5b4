/*
 * Controls the music collection dialog. StartDialog starts the dialog's open coroutine and fills
 * the view with title, difficulty, score and click callback, and CloseWindow runs the close
 * coroutine before an optional callback. Update turns the device back key into a tap on
 * BackButton, but only while the dialog blocks raycasts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// MusicCollectionDialogWindowController
/// </summary>
public class MusicCollectionDialogWindowController : MonoBehaviour
{
    #region Inspector
    [SerializeField]
    private MusicCollectionDialogWindowView View = null;
    [SerializeField]
    private DialogBase CurrentDialogBase = null;
    [SerializeField]
    private Button BackButton = null;
    #endregion

    #region 汎用ダイアログ
    internal void StartDialog(string titleName, int difficulty, int score, System.Action callbackClick, bool isMission = false)
    {
        StartCoroutine(CurrentDialogBase.Open());
        View.gameObject.SetActive(true);
        View.Init(titleName, difficulty, score, callbackClick, isMission);
    }

    internal void SetActiveSystemWindow(bool isActive)
    {
        CurrentDialogBase.gameObject.SetActive(isActive);
    }
    internal void CloseWindow(System.Action callbackOnFinished)
    {
        // The wrapping lambda checks for null, so callers may pass no callback.
        StartCoroutine(CurrentDialogBase.Close(() => { if (callbackOnFinished != null) { callbackOnFinished(); } }));
    }
    #endregion

    void Update()
    {
        // IsBlocksRaycasts is checked so the back key acts only while this dialog is the one
        // taking input.
        if(cTouchUtil.IsBackKeyDown() && CurrentDialogBase.IsBlocksRaycasts())
        {
            cTouchUtil.EmulateTapButton(BackButton);
        }
    }

}
