/*
 * Shows an integer with digit sprites. Digits are placed into the images from the least
 * significant upward, any images left over are hidden, and the method returns how many images it
 * used.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConvertSpriteFromNumber
{
    static public int IntToSprite(int number, Sprite[] sprites, ref Image[] images)
    {
        string numberStr = number.ToString();
        int numLength = numberStr.Length;
        Sprite[] converted = new Sprite[numLength];

        for (int i = 0; i < numLength; i++)
        {
            // For example, 305 sets images[0] to sprites[5], images[1] to sprites[0] and images[2]
            // to sprites[3]. A negative number's minus sign makes int.Parse throw, and digits
            // beyond images.Length are dropped.
            converted[i] = sprites[int.Parse(numberStr[numLength - 1 - i].ToString())];
        }

        int usedNumberSize = 0;
        for (int i = 0; i < images.Length; i++)
        {

            if (i < converted.Length)
            {
                images[i].sprite = converted[i];
                images[i].gameObject.SetActive(true);
                usedNumberSize++;
            }
            else
            {
                images[i].gameObject.SetActive(false);
            }
        }
        return usedNumberSize;
    }
}
