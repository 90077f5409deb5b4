/*
 * Drag source for a unit formation slot. It extends the base drag behavior with a slot id and the
 * youkai data it carries. Each of the three drag events runs the base handler first and then
 * reports the id, the youkai and, on begin, the drag visual to the callbacks passed to Init. The
 * id and youkai can be replaced later through the setters.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class YapUnitFormationDragObject : YapDragObject
{
    int Id;
    UserYoukai YoukaiData;
    protected System.Action<int, UserYoukai, GameObject> OnBeginDragCallback;
    protected System.Action<int, UserYoukai> OnDragCallback;
    protected System.Action<int, UserYoukai> OnEndDragCallback;

    public void Init(
        GameObject dragObject,
        GameObject rootCanvas,
        UnityEngine.UI.CanvasScaler canvasScaler,
        Vector3 scale,
        int id,
        System.Action<int, UserYoukai, GameObject> beginDragCallback,
        System.Action<int, UserYoukai> dragCallback,
        System.Action<int, UserYoukai> endDragCallback,
        UserYoukai youkaiData
    )
    {
        Id = id;
        YoukaiData = youkaiData;
        // The base Init receives the drag visual and canvas first, then the visual's scale is set
        // on DragObject.
        Init(dragObject, rootCanvas, canvasScaler);
        DragObject.transform.localScale = scale;
        OnBeginDragCallback = beginDragCallback;
        OnDragCallback = dragCallback;
        OnEndDragCallback = endDragCallback;
    }

    public override void OnBeginDrag(PointerEventData pointerEventData)
    {
        // Base drag handling runs before the callback, so the callback sees the drag already
        // started. A null callback is skipped.
        base.OnBeginDrag(pointerEventData);
        if (OnBeginDragCallback != null)
        {
            OnBeginDragCallback(Id, YoukaiData, DragObject);
        }
    }

    public override void OnDrag(PointerEventData pointerEventData)
    {
        base.OnDrag(pointerEventData);
        if (OnDragCallback != null)
        {
            OnDragCallback(Id, YoukaiData);
        }
    }

    public override void OnEndDrag(PointerEventData pointerEventData)
    {
        base.OnEndDrag(pointerEventData);
        if (OnEndDragCallback != null)
        {
            OnEndDragCallback(Id, YoukaiData);
        }
    }

    /// <summary>
    /// Drop targets read these getters from the dragged object to report which slot and youkai are
    /// being dragged.
    /// </summary>
    public int GetId()
    {
        return Id;
    }

    public void SetId(int id)
    {
        Id = id;
    }

    public UserYoukai GetYoukaiData()
    {
        return YoukaiData;
    }

    /// <summary>
    /// Lets the owner change the carried youkai without calling Init again.
    /// </summary>
    public void SetYoukaiData(UserYoukai youkaiData)
    {
        YoukaiData = youkaiData;
    }
}
