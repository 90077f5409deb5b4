/*
 * InputField whose selection, click and keyboard-update handling can be switched off through
 * IsEnableTouch. When it is false, each override returns before the base InputField behavior runs,
 * so focus and typing are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CustomInputField : InputField
{
    public bool IsEnableTouch = true;
    public override void OnSelect(BaseEventData eventData)
    {
        if (!IsEnableTouch)
        {
            return;
        }
        base.OnSelect(eventData);
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!IsEnableTouch)
        {
            return;
        }
        base.OnPointerClick(eventData);
    }
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (!IsEnableTouch)
        {
            return;
        }
        base.OnUpdateSelected(eventData);
    }
}
