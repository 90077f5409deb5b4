/*
 * Fills the detailed mission dialog. Init takes the title and description from
 * MissionDescriptionController and, for two condition values, places an icon beside the
 * description. It then draws the progress gauge and count. Last, it shows one of four reward
 * panels, chosen by the first reward item's category. The music panel loads its title and
 * difficulty images in a coroutine once the music title atlas is ready. Update makes the back key
 * tap CloseButton while Dialog blocks raycasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

using MasterData;

public class DialogMissionDescriptionProView : DialogViewBase
{
    /// <summary>
    /// These values index the Panel array, so Panel's elements must follow this order.
    /// </summary>
    private enum PanelType
    {
        Youkai = 0,
        Medal = 1,
        Music = 2,
        Consumable = 3
    }

    [SerializeField]
    private DialogBase Dialog;

    [SerializeField]
    private Button CloseButton;

    /// <summary>
    /// GaugeLengthMin is never assigned and stays 0, so the gauge width runs from 0 up to
    /// GaugeLengthMax.
    /// </summary>
    private readonly float GaugeLengthMax = 586f;
    private readonly float GaugeLengthMin;

    [SerializeField]
    private Text MissionTitle;
    [SerializeField]
    private Text MissionDescription;
    [SerializeField]
    private RectTransform Gauge;
    [SerializeField]
    private Text ProgressNum;

    [SerializeField]
    private ArtistYoukaiCardController YoukaiCardController;
    [SerializeField]
    private Text YoukaiCardName;

    [SerializeField]
    private YoukaiMedalIconController MedalController;
    [SerializeField]
    private Text MedalName;

    [SerializeField]
    private Image ConsumeItemImage;
    [SerializeField]
    private Text ItemNameAndNum;

    [SerializeField]
    private Image MusicTitleImage;
    /// <summary>
    /// Reference sprites per difficulty, indexed by difficulty minus one; MusicDifficultyImageList
    /// holds the target images, one slot per music score shown.
    /// </summary>
    [SerializeField]
    private Image[] MusicDifficultyImageRefList;
    [SerializeField]
    private Image[] MusicDifficultyImageList;

    [SerializeField]
    private GameObject[] Panel;
    [SerializeField]
    private GameObject AchievementIcon;
    [SerializeField]
    private Image DescriptionAchievementIcon;

#region Public

    public void Init(MissionState missionState, int conditionalCount, int conditionalNum, MasterData.Mission missionData,System.Action callbackOnClickNo) {
		
		PressNoCallback = callbackOnClickNo;

        //▼タイトルと説明文の設定
        MissionDescriptionController descriptionController = new MissionDescriptionController();
        descriptionController.SetDescriptionText(missionData);
        MissionTitle.text = descriptionController.Title;
        // Resizes the title rect to the text's preferred width so the rect matches the text.
        MissionTitle.rectTransform.sizeDelta = new Vector2(MissionTitle.preferredWidth, MissionTitle.rectTransform.sizeDelta.y);

        int missionType = missionData.Condition();
        bool enableLimitIcon = missionType == 10;
        bool enableAchievementIcon = missionType == 9;
        bool enableAnyAchievementIcon = enableLimitIcon || enableAchievementIcon;

        AchievementIcon.SetActive(enableAnyAchievementIcon);

        MissionDescription.text = descriptionController.Description;

        // The leading full-width space leaves room for the icon, and the icon then moves left by
        // half the preferred width of the padded text.
        if (enableAchievementIcon)
        {
            //アチーブメントの場合
            MissionDescription.text = "　" + MissionDescription.text;
            Vector3 descriptionPos = DescriptionAchievementIcon.rectTransform.localPosition;
            descriptionPos.x -= MissionDescription.preferredWidth / 2;
            DescriptionAchievementIcon.rectTransform.localPosition = descriptionPos;
            DescriptionAchievementIcon.gameObject.SetActive(true);
        }
        else if (enableLimitIcon)
        {
            //リミテッドスペシャルチェック
            //▼アイコン以外の説明文の1行目を2行目に移動させる
            string tmpstr = MissionDescription.text.Replace("\n", "\n　");

            //説明文欄を上に移動させる
            Vector3 descriptionPos = DescriptionAchievementIcon.rectTransform.localPosition;
            // This uses the original text's height, because the indented copy has not been
            // assigned yet.
            descriptionPos.y -= MissionDescription.preferredHeight/3;

            //▼1行目を削除する
            int index = tmpstr.IndexOf("\n");
            // Drops everything up to and including the first line break; if there is no break,
            // IndexOf returns -1 and Substring(0) keeps the whole string. The short text is
            // assigned only so that preferredWidth measures it, and the full indented text is put
            // back right after.
            string str = tmpstr.Substring(index + 1);
            MissionDescription.text = str;

            descriptionPos.x -= MissionDescription.preferredWidth / 2;
            DescriptionAchievementIcon.rectTransform.localPosition = descriptionPos;
            MissionDescription.text = tmpstr;
            DescriptionAchievementIcon.gameObject.SetActive(true);
        }

        // The count and gauge are set only for these two states; in any other state they keep what
        // they showed before. Example: 3 of 10 gives a percent of 0.3 and a width of 0 + 586 × 0.3
        // = 175.8.
        if( missionState == MissionState.Progress || missionState == MissionState.Received ){
			//▼進捗のゲージと数字の設定
			ProgressNum.text = conditionalCount.ToString() + "/" + conditionalNum.ToString();
			float gaugeLength = 0f;

			// With a zero count the division is skipped and the gauge stays at GaugeLengthMin.
			if (conditionalCount > 0) {
				float percent = (float)conditionalCount / (float)conditionalNum;
				gaugeLength = (GaugeLengthMax - GaugeLengthMin) * percent;
			}
			Vector2 size = Gauge.sizeDelta;
			size.x = GaugeLengthMin + gaugeLength;
			Gauge.sizeDelta = size;
		}

        //▼報酬の設定
        MasterData.Item itemData = Database<MasterData.Item>.Get(missionData.ItemId1());
        // Categories other than the four listed show no reward panel.
        switch (itemData.Category())
        {
            case 3:     //妖怪チップ
                SetYoukai(missionData.ItemId1() , missionData.ItemId2());
                break;

            case 4:     //メダル
                SetYoukaiMedal(missionData.ItemId1() , missionData.ItemCount1());
                break;

            case 6:     //楽曲チケット
                {
                    // Both reward slots are passed; SetMusicTitle skips any id that has no item
                    // record.
                    List<int> itemIdList = new List<int>() { missionData.ItemId1(), missionData.ItemId2() };
                    List<int> itemCountList = new List<int>() { missionData.ItemCount1(), missionData.ItemCount2() };

                    SetMusicTitle(itemIdList, itemCountList);
                    break;
                }

            case 2:     //消費アイテム(その他)
                SetConsumeItem( missionData.ItemId1(), missionData.ItemCount1());
                break;
        }
    }

    //妖怪
    private void SetYoukai( int itemID ,int itemNum ){
        // The item record supplies the youkai id, which is used for both the card and the name
        // label.
        Panel[(int)PanelType.Youkai].SetActive(true);

        var itemData = Database<MasterData.Item>.Get(itemID);
        int youkaiID = itemData.YoukaiId();

        YoukaiCardController.Init(youkaiID, 0, true, false);
        YoukaiCardName.text = Database<MasterData.Youkai>.Get(itemData.YoukaiId()).Name();
    }

    //妖怪メダル
    private void SetYoukaiMedal( int itemID ,int itemNum ){
        Panel[(int)PanelType.Medal].SetActive(true);

        var itemData = Database<MasterData.Item>.Get(itemID);

        MedalController.gameObject.SetActive(true);
        // The medal setup runs as a coroutine owned by this view, so it stops if this view is
        // disabled or destroyed.
        StartCoroutine(MedalController.Init(itemID, true));

        MedalName.text = Database<MasterData.Medal>.Get(itemData.MedalId()).Name();
    }

    //楽曲チケット 1枚の場合は itemIdList,itemNum の要素は必ず1つ
    private void SetMusicTitle(List<int> itemIdList , List<int> itemNums ){
        Panel[(int)PanelType.Music].SetActive(true);

        List<int> musicScoreIDList = new List<int>();

        int musicScoreID = 0;
        // Each id that has an item record adds its music score id, in order, so the first valid id
        // supplies the title image.
        for (int i = 0; i < itemIdList.Count; ++i)
        {
            MasterData.Item itemData = ItemDatabase.GetDataFromID(itemIdList[i]);
            if (itemData == null)
            {
                continue;
            }
            musicScoreID = itemData.MusicScoreId();
            musicScoreIDList.Add(musicScoreID);
        }

        // If no id is valid, nothing is loaded and the panel keeps its default images.
        if (musicScoreIDList.Count > 0)
        {
            StartCoroutine(LoadMusicTitleIcon(musicScoreIDList));
        }
    }

    //消費アイテム その他アイテム(主にニャンチュールを想定)
    private void SetConsumeItem( int itemId , int itemCount ){
        Panel[(int)PanelType.Consumable].SetActive(true);

        MasterData.Item itemData = Database<MasterData.Item>.Get(itemId);

        // The sprite is read without waiting for the item icon atlas, so that atlas has to be
        // loaded already.
        ConsumeItemImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, Database<MasterData.Item>.Get(itemId).ItemIcon());
        ItemNameAndNum.text = itemData.Name() + " X " + itemCount.ToString();
    }

    //楽曲タイトル画像の取得
    private IEnumerator LoadMusicTitleIcon(List<int> musicScoreIDList)
    {
        // Checks once per frame until the music title atlas is ready.
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MusicTitle);
        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MusicTitle))
        {
            yield return 0;
        }

        // The title comes only from the first score, following it to its music and then to that
        // music's detail record.
        MasterData.MusicDetail musicDetailData = Database<MasterData.MusicDetail>.Get(Database<MasterData.Music>.Get(Database<MasterData.MusicScore>.Get(musicScoreIDList[0]).MusicId()).DetailId());

        MusicTitleImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, musicDetailData.TitleSpriteName());
        MusicTitleImage.SetNativeSize();

        //▼楽曲の難易度アイコン
        for (int difficultyCount = 0; difficultyCount < musicScoreIDList.Count; ++difficultyCount)
        {
            MasterData.MusicScore musicScoreData = Database<MasterData.MusicScore>.Get(musicScoreIDList[difficultyCount]);
            int difficulty = musicScoreData.Difficulty();

            // Slot i shows the difficulty of score i, and difficulty d uses reference image d − 1.
            // Example: scores with difficulties 2 and 4 copy reference sprites 1 and 3 into slots
            // 0 and 1.
            if (MusicDifficultyImageList[difficultyCount] != null && MusicDifficultyImageRefList[difficulty - 1] != null)
            {
                MusicDifficultyImageList[difficultyCount].sprite = MusicDifficultyImageRefList[difficulty - 1].sprite;
            }
        }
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
