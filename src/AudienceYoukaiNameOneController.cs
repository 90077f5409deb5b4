/*
 * Wraps one guest name plate: its horizontal position, its sprite and its visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudienceYoukaiNameOneController : ControllerBase {
	
	[SerializeField]
	Image ImageName;

	//----------------------------------

	internal void SetWindowPosX(float posX){
		SetPosX(gameObject, posX);
	}

	internal void SetSprite(Sprite sprite){
		ImageName.sprite = sprite;
		// The sprite is shown at twice its native size, e.g. 120×40 becomes 240×80.
		ImageName.SetNativeSize();
		Vector2 size = ImageName.rectTransform.sizeDelta;
		size.x *= 2.0f;
		size.y *= 2.0f;
		ImageName.rectTransform.sizeDelta = size;
	}

	internal void SetActive(bool isActive){
		gameObject.SetActive(isActive);
	}
}
