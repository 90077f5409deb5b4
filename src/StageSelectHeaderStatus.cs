/*
 * Shows the stage-select header's area title image and one of two background objects for an area.
 * ChangeUI initialises the StageSelect atlas category and hides the title, then runs
 * SetCurrentAreaUI. That coroutine waits until the atlas reports ready before picking the title
 * sprite and background by area index. SetAreaUI makes the same pick for a given zero-based index
 * without waiting for the atlas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StageSelectHeaderStatus : MonoBehaviour
{
    private enum BackImageType
    {
        None,
        Small,
        Large
    }

    [SerializeField]
    private Image AreaName;
    [SerializeField]
    private GameObject LargeBackObject;
    [SerializeField]
    private GameObject SmallBackObject;
    /// <summary>
    /// ImageStageTitleNames and BackImages are parallel arrays: index i in each belongs to the same
    /// area. Both have eight entries, so valid indices are 0 to 7.
    /// </summary>
    private readonly string[] ImageStageTitleNames =
    {
        "StageAreaTitle_01",
        "StageAreaTitle_02",
        "StageAreaTitle_03",
        "StageAreaTitle_04",
        "StageAreaTitle_05",
        "StageAreaTitle_06",
        "StageAreaTitle_07",
        "StageAreaTitle_08"
    };
    private readonly BackImageType[] BackImages =
    {
        BackImageType.Small,
        BackImageType.Small,
        BackImageType.Small,
        BackImageType.Small,
        BackImageType.Large,
        BackImageType.Large,
        BackImageType.Large,
        BackImageType.Small
    };


    internal void ChangeUI()
    {
        InitAreaUI();
        // The coroutine is started on the GameManager instance, so it belongs to that object
        // rather than to this one.
        Singleton<GameManager>.Instance.StartCoroutine(SetCurrentAreaUI());
    }

    internal void SetActiveFalseUI()
    {
        AreaName.sprite = null;
        AreaName.gameObject.SetActive(false);
    }

    private void InitAreaUI()
    {
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.StageSelect);
        if (AreaName.gameObject.activeSelf == true)
        {
            AreaName.gameObject.SetActive(false);
        }
    }

    public IEnumerator SetCurrentAreaUI()
    {
        // ロードが終わるまで待つ
        while (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.StageSelect) == false)
        {
            // Yields one frame per check until the StageSelect atlas category is ready.
            yield return 0;
        }
        
        // The user data area ID is one-based; ID 5 gives index 4, the fifth title sprite name and
        // a Large background.
        int areaID = Singleton<UserDataManager>.Instance.GetCurrentAreaID() - 1;
        AreaName.gameObject.SetActive(true);
        AreaName.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, ImageStageTitleNames[areaID]);
        SetActiveBackImage(BackImages[areaID]);

        yield break;
    }

    private void SetActiveBackImage(BackImageType type)
    {
        // BackImageType.None matches neither branch and leaves both background objects as they
        // are.
        if(type == BackImageType.Small)
        {
            LargeBackObject.SetActive(false);
            SmallBackObject.SetActive(true);
        }
        else if(type == BackImageType.Large)
        {
            LargeBackObject.SetActive(true);
            SmallBackObject.SetActive(false);
        }
    }

    public void SetAreaUI(int areaID)
    {
        AreaName.gameObject.SetActive(true);
        AreaName.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.StageSelect, ImageStageTitleNames[areaID]);
        SetActiveBackImage(BackImages[areaID]);
    }


}
