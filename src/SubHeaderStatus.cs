/*
 * Refreshes the sub-header for a given sub title. ChangeUI first clears the area title image and
 * resets the achievement controller's stage count. Only in live battle mode does it then show the
 * matching sub title image, the area title (filled by a coroutine run on GameManager) and the
 * achievement controller. In other modes the area title and the achievement controller are hidden
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubHeaderStatus : MonoBehaviour
{
    [SerializeField]
    private StageSelectHeaderStatus AreaNameImage;
    [SerializeField]
    private StageSelectAchieveController AchieveController;
    [SerializeField]
    private Image StageSelectNameImage;
    [SerializeField]
    private Image MusicSelectNameImage;
    [SerializeField]
    private Image UnitSelectNameImage;

    internal void ChangeUI(HeaderStatus.SubTitle subTitle)
    {
        InitSubUI();
        SetCurrentSubUI(subTitle);
    }

    internal void InitSubUI()
    {
        AreaNameImage.SetActiveFalseUI();
        AchieveController.ResetStageNum();
    }

    private void SetCurrentSubUI(HeaderStatus.SubTitle subTitle)
    {
        if (Singleton<GameManager>.Instance.IsLiveBattleMode())
        {
            SetActiveSubTitle(subTitle);
            AreaNameImage.gameObject.SetActive(true);
            Singleton<GameManager>.Instance.StartCoroutine(AreaNameImage.SetCurrentAreaUI());
            AchieveController.gameObject.SetActive(true);
            AchieveController.Init();
        }
        else
        {
            // This branch leaves the three sub title images unchanged.
            AreaNameImage.gameObject.SetActive(false);
            AchieveController.gameObject.SetActive(false);
        }

    }

    private void SetActiveSubTitle(HeaderStatus.SubTitle subTitle)
    {
        // Exactly one of the three name images is shown per known sub title; any other value
        // leaves all three as they were.
        if(subTitle == HeaderStatus.SubTitle.MusicSelect)
        {
            MusicSelectNameImage.gameObject.SetActive(true);
            StageSelectNameImage.gameObject.SetActive(false);
            UnitSelectNameImage.gameObject.SetActive(false);
        }
        else if(subTitle == HeaderStatus.SubTitle.StageInfo)
        {
            MusicSelectNameImage.gameObject.SetActive(false);
            StageSelectNameImage.gameObject.SetActive(true);
            UnitSelectNameImage.gameObject.SetActive(false);
        }
        else if (subTitle == HeaderStatus.SubTitle.UnitSelect)
        {
            MusicSelectNameImage.gameObject.SetActive(false);
            StageSelectNameImage.gameObject.SetActive(false);
            UnitSelectNameImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the serialized controller itself, so callers act on the same instance this header
    /// shows.
    /// </summary>
    public StageSelectAchieveController GetStageSelectAchieve()
    {
        return AchieveController;
    }
}
