/*
 * Lets a UI image be dragged. Drag start creates a translucent copy that follows the pointer and
 * turns the source image gray, and drag end destroys the copy and restores white. DragID is the
 * value DropObject reports on a drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragObject : MonoBehaviour,IBeginDragHandler,IDragHandler, IEndDragHandler
{
    public int DragID;

    GameObject DragGameObject;

    public void OnBeginDrag(PointerEventData pointerEventData)
    {
        CreateDragObject();
        DragGameObject.transform.position = pointerEventData.position;
    }
    public void OnDrag(PointerEventData pointerEventData)
    {
        DragGameObject.transform.position = pointerEventData.position;
    }
    public void OnEndDrag(PointerEventData pointerEventData)
    {
        GetComponent<Image>().color = Color.white;
        Destroy(DragGameObject);
    }

    void CreateDragObject()
    {
        DragGameObject = new GameObject("Drag Object");
        DragGameObject.transform.SetParent(transform.parent.parent);
        DragGameObject.transform.localScale = Vector3.one;
        var dragImage = DragGameObject.AddComponent<Image>();
        var image = GetComponent<Image>();

        dragImage.sprite = image.sprite;
        dragImage.rectTransform.sizeDelta = image.rectTransform.sizeDelta;
        dragImage.color = new Color(255/255f, 255/255f, 255/255f,0.8f);		// 少し透明な白
        dragImage.material = image.material;

        image.color = Color.gray;

        var canvasGroup = DragGameObject.AddComponent<CanvasGroup>();
        // The copy sits under the pointer, so without this it would catch raycasts and the drop
        // target below would never receive OnDrop.
        canvasGroup.blocksRaycasts = false;
    }

}
