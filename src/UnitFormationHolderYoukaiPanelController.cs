/*
 * Places youkai card objects into fixed slot roots and makes each slot both a drag source and a
 * drop target. For each attached object it makes a clone that serves as the visual while dragging.
 * The drag and drop components on a slot root are given the same id, so callbacks can pair the
 * slot a card came from with the slot it lands on. The clones are tracked in their own list so
 * they can be destroyed together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitFormationHolderYoukaiPanelController : MonoBehaviour
{
    /// <summary>
    /// Slot roots assigned in the inspector, indexed by the index passed to AttachObject. Each root
    /// must carry both the drag and the drop component.
    /// </summary>
    [SerializeField] GameObject[] AttachRootObjectList;
    List<GameObject> AttachObjectList = new List<GameObject>();
    List<GameObject> DragDropObjectList = new List<GameObject>();

    public void AttachObject(
        GameObject obj,
        int index,
        int dragDropId,
        GameObject canvas,
        CanvasScaler canvasScaler,
        Vector3 scale,
        float alpha,
        UserYoukai youkaiData,
        System.Action<int, int, UserYoukai> enterDragCallback,
        System.Action<int, int, UserYoukai> exitDragCallback,
        System.Action<int, int, UserYoukai> dropDragCallback,
        System.Action<int, UserYoukai, GameObject> beginDragCallback,
        System.Action<int, UserYoukai> dragCallback,
        System.Action<int, UserYoukai> endDragCallback
    )
    {
        // Reparents into the slot, then resets scale and position so the card sits at the slot
        // origin whatever its previous transform was.
        obj.transform.SetParent(AttachRootObjectList[index].transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        AttachObjectList.Add(obj);

        // A copy of the placed card, handed to the drag component as the visual to move. The card
        // in the slot stays where it is.
        GameObject dragObject = Instantiate(obj);
        DragDropObjectList.Add(dragObject);

        // The drag and drop components on this root both receive dragDropId, so a drop callback
        // gets the target slot's id next to the dragged card's id.
        AttachRootObjectList[index].GetComponent<YapUnitFormationDragObject>().Init(dragObject, canvas, canvasScaler, scale, dragDropId, beginDragCallback, dragCallback, endDragCallback, youkaiData);
        AttachRootObjectList[index].GetComponent<YapUnitFormationDropObject>().Init(dragDropId, enterDragCallback, exitDragCallback, dropDragCallback);

        // Only the clone's images are faded, so the dragged copy looks translucent while the card
        // in the slot keeps its own colors. For example, alpha 0.5 halves the opacity of every
        // Image under the clone.
        Image[] image = dragObject.GetComponentsInChildren<Image>();
        for (int i = 0; i < image.Length; ++i)
        {
            Color color = image[i].color;
            color.a = alpha;
            image[i].color = color;
        }
    }

    /// <summary>
    /// Destroys only the drag clones. The cards attached to the slots are not touched. The list is
    /// emptied so the next round of AttachObject calls starts fresh.
    /// </summary>
    public void ClearDragDropObject()
    {
        for (int i = 0; i < DragDropObjectList.Count; ++i)
        {
            Destroy(DragDropObjectList[i]);
            DragDropObjectList[i] = null;
        }
        DragDropObjectList.Clear();
    }
}
