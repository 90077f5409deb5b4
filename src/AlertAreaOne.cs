/*
 * Represents a single grid cell. It holds an alert status, an optional deployed BossObjectBase
 * with a dont-move flag and flick direction, and a panel object that shows only for Red cells.
 * ChangeDeployObj resolves the deployed object as success, failure or end, and clears the cell
 * unless a failure reports that the object continues.
 */
using UnityEngine;

public class AlertAreaOne : MonoBehaviour
{
    [SerializeField]
    private GameObject AlertPanelObject;
    
	public AttackModeDefine.PanelStatus Status;
    private BossObjectBase ObjBase;

    private bool IsDontMove;
    private BossObjectBase.FlickDirection Direction = BossObjectBase.FlickDirection.None;
    
	public enum BossObjEndType
    {
        Success = 0,
        Failed,
        End,
        Max
    }

    private void Start()
    {
        this.AlertPanelObject.SetActive(false);
    }
    
	internal void SetActiveCheckStatus(bool isActive)
    {
        // Only Red cells can be shown. Any other status forces a hide, and a hide also resets the
        // status to Safe.
        if (this.Status != AttackModeDefine.PanelStatus.Red)
        {
            isActive = false;
        }

        if (!isActive)
        {
            this.SetPanelStatuse(AttackModeDefine.PanelStatus.Safe);
        }

        this.AlertPanelObject.SetActive(isActive);
    }

    internal void SetPanelStatuse(AttackModeDefine.PanelStatus panelStatuse)
    {
        this.Status = panelStatuse;
    }
    
	internal bool IsGetAreaEmpty()
    {
        return (this.ObjBase == null);
    }

    internal void SetDeployObj(BossObjectBase objBase, bool isDontMove, BossObjectBase.FlickDirection direction)
    {
        // Passing null ends the current object before the cell is emptied. Passing a new object
        // simply overwrites the reference.
        if (objBase == null && this.ObjBase != null)
        {
            this.ObjBase.End();
        }
        this.ObjBase = objBase;
        this.IsDontMove = isDontMove;
        this.Direction = direction;
    }

    internal void ChangeDeployObj(BossObjEndType endType)
    {
        if (this.ObjBase != null)
        {
            bool isEnd = true;

            switch (endType)
            {
                case BossObjEndType.Success:
                    // The stored flick direction is passed to Success as an integer.
                    this.ObjBase.Success((int)this.Direction);
                    break;
                case BossObjEndType.Failed:
                    // The return value of Failed decides whether the cell is cleared. False keeps
                    // the object deployed along with its flags.
                    isEnd = this.ObjBase.Failed();
                    break;
                default:
                    this.ObjBase.End();
                    break;
            }

            if (isEnd)
            {
                this.ObjBase = null;
                this.IsDontMove = false;
            }
        }
    }
    
	internal bool GetIsDontMove()
    {
        // An empty cell is never dont-move. An occupied cell is either dont-move or an item, never
        // both.
        return (this.ObjBase != null && this.IsDontMove);
    }

    internal bool GetIsItemObj()
    {
        return (this.ObjBase != null && !this.IsDontMove);
    }
}
