/*
 * Shows one youkai offered in the shop, always taken from index 0 of the list data.
 * SetYoukaiDetailView fills the name, price, card, current level, stats at maximum level and skill
 * texts, then starts CreateModel. CreateModel asks CharacterCreateController to load the 3D model
 * and yields each frame until the load callback has placed it and cleared IsCreateModel. Once the
 * model is loaded, ChangeYoukaiAnimation cycles the motions and ChangeYoukaiAngle turns the model
 * by swipe input, while DestroyChara removes the models. IsLoadingModel lets callers wait for the
 * model before using these methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using MasterData;

public class ShopYoukaiView : MonoBehaviour
{
	#region SerializeField
	[SerializeField] private Text YoukaiNameText;
	[SerializeField] private GameObject RealMoneyObject;
	[SerializeField] private GameObject GeraPointObject;
	[SerializeField] private TextNumberObject PriceCounter;
	[SerializeField] private ArtistYoukaiCardController ArtistCard;
	[SerializeField] private Transform[] DefaultYoukaiTransformList;

	[SerializeField] private TextNumberObject CurrentLevel;
	[SerializeField] private TextNumberObject MaxLevel;
	[SerializeField] private TextNumberObject MaxHp;
	[SerializeField] private TextNumberObject MaxPerformance;
	[SerializeField] private TextNumberObject MaxTechnique;
	[SerializeField] private TextNumberObject MaxAgility;
	[SerializeField] private TextNumberObject MaxDefense;

	[SerializeField] private Text AppealSkillText;
	[SerializeField] private Text RhythmDetailText;
	[SerializeField] private Text LiveBattleDetailText;

	[SerializeField] private Text RhythmSkillText;
	#endregion

	/// <summary>
	/// Set only by the load callback in CreateModel; ChangeYoukaiAngle and SetYoukaiMotion use the
	/// objects it fills, so they need the load to have finished.
	/// </summary>
	private GameObject YoukaiModel;
	private GameObject InstrumentModel;
	/// <summary>
	/// Static, so all ShopYoukaiView instances share these; loading a model in one view replaces
	/// the animators seen by every view.
	/// </summary>
	private static Animator YoukaiAnimation;
	private static Animator InstrumentAnimation;

	private int CurrentMotion = 0;
	/// <summary>
	/// Swipe rotation accumulated on top of the default Y angle; DestroyChara sets it back to 0.
	/// </summary>
	private float CurrenyYoukaiAngle = 0f;
	private bool IsSwipe = false;
	/// <summary>
	/// True from the start of CreateModel until the load callback finishes; the coroutine's wait
	/// loop and IsLoadingModel both read it.
	/// </summary>
	private bool IsCreateModel = false;

	#region 範囲鍵アイテム関連
	[SerializeField] private Image HideBaseImage;				//隠しインスタンス本体
	[SerializeField] private GameObject HideBgObj;				//灰色背景
	[SerializeField] private GameObject HideMaskObj;			//シールドマスク
	[SerializeField] private GameObject LineObj;				//アイテム説明前のライン装飾
	#endregion

	// moduleのanimationとtrigger名を一致させてください
	private enum YoukaiMotion
	{
		Reset,
		Action,
		Win,
		Max
	}
	
	/// <summary>
	/// Indexed by YoukaiMotion values, so the order must stay Reset 0, Action 1, Win 2.
	/// </summary>
	private readonly string[] TriggerNames = new string[]
	{
		"Reset",
		"Action",
		"Win"
	};

	// モジュールに何かパラメータを持たせるとしたらこの変数が必要になります
	private readonly string TriggerNamePlay = "Play";

	/// <summary>
	/// Scales swipe input to degrees; for example, a swipe value of 50 turns the model 10 degrees.
	/// </summary>
	private readonly float SwipeRate = 0.2f;

	private readonly Vector3 YoukaiSizeS = new Vector3(50f, 50f, 50f);
	private readonly Vector3 YoukaiSizeM = new Vector3(30f, 30f, 30f);
	private readonly Vector3 YoukaiSizeL = new Vector3(15f, 15f, 15f);

	private readonly int SkillLevelMax = 9;

	/// <summary>
	/// Reads only index 0 of YoukaiDataList and YoukaiLevelList, so both must be non-empty.
	/// </summary>
	public void SetYoukaiDetailView(ShopListData data, bool isPackageList)
	{
		YoukaiNameText.text = data.YoukaiDataList[0].Name();

		//価格
		Singleton<GameManager>.Instance.SetNumber(
			PriceCounter.GetNumbers(),
			data.Price,
			SpriteTextCategory.Rowdy);

		// 妖怪カード初期化
		ArtistCard.Init(
			data.YoukaiDataList[0].Id(),
			data.YoukaiLevelList[0],
			true,
			false);

		// 妖怪モデル作成
		(CurrentLevel.gameObject as GameObject).SetActive(true);
		Singleton<GameManager>.Instance.SetNumber(
			CurrentLevel.GetNumbers(),
			data.YoukaiLevelList[0],
			SpriteTextCategory.Page);
		// Holds the maximum level; the stats below are fetched at that level, not at the level on
		// sale.
		var index = YoukaiParameterDatabase.GetLevelMax(data.YoukaiDataList[0].Id());
		Singleton<GameManager>.Instance.SetNumber(
			MaxLevel.GetNumbers(),
			index,
			SpriteTextCategory.Page);

		var youkaiParamData = YoukaiParameterDatabase.GetYoukaiIdAndLevel(data.YoukaiDataList[0].Id(), index);
		Singleton<GameManager>.Instance.SetNumber(
			MaxHp.GetNumbers(),
			youkaiParamData.Hp(),
			SpriteTextCategory.Page);
		Singleton<GameManager>.Instance.SetNumber(
			MaxPerformance.GetNumbers(),
			youkaiParamData.Performance(),
			SpriteTextCategory.Page);

		Singleton<GameManager>.Instance.SetNumber(
			MaxTechnique.GetNumbers(),
			youkaiParamData.Technique(),
			SpriteTextCategory.Page);

		Singleton<GameManager>.Instance.SetNumber(
			MaxAgility.GetNumbers(),
			youkaiParamData.Agility(),
			SpriteTextCategory.Page);

		Singleton<GameManager>.Instance.SetNumber(
			MaxDefense.GetNumbers(),
			youkaiParamData.Defense(),
			SpriteTextCategory.Page);

		StartCoroutine(CreateModel(
			data.YoukaiDataList[0].Id(),
			data.YoukaiDataList[0].YoukaiModelId()));

		// Shows the real-money icon for DLC and the GP icon for GP scenes; any other scene type
		// shows neither.
		RealMoneyObject.SetActive(data.SceneType == ShopController.SceneType.DLC);
		GeraPointObject.SetActive(data.SceneType == ShopController.SceneType.GP);

		var appealData = YoukaiDatabase.GetYoukaiAppealData(data.YoukaiDataList[0].Id());
		AppealSkillText.text = appealData.Name();

		// The rhythm and live battle texts come from the same appeal at the maximum appeal level;
		// the boolean picks which description, and the live battle one also takes the model id.
		RhythmDetailText.text = YoukaiAppealParameterDatabase.GetAppealDescriptionFromIdAndLevel(
			data.YoukaiDataList[0].YoukaiAppealId(),
			GameConstantDatabase.ToInt("USER_YOUKAI_APPEAL_LEVEL_MAX"),
			true);

		LiveBattleDetailText.text = YoukaiAppealParameterDatabase.GetAppealDescriptionFromIdAndLevel(
			data.YoukaiDataList[0].YoukaiAppealId(),
			GameConstantDatabase.ToInt("USER_YOUKAI_APPEAL_LEVEL_MAX"),
			false,
			data.YoukaiDataList[0].YoukaiModelId());

		RhythmSkillText.text = YoukaiSkillParameterDatabase.GetSkillDescriptionFromIdAndLevel(
			data.YoukaiDataList[0].YoukaiSkillId(),
			GameConstantDatabase.ToInt("USER_YOUKAI_SKILL_LEVEL_MAX"));

		//範囲鍵アイテムのパッケージ一覧選択時は非表示にする
		if(isPackageList)
		{
			HideBaseImage.enabled = (false);
			HideBgObj.SetActive(false);
			HideMaskObj.SetActive(false);
			PriceCounter.gameObject.SetActive(false);

			LineObj.SetActive(true);						//アイテム説明前のライン装飾を表示
		}
		else
		{
			HideBaseImage.enabled = (true);
			HideBgObj.SetActive(true);
			HideMaskObj.SetActive(true);
			PriceCounter.gameObject.SetActive(true);

			LineObj.SetActive(false);						//アイテム説明前のライン装飾を非表示
		}
	}

	private IEnumerator CreateModel(int youkaiId, int modelId)
	{
		var modelData = Database<YoukaiModel>.Get(modelId);

		// Set before the request, so if the loader calls back at once the flag is already cleared
		// and the wait loop below is skipped.
		IsCreateModel = true;
		CharacterCreateController.SetReqFromResourcesLoad(
			youkaiId,
			null,
			delegate(GameObject model, GameObject instrument, Animator animator)
			{
				YoukaiModel = model;
				// GetScreenRate, cast to int, picks the default transform for the screen ratio,
				// and the model's offsets are added to it; for example, a default x of 1.0 with
				// FixAddPosX 0.2 places the model at x 1.2.
				var pos = DefaultYoukaiTransformList[(int)Singleton<GameManager>.Instance.GetScreenRate()].position;
				pos.x = pos.x + modelData.FixAddPosX();
				pos.y = pos.y + modelData.FixAddPosY();
				YoukaiModel.transform.localPosition = pos;
				YoukaiModel.transform.localEulerAngles =
					DefaultYoukaiTransformList[(int)Singleton<GameManager>.Instance.GetScreenRate()].eulerAngles;
				
				// One uniform scale from model data, so 2 gives (2, 2, 2); the instrument copies
				// it when it has its own animator.
				var scale = modelData.FixScale();
				Vector3 vScale = new Vector3(scale, scale, scale);
				YoukaiModel.transform.localScale = vScale;

				YoukaiAnimation = YoukaiModel.GetComponent<Animator>();

				InstrumentModel = instrument;
				InstrumentAnimation = animator;
				if(animator != null)
				{
					// 楽器アニメを使用する場合
					InstrumentModel.transform.localScale =
						YoukaiModel.transform.localScale;
					InstrumentModel.transform.localPosition = pos;
					InstrumentModel.transform.localEulerAngles =
						DefaultYoukaiTransformList[(int)Singleton<GameManager>.Instance.GetScreenRate()].eulerAngles;
				}

				// ユーカイモデルの影を消す
				YoukaiAnimation.transform.Find("character_shadow").gameObject.SetActive(false);

				// なぜか親aniはResetの最終フレームを経由しないまま、
				// 子モデルの状態が戻ってしまう不具合の対処
				InstrumentModel.SetActive(false);
				InstrumentModel.SetActive(true);

				IsCreateModel = false;
			}, true);

		while(IsCreateModel)
		{
			yield return 0;
		}

		CurrentMotion = 0;
		// Starts in Reset with Play false, which matches the first step of the cycle in
		// ChangeYoukaiAnimation.
		SetYoukaiMotion(TriggerNames[CurrentMotion], false);
	}

	/// <summary>
	/// Youkaiモデル破壊
	/// </summary>
	public void DestroyChara()
	{
		(CurrentLevel.gameObject as GameObject).SetActive(false);
		CurrenyYoukaiAngle = 0;
		Destroy(YoukaiModel);
		Destroy(InstrumentModel);
	}

	/// <summary>
	/// 妖怪アニメーション変更
	/// </summary>
	public void ChangeYoukaiAnimation()
	{
		// Cycles Reset 0, Action 1, Win 2, then back to Reset; Play is true only on Action.
		CurrentMotion++;
		// 最大値を超えたら初期化
		if(CurrentMotion >= (int)YoukaiMotion.Max)
		{
			CurrentMotion = (int)YoukaiMotion.Reset;
		}
		var isPlay = CurrentMotion == (int)YoukaiMotion.Action;
		SetYoukaiMotion(TriggerNames[CurrentMotion], isPlay);
	}

	/// <summary>
	/// 妖怪モデルの角度変更
	/// </summary>
	public void ChangeYoukaiAngle(float angleY)
	{
		// Angles accumulate across calls; for example, two calls with 25 add 5 degrees each, 10 in
		// total, on top of the default Y angle.
		CurrenyYoukaiAngle += angleY * SwipeRate;
		var euler = new Vector3(
			DefaultYoukaiTransformList[(int)Singleton<GameManager>.Instance.GetScreenRate()].localEulerAngles.x,
			DefaultYoukaiTransformList[(int)Singleton<GameManager>.Instance.GetScreenRate()].localEulerAngles.y + CurrenyYoukaiAngle,
			DefaultYoukaiTransformList[(int)Singleton<GameManager>.Instance.GetScreenRate()].localEulerAngles.z);
		YoukaiModel.transform.localEulerAngles = euler;
		// The instrument turns with the model only when it has its own animator, as in
		// CreateModel's placement.
		if(InstrumentAnimation != null)
		{
			// 楽器アニメを使用する場合
			InstrumentModel.transform.localEulerAngles = euler;
		}
	}

	/// <summary>
	/// スワイプ中かどうか設定
	/// </summary>
	public void SetIsSwipe(bool isSwipe)
	{
		IsSwipe = isSwipe;
	}

	/// <summary>
	/// 妖怪モーション設定
	/// </summary>
	/// <param name="triggerName">トリガー名称</param>
	private void SetYoukaiMotion(string triggerName, bool isPlay = false)
	{
		YoukaiAnimation.SetBool(TriggerNamePlay, isPlay);
		YoukaiAnimation.SetTrigger(triggerName);
		// Both animators get the same Play value and trigger, so the instrument stays in step with
		// the model.
		if(InstrumentAnimation != null)
		{
			// 楽器アニメやパーティクルもあわせて設定する場合
			InstrumentAnimation.SetBool(TriggerNamePlay, isPlay);
			InstrumentAnimation.SetTrigger(triggerName);
		}
	}

	/// <summary>
	/// 妖怪モデルロード中かどうか
	/// </summary>
	/// <returns>ロード中：true、ロード終了：false</returns>
	public bool IsLoadingModel()
	{
		return IsCreateModel;
	}
}
