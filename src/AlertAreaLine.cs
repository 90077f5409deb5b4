/*
 * Represents one row of AlertAreaOne cells. Per-cell calls pass through to the cell at arrayIndex.
 * Row-wide calls set every cell's status at once, switch visibility, list the cells with no
 * deployed object, or count the cells holding an item object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlertAreaLine : MonoBehaviour
{
    [SerializeField]
    private AlertAreaOne[] AlertAreas;
    public const int PanelArrayMax = 3;
    
	internal void SetActiveAll(bool isActive)
    {
        // Each cell applies its own rule: a cell that is not Red is hidden and reset to Safe even
        // when isActive is true.
        for (int i = 0; i < this.AlertAreas.Length; ++i)
        {
            this.AlertAreas[i].SetActiveCheckStatus(isActive);
        }
    }
    
	internal void SetPanelStatuse(int arrayIndex, AttackModeDefine.PanelStatus status)
    {
        this.AlertAreas[arrayIndex].SetPanelStatuse(status);
    }

    // setterで存在する配列数の範囲内を保証してるけど参照元を特定できなかったので
    // インデックスは分かり辛いが一行まとめての設定関数にする
    internal void SetPanelStatuseArray(AttackModeDefine.PanelStatus[] panelStatuses)
    {
        // If the lengths differ, the call only logs a warning and leaves every cell's status
        // unchanged.
        if (this.AlertAreas.Length != panelStatuses.Length)
        {
            Debug.LogWarning("Invalid Length AlertAreas.Length = " + this.AlertAreas.Length + ", panelStatuses.Length = " + panelStatuses.Length);
            return;
        }

        for (int i = 0; i < this.AlertAreas.Length; ++i)
        {
            this.AlertAreas[i].SetPanelStatuse(panelStatuses[i]);
        }
    }
    
	internal AttackModeDefine.PanelStatus GetPanelStatuse(int arrayIndex)
    {
        return this.AlertAreas[arrayIndex].Status;
    }
    
	internal Vector3 GetPanelPos(int arrayIndex)
    {
        return this.AlertAreas[arrayIndex].gameObject.transform.position;
    }
    
	internal List<int> GetEmptyAreaArray()
    {
        List<int> arrayIndexes = new List<int>();

        // Only the first PanelArrayMax cells are scanned. With objects in cells 0 and 2, the
        // result is [1].
        for (int i = 0; i < AlertAreaLine.PanelArrayMax; ++i)
        {
            if (this.AlertAreas[i].IsGetAreaEmpty())
            {
                arrayIndexes.Add(i);
            }
        }

        return arrayIndexes;
    }

    internal void SetDeployObj(BossObjectBase objBase, int arrayIndex, bool isDontMove, BossObjectBase.FlickDirection direction)
    {
        this.AlertAreas[arrayIndex].SetDeployObj(objBase, isDontMove, direction);
    }

    internal void ChangeDeployObj(int arrayIndex, AlertAreaOne.BossObjEndType endType)
    {
        this.AlertAreas[arrayIndex].ChangeDeployObj(endType);
    }

    internal bool GetIsDontMove(int arrayIndex)
    {
        return this.AlertAreas[arrayIndex].GetIsDontMove();
    }

    internal int GetItemObjCount()
    {
        int count = 0;
        for (int i = 0; i < AlertAreaLine.PanelArrayMax; ++i)
        {
            // A cell counts as an item when it holds a deployed object that was not deployed as
            // dont-move.
            if (this.AlertAreas[i].GetIsItemObj())
            {
                ++count;
            }
        }

        return count;
    }
}
