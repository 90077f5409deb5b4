/*
 * Copies a sprite array onto the serialized images, one sprite per image, matched by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertStartPanelController : MonoBehaviour
{
    [SerializeField]
    private Image[] AlertImages;

    internal void SetSprites(Sprite[] sprites)
    {
        // A count mismatch logs an error and changes no image.
        if (AlertImages.Length != sprites.Length)
        {
            Debug.LogError("Invalid sprite count = " + sprites.Length);
            return;
        }

        for (int index = 0; index < sprites.Length; index++)
        {
            AlertImages[index].sprite = sprites[index];
        }
    }
}
