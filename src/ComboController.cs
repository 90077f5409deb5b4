/*
 * Shows the combo counter. UpdateDsp lays out up to three digit sprites, and on a positive count
 * it starts a short pop where the digits shrink from double height and the label from 1.3 scale
 * back to 1. Each frame, Update runs the appearance slide along WindowCurveAddPosY and eases the
 * whole window's scale toward TargetScale, which is 1 with a combo and 0 without. Digit heights
 * are recorded only when the slide finishes; until then the pop scales digits without moving them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class ComboController : ControllerBase
{
	[SerializeField]
	private AnimationCurve WindowCurveAddPosY;
	
	[SerializeField]
	private Image[] ImageCombos;
	[SerializeField]
	private Image ImageComboString;//${ui_sprite_num_combostring}
	[SerializeField]
	private Sprite[] SpriteComboNums;

	//Attackモードで使用する場合は数字部分を表示させる
	[SerializeField]
	private bool IsAttackMode;

	private float MoveTime = ControllerBase.TimerStop;
	private readonly float AppearanceMoveTime = 0.5f;
	
	private float[] CombosPosY;
	
	// combo用
	private Vector3 InitWindowPos;
	private float TargetScale;
	private readonly int ComboDigitMax = 3;
	/// <summary>
	/// Indexed by digit group: one digit uses -30, two use 20 and three use 75.
	/// </summary>
	private readonly float[] ComboStringPosXs = {-30.0f, 20.0f, 75.0f};//Attackの時に使う場合x座標を調整する

	//リアクション用
	private readonly float ComboReactionTime = 0.2f;
	private readonly float ComboScaleYAdjustPosY = 25.0f; // Combos.localScale.y増減に合わせてPosYを増減する調整値

	void Start()
	{
		InitWindowPos = this.transform.localPosition;
		SetScale(this.gameObject, TargetScale);
	}

	void Update()
	{
		if( TimerStart <= MoveTime && MoveTime <= AppearanceMoveTime  )
		{
			MoveTime += Time.deltaTime;
			Vector3 pos = this.InitWindowPos;
			pos.y += this.WindowCurveAddPosY.Evaluate(MoveTime);
			this.transform.localPosition = pos;

			if(MoveTime >= AppearanceMoveTime){

				//０の時にポジションを取得しても値が変わっているため演出後にポジションを保存
				CombosPosY = new float[ImageCombos.Length];
				for(int i=0; i<ImageCombos.Length; i++){
					CombosPosY[i] = ImageCombos[i].gameObject.transform.localPosition.y;
				}
				
				MoveTime = ControllerBase.TimerStop;
			}
		}
		UpdateBaseScale();
	}

	internal void StartAppearance()
	{
		MoveTime = TimerStart;
	}

	internal void UpdateDsp(ref int ComboCount, ref int ComboCountPrev)
	{
		// The count is compared with the caller's previous value through ref and copied back
		// below, so the caller's copy stays in step.
		if(ImageCombos.Length > 0 && ComboCount != ComboCountPrev)
		{
			int num = ComboCount;
			if( num >= 1000 ) { num = 999; }

			for(int i = 0; i < ImageCombos.Length; i++)
			{
				ImageCombos[i].gameObject.SetActive(false);
			}

			// Each digit group starts at a different slot: 0 for one digit, 1 for two and 3 for
			// three, so ImageCombos needs at least six entries. 42 writes '2' to slot 1 and '4' to
			// slot 2; 123 writes '3', '2' and '1' to slots 3, 4 and 5.
			int startIdx = this.ComboDigitMax;
			if(ComboCount < 10){
				startIdx = 0;
			}
			else if(ComboCount < 100)
			{
				startIdx = 1;
			}

			//文字のx座標調整
			if(IsAttackMode)
			{
				int idx = startIdx == this.ComboDigitMax? 2: startIdx;
				this.SetImagePosX(this.ImageComboString, ComboStringPosXs[idx]);
			}

			for(int i = 0; i < ComboDigitMax; i++){
				// The lowest digit comes first. Slot zero is always filled, so a count of 0 shows
				// '0' before it is hidden below.
				if(num > 0 || i == 0){
					ImageCombos[startIdx + i].gameObject.SetActive(true);
					ImageCombos[startIdx + i].sprite = SpriteComboNums[num % 10];
					num /= 10;
				}
				else{
					break;
				}
			}
			ComboCountPrev = ComboCount;

			if(ComboCount >0){
				this.StartCoroutine(this.ReactionCombo());
				TargetScale = 1.0f;
			}else{
				this.TargetScale = 0.0f;
				this.ImageCombos[0].gameObject.SetActive(false);
			}
		}
	}

	private void UpdateBaseScale(){
		Vector3 scale = this.transform.localScale;
		if(scale.x != TargetScale){
			// The scale steps by ten times the frame time, so going from 0 to 1 takes about 0.1
			// seconds.
			float addScale = (scale.x < TargetScale ? Time.deltaTime: -Time.deltaTime) * 10.0f;
			float nextScaleX = Mathf.Clamp(scale.x + addScale, 0.0f, 1.0f);
			SetScale(this.gameObject, nextScaleX);
		}
	}
	

	private IEnumerator ReactionCombo(){
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 2.0f, "to", 1.0f, "time", ComboReactionTime, "onUpdate", "SetScaleAndMoveScoreCombo"));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.3f, "to", 1.0f, "time", ComboReactionTime, "onUpdate", "SetScaleScoreComboString"));
		// After the wait the digits are set to scale 1, which also returns them to their recorded
		// heights.
		yield return new WaitForSeconds(ComboReactionTime);

		SetScaleAndMoveScoreCombo(1.0f);
		yield break;
	}

	private void SetScaleAndMoveScoreCombo(float scaleY){
		// Width moves half as far as height: scaleY 2 gives x 1.5 and lifts each digit 25 above
		// its recorded Y, while scaleY 1 gives x 1 and no lift.
		float scale = (scaleY - 1.0f) * 0.5f + 1.0f;
		
		float topAdjP = scaleY - 1.0f;
		
		for(int i=0; i<this.ImageCombos.Length; i++){
			if(this.ImageCombos[i].IsActive())
			{
				Transform trans =this.ImageCombos[i].gameObject.transform;
				//Wは拡大縮小はさせない
				Vector3 localScale = trans.localScale;
				localScale.x = 1.0f * scale;
				localScale.y = 1.0f * scaleY;
				trans.localScale = localScale;
				
				if(CombosPosY != null && topAdjP >= 0.0f){
					//ローカルポジションを変更させて最上部だけ中心に移動して調整
					Vector3 localPos = trans.localPosition;
					localPos.y = CombosPosY[i] + ComboScaleYAdjustPosY * topAdjP;
					trans.localPosition = localPos;
				}
			}
		}
	}

	private void SetScaleScoreComboString(float scale){
		ImageComboString.gameObject.transform.localScale = Vector3.one * scale;
	}
	
}
