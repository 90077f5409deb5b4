/*
 * Draws a rounded percentage with up to three digit images and returns a label string. The label
 * is empty when the value is unchanged or at most 50, "PercentUp" above 50, and PercentMax once
 * the maximum is reached, which also plays a sound. SetActive shows or hides the object and
 * redraws only when shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ウインド時の必殺マーク用の数字スクリプト
/// </summary>
public class AppealWazaPercentController : MonoBehaviour
{
    [SerializeField]
    private Image Digit_0;
    [SerializeField]
    private Image Digit_10;
    [SerializeField]
    private Image Digit_100;
    [SerializeField]
    private Sprite[] Numbers;

    internal readonly string PercentMax = "PercentMax";

    /// <summary>
    /// Starts at -1, so a first value other than -1 redraws. Repeated calls with the same value
    /// skip all work and return an empty string.
    /// </summary>
    private float DrawPercentPre = -1;

    internal void SetActive(bool isActive, float drawPercent, float maxPercent)
    {
        gameObject.SetActive(isActive);

        if (isActive)
        {
            ChangeParcentNumber(drawPercent, maxPercent);
        }
    } 


    internal string ChangeParcentNumber(float drawPercent, float maxPercent)
    {
        string resultStr = string.Empty;
        
        if(drawPercent != DrawPercentPre) //前に変化した値から変化してる時のみ
        {
            resultStr = "PercentUp";

            //表示する数字同士が入れ替わっていくと、毎回数字が0でないと勘違いするので、初期化用
            bool digit100Disp = false;
            // Example: 123.4 rounds to 123, giving digits 3, 2 and 1 with the hundreds image
            // shown. 47.6 rounds to 48, giving 8, 4 and 0 with that image hidden.
            int digit = Mathf.RoundToInt(drawPercent);
            int digit10 = digit % 10;
            digit /= 10;
            int digit100 = digit % 10;
            digit /= 10;
            int digit_rest = digit % 10; //繰り上がり判定だけしたい時に見ておく

            if (drawPercent <= 50f)
            {
                resultStr = string.Empty; //通常アニメのせる
            }
            
            if(digit_rest > 0) //次の値が100以上ならば
            {
                digit100Disp = true;
            }

            // This is checked after the 50 test, so reaching the maximum replaces the empty label.
            if (drawPercent >= maxPercent) //マックス値であれば
            {
                resultStr = PercentMax;
                Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNameAppealWazaGaugeFull);
            }

            Digit_0.sprite = Numbers[digit10];
            Digit_10.sprite = Numbers[digit100];
            Digit_100.sprite = Numbers[digit_rest];
            Digit_100.gameObject.SetActive(digit100Disp);

            DrawPercentPre = drawPercent;
        }

        return resultStr;
    }
}
