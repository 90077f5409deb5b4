/*
 * Binds the tutorial mask's button-hook components to scene buttons, which are given as hierarchy
 * path strings. Init gives one path and a click callback to the single hook component.
 * TakeButtonInMask gives a path with no callback to one slot of the hook array, and
 * TakeStageInfoClassButton does this for three fixed stage-select detail-panel paths in order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMask : ControllerBase
{
    [SerializeField]
    private ButtonEventHookAndNotify EventHookComponent;
    [SerializeField]
    private ButtonEventHookAndNotify[] EventHookComponentList;

    /// <summary>
    /// TakeStageInfoClassButton pairs entry i with EventHookComponentList[i], so the serialized
    /// array is read at indexes 0 to 2.
    /// </summary>
    private readonly string[] StageInfoClassButtonPathList = {
        "Root/StageSelectSakuraNewTown(Clone)/DetailPanel(Clone)/Canvas12/DetailPanelFront/PanelFront/Center/Character_01/Button_YoukaiInformation",
        "Root/StageSelectSakuraNewTown(Clone)/DetailPanel(Clone)/Canvas12/DetailPanelFront/PanelFront/Left/Character_02/Button_YoukaiInformation",
        "Root/StageSelectSakuraNewTown(Clone)/DetailPanel(Clone)/Canvas12/DetailPanelFront/PanelFront/Right/Character_03/Button_YoukaiInformation"
    };

    public void Init(string buttonObjectNameFullPath, Action clickCallback)
    {
        if (EventHookComponent != null)
        {
            EventHookComponent.Initialize(buttonObjectNameFullPath, clickCallback);
        }
    }

    public void TakeButtonInMask(int index, string buttonObjectNameFullPath)
    {
        if (EventHookComponentList[index] != null)
        {
            // A null callback is passed here, unlike Init, so these hooks get no click action from
            // this class.
            EventHookComponentList[index].Initialize(buttonObjectNameFullPath, null);
        }
    }

    public void TakeStageInfoClassButton()
    {
        for (int i = 0; i < StageInfoClassButtonPathList.Length; i++)
        {
            TakeButtonInMask(i, StageInfoClassButtonPathList[i]);
        }
    }
}
