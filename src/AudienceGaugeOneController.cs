/*
 * Drives one audience member's gauge. Load or LoadBoss fetches the face sprite by its master-data
 * keyword, and UpdateBarFillAmount moves the front bar at once while iTween eases the red bar
 * behind it. CurrentPoint is shared state: once it reaches about zero, Update keeps the heart
 * shown and the ParaDown marker hidden, and SetActiveParaDown will not show the marker again.
 * SetRewardItem shows the reward icon only if SetActiveOffRewardItem has not run, so that call
 * must come first to suppress it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudienceGaugeOneController : ControllerBase
{
	[SerializeField]
	private Image CharaFace;
	[SerializeField]
	private Image CharaAttribute;
	[SerializeField]
	private Image Heart;
	[SerializeField]
	private GameObject ParaDown;
	[SerializeField]
	private Image HpGaugeBar;
	[SerializeField]
	private Image HpGaugeBarRed;
	[SerializeField]
	private GameObject ItemBase;
	[SerializeField]
	private Image ItemImage;
	[SerializeField]
	private Animator CharaFaceAnim;

	internal const string GuestFacePath = "GuestFace_";
	private bool IsNotClear = false;
	private readonly string GaugeUpAnimName = "GaugeUp";
	private readonly float PercentMax = 100.0f;
	private float CurrentPoint = 100.0f;
	private readonly float HpZeroScaleY = 0.5f;
	private readonly float HpZeroPosX = -40.0f;
	private readonly float SizeAdjustPng = 0.85f;

	void Start()
	{

	}

	/// <summary>
	/// An id of zero or less returns false and leaves the face unchanged. True means a load was
	/// requested, and the sprite is assigned whenever the loader's callback runs.
	/// </summary>
	internal bool Load(int audienceId)
	{
		bool bRet = false;
		if( audienceId > 0 )
		{
			MasterData.AudienceYoukai audience = Database<MasterData.AudienceYoukai>.Get(audienceId);
			Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.GuestFace, GuestFacePath + audience.FileKeyword(), delegate(Sprite sprite)
			{
				CharaFace.sprite = sprite;
			});
			bRet = true;
		}

		return bRet;
	}

	internal void LoadBoss(int bossId)
	{
		MasterData.AudienceYoukai audience = Database<MasterData.AudienceYoukai>.Get(bossId);
		string path_bg = GuestFacePath + audience.FileKeyword();
		Singleton<ImageDataManager>.Instance.Load(	ImageDataManager.Category.GuestFace, 
													path_bg, 
													delegate(Sprite sprite)
													{
														CharaFace.sprite = sprite;
													});
	}

	internal void SetActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
	}

	internal void SetActiveParaDown(bool isActive)
	{
		//０になったら以降はなにもしない
		if(IsPointZero() && isActive){
			return;
		}

		ParaDown.SetActive(isActive);
	}

	void Update(){
		if(IsPointZero()){
			this.Heart.gameObject.SetActive(true);
			SetActiveParaDown(false);
		}
	}

	internal bool IsPointZero(){
		// Any value at or below 0.001 counts as zero, including small negatives.
		return CurrentPoint <= 0.001f;
	}

	internal float GetCurrentPoint(){
		return CurrentPoint;
	}

	internal void UpdateBarFillAmount(float point, float time)
	{
		// When the point is unchanged the method returns early, so no tween or recovery animation
		// starts.
		if(CurrentPoint == point)
		{
			return;
		}
		
		//ゲージを更新
		this.UpdateHPGauge(point);
		
		//しろをへらす
		if(!IsPointZero()){
			// iTween calls UpdateHPGaugeRed by name with each interpolated value, and the target
			// is capped at 100.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", this.CurrentPoint, "to", Mathf.Min( point, PercentMax ), "time", time, "onUpdate", "UpdateHPGaugeRed"));
		}
		
		//回復時にアニメーション
		if(point > 0.001f && point > this.CurrentPoint){
			CharaFaceAnim.SetTrigger(this.GaugeUpAnimName);
		}
		
		this.CurrentPoint = point;
	}
	
	private void UpdateHPGauge(float point){
		UpdateHPGaugeDetail(point, HpGaugeBar);
	}

	private void UpdateHPGaugeRed(float point){
		UpdateHPGaugeDetail(point, HpGaugeBarRed);
	}

	private void UpdateHPGaugeDetail(float point, Image hpGauge){

		// Point 50 gives ratio 0.5: width scale 0.5, height 0.5 + 0.5*0.5 = 0.75, x offset -40*0.5
		// = -20. Point 0 gives 0, 0.5 and -40, and point 100 gives 1, 1 and 0.
		float ratio = point * 0.01f;

		Vector3 scale = hpGauge.transform.localScale;
		scale.x = ratio;
		scale.y = HpZeroScaleY + (1.0f - HpZeroScaleY) * ratio;
		hpGauge.transform.localScale = scale;

		Vector3 pos = hpGauge.transform.localPosition;
		pos.x = this.HpZeroPosX * (1.0f - ratio);
		hpGauge.transform.localPosition = pos;
	}

	internal void SetRewardItem(Sprite sprite){
		if(!IsNotClear){
			//ここでスプライトを差し替え
			ItemImage.sprite = sprite;
			ItemImage.SetNativeSize();

			//大きすぎる場合は縮小
			Vector2 imageSize = ItemImage.rectTransform.sizeDelta;
			// An 80x80 native image becomes 68x68, and anything under 60 high keeps its native
			// size.
			if(imageSize.y >= 60.0f){
				imageSize *= SizeAdjustPng;
				ItemImage.rectTransform.sizeDelta = imageSize;
			}

			ItemBase.SetActive(true);
		}
	}

	internal void SetActiveOffRewardItem(){
		ItemBase.SetActive(false);
		IsNotClear = true; //これは失敗結果にしかこない
	}
}
