using System.Collections.Generic;
using UnityEngine;

public class AlertAreaManager : MonoBehaviour
{
    [SerializeField]
    private AlertAreaLine[] AlertAreaLines;
    
    public const int PanelLineMax = 5;

    internal void SetActiveAll(bool isActive)
    {
        for (int i = 0; i < this.AlertAreaLines.Length; ++i)
        {
            this.AlertAreaLines[i].SetActiveAll(isActive);
        }
    }
    
    internal void SetPanelStatuse(Vector2 panelPos, AttackModeDefine.PanelStatus status)
    {
        panelPos.x += 2;

        this.SetPanelStatuse((int)panelPos.x, (int)panelPos.y, status);
    }

    internal void SetPanelStatuse(int panelIndex, int arrayIndex, AttackModeDefine.PanelStatus status)
    {
        if (this.AlertAreaLines.Length <= panelIndex)
        {
            Debug.LogWarning("Invalid panelIndex = " + panelIndex);
            return;
        }

        if (AlertAreaLine.PanelArrayMax <= arrayIndex)
        {
            Debug.LogWarning("Invalid arrayIndex = " + arrayIndex);
            return;
        }

        this.AlertAreaLines[panelIndex].SetPanelStatuse(arrayIndex, status);
    }

    internal void SetPanelStatuseLine(int panelIndex, AttackModeDefine.PanelStatus[] panelStatuses)
    {
        // A line whose cell count differs from the array logs a warning and ignores the array.
        this.AlertAreaLines[panelIndex].SetPanelStatuseArray(panelStatuses);
    }
    
	internal AttackModeDefine.PanelStatus GetPanelStatuse(Vector2 panelPos)
    {
        // Uses the same +2 shift as the setter, so a position read back matches the position that
        // was set.
        panelPos.x += 2;

        return this.GetPanelStatuse((int)panelPos.x, (int)panelPos.y);
    }
    
	private AttackModeDefine.PanelStatus GetPanelStatuse(int panelIndex, int arrayIndex)
    {
        if (this.AlertAreaLines.Length <= panelIndex)
        {
            Debug.LogWarning("Invalid panelIndex = " + panelIndex);
            return AttackModeDefine.PanelStatus.Safe;
        }

        if (AlertAreaLine.PanelArrayMax <= arrayIndex)
        {
            Debug.LogWarning("Invalid arrayIndex = " + arrayIndex);
            return AttackModeDefine.PanelStatus.Safe;
        }

        return this.AlertAreaLines[panelIndex].GetPanelStatuse(arrayIndex);
    }

    internal int[] GetColumnAreaValues(int row)
    {
        int[] values = new int[AlertAreaLine.PanelArrayMax];

        for (int i = 0; i < AlertAreaLine.PanelArrayMax; ++i)
        {
            // Returns one line's statuses as integers in cell order, always PanelArrayMax values
            // long.
            values[i] = (int)this.AlertAreaLines[row].GetPanelStatuse(i);
        }

        return values;
    }

    internal List<int> GetEmptyAreaLine(int line)
    {
        // An out-of-range line returns an empty list, so a caller finds no free cell there rather
        // than an exception.
        if (0 <= line && line < 5)
        {
            return this.AlertAreaLines[line].GetEmptyAreaArray();
        }

        return new List<int>();
    }

    internal void SetDeployObj(BossObjectBase objBase, int panelIndex, int arrayIndex, bool isDontMove = true, BossObjectBase.FlickDirection direction = BossObjectBase.FlickDirection.None)
    {
        this.AlertAreaLines[panelIndex].SetDeployObj(objBase, arrayIndex, isDontMove, direction);
    }

    internal void ChangeDeployObj(int panelIndex, int arrayIndex, AlertAreaOne.BossObjEndType endType)
    {
        this.AlertAreaLines[panelIndex].ChangeDeployObj(arrayIndex, endType);
    }

    internal bool GetIsDontMove(int panelIndex, int arrayIndex)
    {
        // Out-of-range positions report true, which treats them like cells that are occupied and
        // fixed.
        if (0 <= panelIndex && panelIndex < AlertAreaManager.PanelLineMax &&
            0 <= arrayIndex && arrayIndex < AlertAreaLine.PanelArrayMax)
        {
            return this.AlertAreaLines[panelIndex].GetIsDontMove(arrayIndex);
        }

        return true;
    }

    internal int GetItemObjCount()
    {
        int count = 0;
        // Adds up the item objects over all PanelLineMax lines.
        for (int i = 0; i < AlertAreaManager.PanelLineMax; ++i)
        {
            count += this.AlertAreaLines[i].GetItemObjCount();
        }

        return count;
    }
 
    internal Vector3 GetPanelPos(int row, int column)
    {
        // Returns the world position of the cell's object, not its local position.
        return this.AlertAreaLines[row].GetPanelPos(column);
    }
}
