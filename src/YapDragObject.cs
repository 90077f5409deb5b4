/*
 * Moves a supplied object around a root canvas so that it follows the pointer during a drag. Init
 * must run first: it parents the object under the canvas, anchors it to the canvas's lower-left
 * corner, stops it blocking raycasts, and hides it. Beginning a drag shows the object, each drag
 * event repositions it, and ending the drag hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class YapDragObject : BaseDragObject
{
	private CanvasScaler CurrentCanvasScaler;

	public void Init(GameObject dragObject, GameObject rootCanvas, CanvasScaler canvasScaler)
	{
		DragObjectRootCanvas = rootCanvas;
		CurrentCanvasScaler = canvasScaler;

		// Any earlier drag object is destroyed before it is replaced, so repeated Init calls leave
		// only one copy.
		if (DragObject != null) {
			Destroy(DragObject);
			DragObject = null;
		}
		DragObject = dragObject;
		DragObject.transform.SetParent(rootCanvas.transform);
		DragObject.transform.localPosition = Vector3.zero;
		DragObject.transform.localScale = Vector3.one;

		DragObject.GetComponent<RectTransform>().anchorMin = Vector2.zero;
		DragObject.GetComponent<RectTransform>().anchorMax = Vector2.zero;

		var cg = DragObject.AddComponent<CanvasGroup> ();
		// If the dragged copy blocked raycasts, it would sit under the pointer and hide drop
		// targets from pointer events.
		cg.blocksRaycasts = false;

		DragObject.SetActive (false);
	}

	public override void OnBeginDrag(PointerEventData pointerEventData)
	{
		BeginDrag(pointerEventData);
	}

	void BeginDrag(PointerEventData pointerEventData)
	{
		DragObject.SetActive (true);
		DragObject.transform.localPosition = pointerEventData.position;
	}

	public override void OnDrag(PointerEventData pointerEventData)
	{
		Drag (pointerEventData);
	}

	void Drag(PointerEventData pointerEventData)
	{
		float baseWidthResolution = CurrentCanvasScaler.referenceResolution.x;
		float baseHeightResolution = CurrentCanvasScaler.referenceResolution.y;
		float devWidthResolution = Screen.width;
		float devHeightResolution = Screen.height;

		float scaleWidth = devWidthResolution / baseWidthResolution;
		float scaleHeight = devHeightResolution / baseHeightResolution;
		// Takes the smaller ratio. For example, a 1920x1080 screen with a 960x640 reference gives
		// 2 and 1.6875, so pointer x 1687.5 maps to 1000.
		float scale = (scaleWidth > scaleHeight) ? scaleHeight : scaleWidth;

		Vector2 pos = new Vector2 (pointerEventData.position.x / scale , pointerEventData.position.y / scale);
		DragObject.GetComponent<RectTransform>().anchoredPosition = pos;
	}

	public override void OnEndDrag(PointerEventData pointerEventData)
	{
		EndDrag(pointerEventData);
	}

	void EndDrag(PointerEventData pointerEventData)
	{
		DragObject.SetActive (false);
	}
}
