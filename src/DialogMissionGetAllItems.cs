/*
 * Lists a mission's rewards in a scrollable dialog. Init creates one prefab row per id and count
 * pair, then sizes the scrollbar handle. OnScrollBar moves the content when the bar moves, and
 * SetScrollBar moves the bar when the content moves. Each one sets its own flag while it runs and
 * returns early if the other's flag is set, so the two cannot drive each other in a loop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using MasterData;

public class DialogMissionGetAllItems : DialogViewBase
{
    [SerializeField]
    private DialogBase Dialog;

    [SerializeField]
    private Button YesButton;

    [SerializeField]
    private RectTransform ScrollContentTransform;
    [SerializeField]
    private Scrollbar ListScrollBar;

    private bool IsTapScorllBar;
    private bool IsTapScorllContent;

    private readonly string PrefabPath = "Prefabs/Mission/MissionDialogItemList";

    private float ScorllBarPreValue = 1.0f;
    private Vector3 ScrollContentPrePos = Vector3.zero;
    private readonly float ScrollContentTopPosY = 150.0f;
    private readonly float ScrollContentButtomPosY = 300.0f;

    private readonly int ListNumForOnePage = 4;
    private readonly float ScorllBarMinSize = 0.33f;

    #region Public

    /// <summary>
    /// itemNums needs at least as many entries as itemIds. The handle size is four rows over the
    /// row count, with a floor of 0.33: 8 items give 0.5, and 20 items give 0.2, which is raised to
    /// 0.33.
    /// </summary>
    public void Init(List<int> itemIds, List<int> itemNums, System.Action callbackOnClickNo)
    {
        PressNoCallback = callbackOnClickNo;

        for (int i = 0; i < itemIds.Count; ++i)
        {
            CreateItemList(itemIds[i], itemNums[i]);
        }

        ListScrollBar.size = (float)ListNumForOnePage / itemIds.Count;

        if (ListScrollBar.size < ScorllBarMinSize)
        {
            ListScrollBar.size = ScorllBarMinSize;
        }
    }

    //リストの作成
    private GameObject CreateItemList(int itemId, int itemNum)
    {
        // SetParent keeps the world transform, so the row's scale is reset to one and its z to
        // zero to lay it flat in the list.
        GameObject ItemListObj = Instantiate(Resources.Load(PrefabPath)) as GameObject;
        ItemListObj.transform.SetParent(ScrollContentTransform);
        ItemListObj.transform.localScale = Vector3.one;
        Vector3 listObjPos = ItemListObj.transform.localPosition;
        listObjPos.z = 0;

        ItemListObj.transform.localPosition = listObjPos;

        ItemListObj.GetComponent<MissionDialogItemListUIView>().Init(itemId, itemNum);

        return ItemListObj;
    }

    //スクロールバーの操作
    public void OnScrollBar()
    {
        if (IsTapScorllContent)
        {
            return;
        }

        IsTapScorllBar = true;

        if (ListScrollBar.value != ScorllBarPreValue)
        {
            // The content moves against the bar by its height times the change; with height 800, a
            // drop from 1.0 to 0.75 raises y by 200.
            float changeValue = ListScrollBar.value - ScorllBarPreValue;
            ScrollContentTransform.localPosition = ScrollContentTransform.localPosition - new Vector3(0f, ScrollContentTransform.sizeDelta.y * changeValue, 0f);
        }

        ScorllBarPreValue = ListScrollBar.value;

        IsTapScorllBar = false;
    }

    //スクロールバーのステータとス設定
    public void SetScrollBar()
    {
        if (IsTapScorllBar)
        {
            return;
        }

        IsTapScorllContent = true;

        if (ScrollContentPrePos.y != ScrollContentTransform.localPosition.y - ScrollContentTopPosY)
        {
            // Maps the content's offset below the top to a bar value counting down from 1: y 400
            // with height 800 gives 1 − (400 − 150) / (800 − 300) = 0.5.
            ListScrollBar.value = 1.0f - (ScrollContentTransform.localPosition.y - ScrollContentTopPosY) / (ScrollContentTransform.sizeDelta.y - ScrollContentButtomPosY);
            ScrollContentPrePos.y = ScrollContentTransform.localPosition.y - ScrollContentTopPosY;
        }

        IsTapScorllContent = false;
    }

    private void Update()
    {
        if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
        {
            // Here the back key taps YesButton, while Dialog blocks raycasts.
            cTouchUtil.EmulateTapButton(YesButton);
        }
    }
#endregion
}
