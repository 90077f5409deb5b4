/*
 * Base for draggable UI objects: it implements the EventSystem drag interfaces with empty virtual
 * handlers, so subclasses override only the drag phases they need.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseDragObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    #region define

    /// <summary>
    /// Protected state for subclasses; this base class never reads or sets it.
    /// </summary>
    protected GameObject DragObject;
    protected GameObject DragObjectRootCanvas;
    #endregion

    #region Interface Method
    public virtual void OnBeginDrag(PointerEventData pointerEventData)
    {

    }

    public virtual void OnDrag(PointerEventData pointerEventData)
    {

    }

    public virtual void OnEndDrag(PointerEventData pointerEventData)
    {

    }
    #endregion
}
