/*
 * Shows an item sprite offset from a base position that is captured once. Because the base is
 * kept, repeated calls replace the offset rather than adding up.
 */
using UnityEngine;

public class AudienceYoukaiItemOne : ControllerBase
{
    [SerializeField]
    private SpriteRenderer ItemSpriteRenderer = null;

    private Vector3 basePosition;
    private bool hasBasePosition = false;
    
	internal void StartItemDisp(Sprite sprite, Vector3 pos)
    {
        this.ItemSpriteRenderer.sprite = sprite;
        // The offset is added to the position the item had when first shown.
        if (!this.hasBasePosition)
        {
            this.basePosition = this.gameObject.transform.localPosition;
            this.hasBasePosition = true;
        }
        this.gameObject.transform.localPosition = this.basePosition + pos;
        this.SetActive(true);
    }

    private void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
}
