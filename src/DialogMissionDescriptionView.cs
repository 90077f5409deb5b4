/*
 * Fills the basic mission dialog: reward icon, title, description, progress gauge and reward text.
 * Condition values 10 and 9 use the Achievement title object and show an icon beside the
 * description, each with its own text layout. All other missions use the Normal title object.
 * Update makes the back key tap CloseButton while Dialog blocks raycasts.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

using MasterData;

public class DialogMissionDescriptionView : DialogViewBase
{
	/// <summary>
	/// Indexes both the Title objects and the MissionTitle texts, so both arrays must follow this
	/// order.
	/// </summary>
	private enum DescriptionType
	{
		Normal = 0,
		Achievement = 1,
	}

	[SerializeField]
	private DialogBase Dialog;

	[SerializeField]
	private Button CloseButton;

	private readonly float GaugeLengthMax = 448f;
	private readonly float GaugeLengthMin;

	[SerializeField]
	private Text[] MissionTitle;
	[SerializeField]
	private Text MissionDescription;
	[SerializeField]
	private RectTransform Gauge;
	[SerializeField]
	private Text ProgressNum;

	[SerializeField]
	private Image ItemImage;
	[SerializeField]
	private Text ItemNameAndNum;

	[SerializeField]
	private GameObject[] Title;
	//0:アチーブメントチェックが無い　1:アチーブメントチェックが有り
	[SerializeField]
	private Image AchievementIcon;

	#region Public

	public void Init(MissionState missionState, int conditionalCount, int conditionalNum, MasterData.Mission missionData,System.Action callbackOnClickNo) {
		
		PressNoCallback = callbackOnClickNo;

		// The icon is read from the item icon atlas without waiting for it to load, so the atlas
		// has to be ready before Init.
		ItemImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, Database<MasterData.Item>.Get(missionData.ItemId1()).ItemIcon());

		//▼タイトルと説明文の設定
		MissionDescriptionController descriptionController = new MissionDescriptionController();
		descriptionController.SetDescriptionText(missionData);

		MissionDescription.text = descriptionController.Description;

		bool enableLimitIcon = (missionData.Condition() == 10);
		bool enableAchievementIcon = (missionData.Condition() == 9);

		if( enableLimitIcon || enableAchievementIcon ){
			//▼タイトルが二段になるとき
			Title[(int)DescriptionType.Achievement].SetActive(true);
			MissionTitle[(int)DescriptionType.Achievement].text = descriptionController.Title;
		}else{
			Title[(int)DescriptionType.Normal].SetActive(true);
			MissionTitle[(int)DescriptionType.Normal].text = descriptionController.Title;
		}

		if (enableAchievementIcon)
		{
			//アチーブメントの場合
			MissionDescription.text = "　" + MissionDescription.text;
			AchievementIcon.gameObject.SetActive(true);
		}
		else if(enableLimitIcon){
			//リミテッドスペシャルデーイベント
			//▼2行目から説明文を開始させる
			Vector3 achievePosition = AchievementIcon.rectTransform.localPosition;
			// Moves the icon down by half the description's height, measured before the indent is
			// added. Each line after a break is then indented by one full-width space.
			achievePosition.y -= MissionDescription.preferredHeight / 2;
			AchievementIcon.rectTransform.localPosition = achievePosition;
			MissionDescription.text = MissionDescription.text.Replace("\n", "\n　");
			AchievementIcon.gameObject.SetActive(true);
		}

		// Example: 5 of 20 gives 0.25 and a width of 0 + 448 × 0.25 = 112, because GaugeLengthMin
		// is never assigned and stays 0. Other states leave the count and gauge unchanged.
		if( missionState == MissionState.Progress || missionState == MissionState.Received ){
			//▼進捗のゲージと数字の設定
			ProgressNum.text = conditionalCount.ToString() + "/" + conditionalNum.ToString();
			float gaugeLength = 0f;

			if (conditionalCount > 0) {
				float percent = (float)conditionalCount / (float)conditionalNum;
				gaugeLength = (GaugeLengthMax - GaugeLengthMin) * percent;
			}
			Vector2 size = Gauge.sizeDelta;
			size.x = GaugeLengthMin + gaugeLength;
			Gauge.sizeDelta = size;
		}

        //▼報酬の設定
        MasterData.Item item = Database<MasterData.Item>.Get(missionData.ItemId1());

        // Only the first reward item and its count are shown.
        ItemNameAndNum.text = item.Name() + " X " + missionData.ItemCount1().ToString();
	}

	private void Update()
    {
        if(cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
        {
            cTouchUtil.EmulateTapButton(CloseButton);
        }
    }
	#endregion
}
