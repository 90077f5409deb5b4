/*
 * Plays a pop effect: Init sets the object's scale to ScaleValue, and iTween shrinks it back to
 * its prior scale over ScaleTime seconds.
 */
using UnityEngine;

public class UIAchieveAnimation : MonoBehaviour
{
    private RectTransform RectTransform;
    [SerializeField]
    private float ScaleValue = 1.5f;
    [SerializeField]
    private float ScaleTime = 0.3f;
    
    public void Init()
    {
        RectTransform = this.GetComponent<RectTransform>();
        // Only x is read, and it is restored to both x and y.
        float scale = RectTransform.localScale.x;
        RectTransform.localScale = new Vector3(ScaleValue, ScaleValue, 1f);
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", scale, "y", scale, "time", ScaleTime));
    }
}
