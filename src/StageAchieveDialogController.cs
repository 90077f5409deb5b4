/*
 * Shows a dialog listing the current stage's three achievement conditions, with each condition's
 * mask mirroring the caller's mask objects. StartDialog loads the prefab from Resources,
 * instantiates it and starts the open coroutine; the caller then calls Init with its mask list to
 * fill the texts and masks. While the dialog blocks raycasts, the back key is routed through the
 * close button. OnCloseDialog destroys the object once the close coroutine finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageAchieveDialogController : MonoBehaviour
{
    /// <summary>
    /// Values 0 to 2 match the loop index in Init and pick which condition and parameter pair of
    /// the stage's achievement record is read.
    /// </summary>
    enum Achieve
    {
        Condition1,
        Condition2,
        Condition3,
    }
    private static readonly string PrefabPath = "Prefabs/StageSelect/Dialog/StageAchieveDialog";

    [SerializeField]
    public DialogBase Dialog;
    [SerializeField]
    List<GameObject> StageAchieveMaskList;
    [SerializeField]
    private List<Text> AchieveTextList;

    [SerializeField]
    UnityEngine.UI.Button CloseButton;

    public static StageAchieveDialogController StartDialog()
    {
        GameObject prefabRes = Resources.Load(PrefabPath) as GameObject;
        GameObject clone = Instantiate(prefabRes) as GameObject;
        StageAchieveDialogController instance = clone.GetComponent<StageAchieveDialogController>();
        // Opening runs as a coroutine on the new instance, so this returns before the open
        // animation ends.
        instance.StartCoroutine(instance.Dialog.Open());

        return instance;
    }

    private readonly string TextKey = "STAGE_ACHIEVE_";

    public void Init(List<GameObject> dataList)
    {

        //現在選択されているステージの達成条件を表示

        int currentStageID = Singleton<UserDataManager>.Instance.GetCurrentStageID();
        MasterData.Stage stage = StageDatabase.GetDataFromID(currentStageID);
        MasterData.StageAchieve stageAchieveData = StageAchieveDatabase.GetDataFromID(stage.AchievementId());
        // The caller's list sets the count, so both serialized lists need at least as many
        // entries. Indexes above 2 match no enum value and keep condition 0 and parameter 0.
        for (int i = 0; i < dataList.Count; i++)
        {
            // Each mask copies the active state of the caller's object at the same index.
            bool isMask = dataList[i].activeSelf;
            StageAchieveMaskList[i].SetActive(isMask);

            int condition = 0;
            int parameter = 0;

            if (i == (int)Achieve.Condition1)
            {
                condition = stageAchieveData.Condition1();
                parameter = stageAchieveData.ConditionParameter1();
            }
            else if (i == (int)Achieve.Condition2)
            {
                condition = stageAchieveData.Condition2();
                parameter = stageAchieveData.ConditionParameter2();
            }
            else if (i == (int)Achieve.Condition3)
            {
                condition = stageAchieveData.Condition3();
                parameter = stageAchieveData.ConditionParameter3();
            }
            // For example, condition 2 gives the key "STAGE_ACHIEVE_2".
            string key2 = TextKey + condition;

            string param = null;
            // Condition 1 treats the parameter as a Youkai ID and inserts that record's name.
            // Other conditions insert the number as text, so 3000 becomes "3000".
            if(condition == 1)
            {
                param = YoukaiDatabase.GetDataFromID(parameter).Name();

            }
            else
            {
                param = parameter.ToString();
            }
        
            AchieveTextList[i].text = TextDatabase.Get(key2, param.ToString());
        }
    }

    //BackKeyイベント時
    public void Update()
    {
        if (cTouchUtil.IsBackKeyDown())
        {
            if (Dialog.IsBlocksRaycasts())
            {
                // Emulating a tap sends the back key through the same handler as pressing the
                // close button.
                cTouchUtil.EmulateTapButton(CloseButton);
            }
        }
    }

    public void OnCloseDialog()
    {
        // The object is destroyed only in the completion callback, so it stays alive until the
        // close coroutine ends.
        StartCoroutine(Dialog.Close(() =>
        {
            Destroy(gameObject);
        }
        ));
    }

}
