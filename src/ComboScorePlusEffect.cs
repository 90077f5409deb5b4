/*
 * Writes a score bonus into digit sprites, highest digit first, and returns how many digits it
 * used.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboScorePlusEffect : ControllerBase
{
	[SerializeField]
	private Image[] ImageScores;
	
	[SerializeField]
	private Sprite[] SpriteNums;

	private const int ScoreDigitMax = 7;

	/// <summary>
	/// スコアプラス値を設定して桁数を返す
	/// </summary>
	internal int SetScorePlus(int scorePlus)
	{
		int numScore = scorePlus;

		//桁数を求める
		int numDigit = 1;//何桁あるか
		int target = 10;
		// 345 stops at 3 digits, the first time it is below the target (1000). The ScoreDigitMax
		// check stops at 6, so larger values show only their lowest six digits.
		for(; ; ++numDigit)
		{
			if(numScore < target){
				break;
			}
			if(numDigit + 1 >= ScoreDigitMax) { break; }//一応保険
			target *= 10;
		}
		
		// Hides all seven slots, so ImageScores needs at least ScoreDigitMax entries.
		for(int i = 0; i < ScoreDigitMax; i++)
		{
			ImageScores[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < numDigit; i++){
			if(numScore > 0 || i == 0){
				ImageScores[numDigit - 1 - i].gameObject.SetActive(true);
				ImageScores[numDigit - 1 - i].sprite = SpriteNums[numScore % 10];
				numScore /= 10;
			}
		}

		return numDigit;
	}

}
