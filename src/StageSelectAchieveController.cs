/*
 * Draws one stage-select icon from master and user data: the stage number as one or two digit
 * sprites or a secret marker, the Normal/Boss/Secret label, the base sprite and the three
 * achievement masks. Init(int) takes a stage ID, and Init() uses the user's current stage; both
 * follow the same steps. InitStageSelect only refreshes the fixed sprites and the number, and it
 * also picks the secret sprite from the user stage state. Every sprite comes from the StageSelect
 * atlas category. ResetStageNum clears the sprites. OnAchievement opens the achievement dialog and
 * passes the mask list, so the dialog copies whatever masks the last Init set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectAchieveController : MonoBehaviour
{
    /// <summary>
    /// The first three values index StageAchieveMaskList in the order of the stage's three
    /// achievement flags.
    /// </summary>
    enum AchieveNumber
    {
        Achieve1,
        Achieve2,
        Achieve3,
        Max
    }

    internal enum Digit
    {
        Digit1,
        Digit10
    }

    /// <summary>
    /// The values index StageTypeObjList, so that list must be ordered Normal, Boss, Secret.
    /// </summary>
    internal enum StageType
    {
        Normal,
        Boss,
        Secret
    }

    /// <summary>
    /// Entry i names the sprite for digit i, so a digit value indexes this array directly.
    /// </summary>
    private readonly string[] StageNumSpriteNameList = new string[] { "text_number_stageselect_00" , "text_number_stageselect_01", "text_number_stageselect_02",
            "text_number_stageselect_03", "text_number_stageselect_04", "text_number_stageselect_05",
            "text_number_stageselect_06", "text_number_stageselect_07","text_number_stageselect_08",
            "text_number_stageselect_09"
    };

    /// <summary>
    /// Entry i is assigned to ImageList[i] by each Init, so ImageList must have no more than these
    /// 11 entries.
    /// </summary>
    private readonly string[] SpriteNameList = new string[]
    {
        //数達成時
            "Icon_StageAchievement_ON",
            //数未達成時
            "Icon_StageAchievement_OFF",

            //曲達成時
            "Icon_StageAchievement_ON",
            //曲未達成時
            "Icon_StageAchievement_OFF",

            //得点達成時
            "Icon_StageAchievement_ON",
            //得点未達成時
            "Icon_StageAchievement_OFF",

             "base_stage_number",

            "text_STAGE_s",

            "text_BOSS",

            "text_SECRET",
            //数達成時
            "Icon_StageAchievement_ON",

    };

    /// <summary>
    /// Indexed by stage category minus 1. For example, category 2 reads index 1,
    /// "base_stage_number_Boss", and category 3 reads the Secret base. Categories outside 1 to 6
    /// fall outside the array.
    /// </summary>
    private readonly string[] BaseSpriteNameList = new string[] {
        "base_stage_number",
        "base_stage_number_Boss",
        "base_stage_number_Secret",
        "base_stage_number",
        "base_stage_number",
        "base_stage_number"
    };

    /// <summary>
    /// Used alone for one-digit numbers and for the secret marker, while the two-digit images are
    /// hidden.
    /// </summary>
    [SerializeField]
    Image ImageStageNum;

    /// <summary>
    /// Element 0 shows the ones digit and element 1 the tens digit.
    /// </summary>
    [SerializeField]
    private List<Image> ImageStageNumList;

    [SerializeField]
    private List<GameObject> StageTypeObjList;

    [SerializeField]
    Image StageBaseImage;
    [SerializeField]
    List<GameObject> StageAchieveMaskList;

    [SerializeField]
    private List<Image> ImageList;

    StageAchieveDialogController StageAchieveDialog;

    private readonly string StageNumSecret = "text_number_stageselect_secret";
    /// <summary>
    /// Chosen by InitStageSelect only, when the user stage state is 2. The other paths always use
    /// StageNumSecret.
    /// </summary>
    private readonly string StageNumSecretNo = "text_number_stageselect_secret_no";

    /// <summary>
    /// Sets up every part of the icon for the given stage ID, reading that stage's master record
    /// and user record.
    /// </summary>
    internal void Init(int stageId)
    {
        for (int i = 0; i < ImageList.Count; i++)
        {
            ImageList[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, SpriteNameList[i]);
        }


        //現在のステージをMasterDataで取得
        int stageId1 = stageId;
        MasterData.Stage stage = Database<MasterData.Stage>.Get(stageId1);
        //最終ボスベース表示用有無
        int stageCategory = stage.Category();
        int displayStageId = stage.DisplayStageId();

        //秘密の場合
        if (stageCategory == (int)MasterDataDefineLabel.StageCategory.SECRET)
        {   //ステージ数非表示
            foreach (Image imageStageNumChild in ImageStageNumList)
            {
                imageStageNumChild.gameObject.SetActive(false);
            }
            ImageStageNum.gameObject.SetActive(true);
            ImageStageNum.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSecret);
        }
        else if (displayStageId < 10)
        {
            foreach (Image imageStageNumChild in ImageStageNumList)
            {
                imageStageNumChild.gameObject.SetActive(false);
            }
            ImageStageNum.gameObject.SetActive(true);
            ImageStageNum.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSpriteNameList[displayStageId]);
        }
        else
        {
            foreach (Image imageStageNumChild in ImageStageNumList)
            {
                imageStageNumChild.gameObject.SetActive(true);
            }
            ImageStageNum.gameObject.SetActive(false);
            // For two-digit IDs, 10 to 99, 25 gives index 25 % 10 = 5 for the ones image and 25 /
            // 10 = 2 for the tens image.
            ImageStageNumList[0].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSpriteNameList[displayStageId % 10]);
            ImageStageNumList[1].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSpriteNameList[displayStageId / 10]);
        }

        // All type objects are hidden first so exactly one ends up active. Any category other than
        // Boss or Secret shows the Normal label.
        foreach (var stageTypeObj in StageTypeObjList)
        {
            stageTypeObj.SetActive(false);
        }
        switch (stageCategory)
        {
            case (int)MasterDataDefineLabel.StageCategory.BOSS:
                StageTypeObjList[(int)StageType.Boss].SetActive(true);
                break;
            case (int)MasterDataDefineLabel.StageCategory.SECRET:
                StageTypeObjList[(int)StageType.Secret].SetActive(true);
                break;
            default:
                StageTypeObjList[(int)StageType.Normal].SetActive(true);
                break;
        }
        //ステージ台座表示切り替え
        StageBaseImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, BaseSpriteNameList[stageCategory - 1]);
        //ボス　CategoryID==2
        //秘密　CategoryID==3


        UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(stageId);

        // When the user has no record for this stage, the masks keep their previous active state.
        if (userStage != null)
        {
            // A mask is shown while its achievement flag is 0, which means not achieved.
            StageAchieveMaskList[(int)AchieveNumber.Achieve1].SetActive(userStage.is_achieved_1 == 0);
            StageAchieveMaskList[(int)AchieveNumber.Achieve2].SetActive(userStage.is_achieved_2 == 0);
            StageAchieveMaskList[(int)AchieveNumber.Achieve3].SetActive(userStage.is_achieved_3 == 0);
        }
    }

    /// <summary>
    /// Same steps as Init(int), but the current stage ID from UserDataManager is used for both the
    /// master record and the user record.
    /// </summary>
    internal void Init()
    {
        for (int i = 0; i < ImageList.Count; i++)
        {
            ImageList[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, SpriteNameList[i]);
        }


        //現在のステージをMasterDataで取得
        int stageId = Singleton<UserDataManager>.Instance.GetCurrentStageID();
        MasterData.Stage stage = Database<MasterData.Stage>.Get(stageId);
        //最終ボスベース表示用有無
        int stageCategory = stage.Category();
        int displayStageId = stage.DisplayStageId();

        //秘密の場合
        if (stageCategory == (int)MasterDataDefineLabel.StageCategory.SECRET)
        {   //ステージ数非表示
            foreach (Image imageStageNumChild in ImageStageNumList)
            {
                imageStageNumChild.gameObject.SetActive(false);
            }
            ImageStageNum.gameObject.SetActive(true);
            ImageStageNum.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSecret);
        }
        else if (displayStageId < 10)
        {
            foreach (Image imageStageNumChild in ImageStageNumList)
            {
                imageStageNumChild.gameObject.SetActive(false);
            }
            ImageStageNum.gameObject.SetActive(true);
            ImageStageNum.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSpriteNameList[displayStageId]);
        }
        else
        {
            foreach (Image imageStageNumChild in ImageStageNumList)
            {
                imageStageNumChild.gameObject.SetActive(true);
            }
            ImageStageNum.gameObject.SetActive(false);
            ImageStageNumList[0].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSpriteNameList[displayStageId % 10]);
            ImageStageNumList[1].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSpriteNameList[displayStageId / 10]);
        }

        foreach (var stageTypeObj in StageTypeObjList)
        {
            stageTypeObj.SetActive(false);
        }
        switch (stageCategory)
        {
            case (int)MasterDataDefineLabel.StageCategory.BOSS:
                StageTypeObjList[(int)StageType.Boss].SetActive(true);
                break;
            case (int)MasterDataDefineLabel.StageCategory.SECRET:
                StageTypeObjList[(int)StageType.Secret].SetActive(true);
                break;
            default:
                StageTypeObjList[(int)StageType.Normal].SetActive(true);
                break;
        }
        //ステージ台座表示切り替え
        StageBaseImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, BaseSpriteNameList[stageCategory - 1]);
        //ボス　CategoryID==2
        //秘密　CategoryID==3


        UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(Singleton<UserDataManager>.Instance.GetCurrentStageID());

        if (userStage != null)
        {
            StageAchieveMaskList[(int)AchieveNumber.Achieve1].SetActive(userStage.is_achieved_1 == 0);
            StageAchieveMaskList[(int)AchieveNumber.Achieve2].SetActive(userStage.is_achieved_2 == 0);
            StageAchieveMaskList[(int)AchieveNumber.Achieve3].SetActive(userStage.is_achieved_3 == 0);
        }
    }

    /// <summary>
    /// Touches only the fixed sprites and the number. The type labels, the base sprite and the
    /// masks are left as they were.
    /// </summary>
    internal void InitStageSelect(UserStage stageData)
    {
        for (int i = 0; i < ImageList.Count; i++)
        {
            ImageList[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, SpriteNameList[i]);
        }


        //現在のステージをMasterDataで取得
        int stageId = stageData.stage_id;
        MasterData.Stage stage = Database<MasterData.Stage>.Get(stageId);
        int displayStageId = stage.DisplayStageId();

        //秘密の場合
        if (stage.Category() == (int)MasterDataDefineLabel.StageCategory.SECRET)
        {   //ステージ数非表示
            foreach (Image imageStageNumChild in ImageStageNumList)
            {
                imageStageNumChild.gameObject.SetActive(false);
            }
            ImageStageNum.gameObject.SetActive(true);
            // A state of 2 selects the alternate secret sprite.
            string name = stageData.state == 2 ? StageNumSecretNo : StageNumSecret;
            ImageStageNum.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, name);
        }
        else if (displayStageId < 10)
        {
            foreach (Image imageStageNumChild in ImageStageNumList)
            {
                imageStageNumChild.gameObject.SetActive(false);
            }
            ImageStageNum.gameObject.SetActive(true);
            ImageStageNum.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSpriteNameList[displayStageId]);
        }
        else
        {
            foreach (Image imageStageNumChild in ImageStageNumList)
            {
                imageStageNumChild.gameObject.SetActive(true);
            }
            ImageStageNum.gameObject.SetActive(false);
            ImageStageNumList[0].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSpriteNameList[displayStageId % 10]);
            ImageStageNumList[1].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, StageNumSpriteNameList[displayStageId / 10]);
        }
    }

    /// <summary>
    /// Sprites are cleared, but active states are left as they are, so an Init call is needed
    /// before the icon is shown again.
    /// </summary>
    internal void ResetStageNum()
    {
        ImageStageNum.sprite = null;
        for (int i = 0; i < ImageStageNumList.Count; i++)
        {
            ImageStageNumList[i].sprite = null;
        }

        for (int i = 0; i < ImageList.Count; i++)
        {
            ImageList[i].sprite = null;
        }
    }

    /// <summary>
    /// A tap is ignored during multi-touch. The dialog reads the masks' active states, so an Init
    /// must have set them first.
    /// </summary>
    public void OnAchievement(int index)
    {
        if (IsTapBan())
        {
            return;
        }

        StageAchieveDialog = StageAchieveDialogController.StartDialog();
        StageAchieveDialog.Init(StageAchieveMaskList);
    }

    public bool IsShowDialog()
    {
        // The dialog destroys its own object on close, and Unity's overloaded equality makes a
        // destroyed object compare equal to null, so this turns false after closing.
        return StageAchieveDialog != null;
    }

    public bool IsTapBan()
    {
        // Two or more simultaneous touches block the tap.
        if (Input.touchCount > 1)
        {
            return true;
        }

        return false;
    }
}
