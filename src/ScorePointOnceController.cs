/*
 * Shows one popup for a single score gain. Create places it, draws the digits and starts a
 * coroutine that, after 0.4 seconds, passes the score to the callback and destroys the object.
 * CreateForSpike has no callback and starts that coroutine from the next Update instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScorePointOnceController : ControllerBase
{
	[SerializeField]
	private Image[] ImageScores;
	
	[SerializeField]
	private Sprite[] SpriteNums;

	private const int ScoreDigitMax = 7;

	private System.Action<int> ScorePointAddCallback;

	private int ScoreOnce = 0;

	private bool IsSpike = false;

	void Start()
	{

	}

	internal void Create(int scoreOnce, System.Action<int> callback)
	{
		ScorePointAddCallback = callback;

		InitializeObj(this.gameObject);
		SetPosX(this.gameObject, 440.0f);

		ScoreOnce = scoreOnce;
		SetScoreOnce(scoreOnce);

		this.gameObject.SetActive(true);

		this.StartCoroutine(CoDestory());
	}

	internal void CreateForSpike(int scoreOnce)
	{
		ScorePointAddCallback = null;
		
		InitializeObj(this.gameObject);
		SetPosY(this.gameObject, -1000.0f);
		
		ScoreOnce = scoreOnce;
		SetScoreOnce(scoreOnce);
		
		this.gameObject.SetActive(true);

		//画面表示を１フレーム構築される前にメッセージが送信されてくる
		//１フレーム送らせて描画が終わっているところでDestroy処理を行わせる
		IsSpike = true;
	}

	//恐らく一瞬で消したほうがいいのだと思う
	void Update()
	{
		if(IsSpike){
			this.StartCoroutine(CoDestory());
			IsSpike = false;
		}
	}

	private IEnumerator CoDestory()
	{
		yield return new WaitForSeconds(0.4f);

		if(ScorePointAddCallback != null)
		{
			ScorePointAddCallback(ScoreOnce);
		}

		Destroy(this.gameObject);

		yield break;
	}
	
	private void SetScoreOnce(int scoreOnce)
	{
		int numScore = scoreOnce;

		//桁数を求める
		int numDigit = 1;//何桁あるか
		int target = 10;
		for(; ; ++numDigit)
		{
			if(numScore < target){
				break;
			}
			// Unlike in ComboScorePlusEffect, hitting the cap adds a digit, so values of a million
			// or more show their lowest seven digits.
			if(numDigit + 1 >= ScoreDigitMax) { ++numDigit; break; }//一応保険
			target *= 10;
		}
		
		for(int i = 0; i < ScoreDigitMax; i++)
		{
			ImageScores[i].gameObject.SetActive(false);
		}
		
		// The highest digit lands in slot 0: 205 puts '2', '0' and '5' in slots 0, 1 and 2.
		for(int i = 0; i < numDigit; i++){
			if(numScore > 0 || i == 0){
				ImageScores[numDigit - 1 - i].gameObject.SetActive(true);
				ImageScores[numDigit - 1 - i].sprite = SpriteNums[numScore % 10];
				numScore /= 10;
			}
		}
	}
}
