/*
 * Modal dialog that shows a medal's description text. StartDialog instantiates the prefab from
 * Resources, binds its canvas to the main camera, starts the opening animation and stores the
 * close callback. Closing runs the close animation, then invokes the callback and destroys the
 * dialog object. The back key acts as a close-button tap while the dialog accepts raycasts.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System;
using UnityEngine.UI;

public class MedalYoukaiCatalogYoukaiInfoController : MonoBehaviour 
{
    private static readonly string PrefabResourcesName = "Prefabs/MedalYoukaiCatalog/Canvas_YoukaiInfo";

    [SerializeField]
    private DialogBase Dialog;
    [SerializeField]
    private Text MedalInfoText;
    [SerializeField]
    private Button CloseButton;

    /// <summary>
    /// Static, so it is shared by all instances: each StartDialog replaces it, and closing any
    /// instance invokes the most recently stored callback.
    /// </summary>
    private static Action CallBackOnClose;

    #region Public Function.

    // Public Function
    //============================================================

    /// <summary>
    /// ダイアログの開始.
    /// </summary>
    public static MedalYoukaiCatalogYoukaiInfoController StartDialog(Action callbackOnClose)
    {
        GameObject baseObj = (GameObject)Instantiate(Resources.Load(PrefabResourcesName));
        baseObj.GetComponent<Canvas>().worldCamera = Camera.main;
        MedalYoukaiCatalogYoukaiInfoController dialog = baseObj.GetComponent<MedalYoukaiCatalogYoukaiInfoController>();
        // The open animation runs as a coroutine on the new instance, so it continues
        // independently of the caller.
        dialog.StartCoroutine(dialog.Dialog.Open(false));

        CallBackOnClose = callbackOnClose;

        return dialog;
    }

    internal void Init(string medalInfo)
    {
        this.MedalInfoText.text = medalInfo;
    }

    /// <summary>
    /// ダイアログを閉じる.
    /// </summary>
    public void OnCloseDialog()
    {
        // The callback and the destroy run only after the close animation completes; the callback
        // comes first, so the caller's state is restored before the object disappears.
        this.StartCoroutine(this.Dialog.Close(() =>
        {
            CallBackOnClose();
            Destroy(this.gameObject);
        }));
    }

    /// <summary>
    /// OKボタンを押した時の処理.
    /// </summary>
    public void OnDecision()
    {
        this.OnCloseDialog();
    }

    #endregion Public Function

    #region Private Function

    private void Update()
    {
        // Back key is honoured only while the dialog blocks raycasts, and it is routed through the
        // close button so that it behaves like a real tap.
        if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
        {
            cTouchUtil.EmulateTapButton(CloseButton);
        }
    }

    #endregion Private Function
}
