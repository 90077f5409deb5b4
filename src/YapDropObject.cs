/*
 * A drop target whose pointer enter, exit and drop overrides take no action, whether or not a drag
 * is in progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class YapDropObject : BaseDropObject
{
	public override void OnPointerEnter(PointerEventData pointerEventData)
    {
		if (pointerEventData.pointerDrag == null) {
			return;
		}
    }

    public override void OnPointerExit(PointerEventData pointerEventData)
    {
		if (pointerEventData.pointerDrag == null) {
			return;
		}
    }

    public override void OnDrop(PointerEventData pointerEventData)
    {
    }
}
