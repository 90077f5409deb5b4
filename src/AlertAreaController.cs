/*
 * Keeps five alert areas and remembers the last status array given to each. Start hides every area
 * and fills the record with a default array per area. IsActiveAlertPanel and SetAlertArea send a
 * new array to the matching AlertArea and record it. The getters read back the recorded arrays by
 * the same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlertAreaController : MonoBehaviour
{
    [SerializeField]
    // red, pinkを左むきの配列リスト(Size = 2)、右向きの配列リスト(Size = 2)、正面むきの配列リストSize = 1)の行ごとに下記の配列順に並ぶ
    private AlertArea[] AlertAreaList = new AlertArea[5];
    
    private List<AttackModeDefine.PanelStatus[]> PanelStatusesList = new List<AttackModeDefine.PanelStatus[]>(); 
    
    private void Start()
    {
        for (int index = 0; index < this.AlertAreaList.Length; ++index)
        {
            this.AlertAreaList[index].gameObject.SetActive(false);
        }

        // Five entries line up with the five AlertAreaList slots. Each one is a separate array, so
        // replacing one area's record leaves the others alone.
        for (int i = 0; i < 5; ++i)
        {
            var statuses = new AttackModeDefine.PanelStatus[] { AttackModeDefine.PanelStatus.Safe, AttackModeDefine.PanelStatus.Pink, AttackModeDefine.PanelStatus.Red };
            this.PanelStatusesList.Add(statuses);
        }
    }
    
    internal void IsActiveAlertPanel(int panelIndex, bool isActive, AttackModeDefine.PanelStatus[] panelStatuses = null)
    {
        // When panelStatuses is null, the layout and the stored record stay as they were, and only
        // the visibility changes.
        this.SetAlertArea(panelIndex, panelStatuses);
        this.AlertAreaList[panelIndex].gameObject.SetActive(isActive);
    }

    internal void SetAlertArea(int panelIndex, AttackModeDefine.PanelStatus[] panelStatuses)
    {
        if (panelStatuses != null)
        {
            this.AlertAreaList[panelIndex].SetAlertPanel(panelStatuses);
            // This stores the caller's array reference, so later changes the caller makes to that
            // array show up through GetAlertArea.
            this.PanelStatusesList[panelIndex] = panelStatuses;
        }
    }
    
	internal AttackModeDefine.PanelStatus[] GetAlertArea(int panelIndex)
    {
        if (this.PanelStatusesList.Count <= panelIndex)
        {
            Debug.LogWarning("Invalid panelIndex = " + panelIndex);
            return null;
        }

        return this.PanelStatusesList[panelIndex];
    }

    internal AttackModeDefine.PanelStatus GetPanelStatuses(int panelIndex, int arrayIndex)
    {
        // panelIndex is shifted by two before lookup, so panelIndex 0 reads the record at index 2
        // and panelIndex -2 reads index 0.
        return this.PanelStatusesList[panelIndex + 2][arrayIndex];
    }
}
