/*
 * Marks a UI slot as a drop target. While a drag hovers, it shows the dragged sprite as a gray,
 * translucent preview, and it clears that preview on exit or drop. On drop it passes the dragged
 * DragID and its own DropID to DropAction.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropObject : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Action<int,int> DropAction;   // ドロップした瞬間にIDを渡す
    public int DropID;                   // ドロップしている先の自分のIDを返す。

    [SerializeField]
    Image iconImage;

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        if (pointerEventData.pointerDrag == null)
        {
            return;
        }

        iconImage.sprite = pointerEventData.pointerDrag.GetComponent<Image>().sprite;
        iconImage.color = new Color(0.5f, 0.5f, 0.5f, 0.8f);
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        if(pointerEventData.pointerDrag == null)
        {
            return;
        }
        iconImage.color = Color.clear;
    }

    public void OnDrop(PointerEventData pointerEventData)
    {
        iconImage.color = Color.clear;


        if (DropAction != null)
        {
            // The dragged object must carry a DragObject component; otherwise GetComponent returns
            // null and reading DragID throws.
            DropAction(pointerEventData.pointerDrag.GetComponent<DragObject>().DragID, DropID);
        }
    }

}
