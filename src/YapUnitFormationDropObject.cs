/*
 * Drop target for a unit formation slot. It reports pointer enter, exit and drop events to
 * callbacks, but only when a YapUnitFormationDragObject is being dragged. Each callback gets the
 * target's own id, the drag source's id and its youkai data. Until Init assigns an id, every event
 * is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class YapUnitFormationDropObject : YapDropObject
{
    System.Action<int, int, UserYoukai> OnEnterCallback;
    System.Action<int, int, UserYoukai> OnExitCallback;
    System.Action<int, int, UserYoukai> OnDropCallback;

    /// <summary>
    /// -1 means not yet initialized. All three handlers return early while it is still -1.
    /// </summary>
    int Id = -1;

    public void Init(int id, System.Action<int, int, UserYoukai> enterCallback, System.Action<int, int, UserYoukai> exitCallback, System.Action<int, int, UserYoukai> dropCallback)
    {
        Id = id;
        OnEnterCallback = enterCallback;
        OnExitCallback = exitCallback;
        OnDropCallback = dropCallback;
    }

    public override void OnPointerEnter(PointerEventData pointerEventData)
    {
        if (Id == -1) return;
        // A null pointerDrag means the pointer is just hovering with no drag in progress, so
        // nothing is reported.
        if (pointerEventData.pointerDrag == null) return;
        if (OnEnterCallback != null)
        {
            // Only formation cards count as a drop. A drag from any other kind of object has no
            // such component and is ignored.
            YapUnitFormationDragObject youkaiCard = pointerEventData.pointerDrag.GetComponent<YapUnitFormationDragObject>();
            if (youkaiCard != null)
            {
                OnEnterCallback(Id, youkaiCard.GetId(), youkaiCard.GetYoukaiData());
            }
        }
    }

    public override void OnPointerExit(PointerEventData pointerEventData)
    {
        if (Id == -1) return;
        if (pointerEventData.pointerDrag == null) return;
        if (OnExitCallback != null)
        {
            YapUnitFormationDragObject youkaiCard = pointerEventData.pointerDrag.GetComponent<YapUnitFormationDragObject>();
            if (youkaiCard != null)
            {
                OnExitCallback(Id, youkaiCard.GetId(), youkaiCard.GetYoukaiData());
            }
        }
    }

    public override void OnDrop(PointerEventData pointerEventData)
    {
        if (Id == -1) return;
        if (pointerEventData.pointerDrag == null) return;
        if (OnDropCallback != null)
        {
            YapUnitFormationDragObject youkaiCard = pointerEventData.pointerDrag.GetComponent<YapUnitFormationDragObject>();
            if (youkaiCard != null)
            {
                OnDropCallback(Id, youkaiCard.GetId(), youkaiCard.GetYoukaiData());
            }
        }
    }
}
