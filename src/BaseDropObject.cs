/*
 * Base for UI drop targets: it implements the drop, pointer-enter and pointer-exit interfaces with
 * empty virtual handlers for subclasses to override.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseDropObject : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    #region Interface Method

    public virtual void OnPointerEnter(PointerEventData pointerEventData)
    {

    }

    public virtual void OnPointerExit(PointerEventData pointerEventData)
    {

    }

    public virtual void OnDrop(PointerEventData pointerEventData)
    {

    }
    #endregion
}
