using UnityEngine;

public class AudienceYoukaiItemOne : ControllerBase
{
    [SerializeField]
    private SpriteRenderer ItemSpriteRenderer = null;
    
	internal void StartItemDisp(Sprite sprite, Vector3 pos)
    {
        this.ItemSpriteRenderer.sprite = sprite;
        // The offset is added to the current position, so showing the same item twice moves it
        // further each time.
        this.gameObject.transform.localPosition += pos;
        this.SetActive(true);
    }

    private void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
}
