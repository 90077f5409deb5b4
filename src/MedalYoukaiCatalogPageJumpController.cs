/*
 * Runs the tribe page jump dialog. StartDialog instantiates and opens it, and Init stores the jump
 * callback and highlights the starting tribe. OnTribe moves the highlight, and OnDecision reports
 * the chosen tribe and then closes. Closing waits for the dialog's close coroutine, then calls the
 * close callback and destroys the object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MedalYoukaiCatalogPageJumpController : MonoBehaviour
{
    private static readonly string PrefabResourcesName = "Prefabs/MedalYoukaiCatalog/Canvas_PageJump";
    [SerializeField]
    private GameObject[] TapOffButtonObjects;
    [SerializeField]
    private GameObject[] TapOnButtonObjects;

    [SerializeField]
    private DialogBase Dialog;
    [SerializeField]
    private Button CloseButton;

    /// <summary>
    /// This is what OnDecision reports if neither Init nor any tribe button has set a tribe.
    /// </summary>
    private MedalYoukaiTribe CurrentSelectTribe = MedalYoukaiTribe.Isamashi;

    private OnPageJumpEvent OnPageJumpCallbackEvent;

    private System.Action OnCloseCallback;

    public static MedalYoukaiCatalogPageJumpController StartDialog(System.Action callbackOnClose)
    {
        var dialogPrefab = (GameObject)Resources.Load(PrefabResourcesName);
        var dialogObject = GameObject.Instantiate(dialogPrefab);
        var dialogController = dialogObject.GetComponent<MedalYoukaiCatalogPageJumpController>();
        dialogController.OnCloseCallback = callbackOnClose;
        // The dialog is opened on its own object, so the coroutine ends when that object is
        // destroyed. callbackOnClose is called once the dialog has closed.
        dialogController.StartCoroutine(dialogController.Dialog.Open(false));

        return dialogController;
    }

    internal void Init(OnPageJumpEvent callbackOnPageJump, MedalYoukaiTribe selectTribe)
    {
        OnPageJumpCallbackEvent = callbackOnPageJump;
        OnTribe((int)selectTribe);
    }

    public void OnCloseDialog()
    {
        StartCoroutine(Dialog.Close(() => {
            // The close callback runs before Destroy, while this object still exists.
            if (OnCloseCallback != null) OnCloseCallback();
            Destroy(gameObject);
        }));
    }

    public void OnTribe(int tribe)
    {
        for(int i = 0; i < TapOffButtonObjects.Length; i++)
        {
            // Button index i stands for tribe value i + 1. Tribe 3 turns on index 2 and turns off
            // the rest; a tribe outside 1 to the array length turns them all off.
            // TapOnButtonObjects must be at least as long as TapOffButtonObjects.
            bool isOn = tribe == i+1;
            TapOffButtonObjects[i].SetActive(!isOn);
            TapOnButtonObjects[i].SetActive(isOn);
        }

        CurrentSelectTribe = (MedalYoukaiTribe) tribe;
    }

    public void OnDecision()
    {
        // The jump callback runs before closing starts, so the catalog scrolls while the dialog
        // closes.
        OnPageJumpCallbackEvent(CurrentSelectTribe);
        OnCloseDialog();
    }

    public delegate void OnPageJumpEvent(MedalYoukaiTribe tribe);

    private void Update()
    {
        // The back key closes the dialog only while it blocks raycasts.
        if(cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
        {
            cTouchUtil.EmulateTapButton(CloseButton);
        }
    }
}
