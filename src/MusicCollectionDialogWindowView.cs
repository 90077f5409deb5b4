/*
 * Fills the music collection dialog in one of two modes. Achievement mode shows a title sprite
 * from the atlas, one difficulty image and the score as the message. Mission mode shows the title
 * as plain text. Either way, the callback becomes the view's yes-button action.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MusicCollectionDialogWindowView
/// </summary>
public class MusicCollectionDialogWindowView : DialogViewBase
{
    #region Inspector
    [SerializeField]
    private Image MusicTitleImage = null;
    [SerializeField]
    private Image[] MusicDifficultyImageList = null; 
    [SerializeField]
    private GameObject AchievePanel = null;
    [SerializeField]
    private GameObject MissionPanel = null;
    [SerializeField]
    private Text MissionText = null;
    #endregion

    /// <summary>
    /// ダイアログの初期化
    /// </summary>
    /// <param name="titleName"></param>
    /// <param name="difficulty"></param>
    /// <param name="score"></param>
    /// <param name="callbackOnClickYes"></param>
    /// <param name="isMission"></param>
    public void Init(string titleName, int difficulty, int score, System.Action callbackOnClickYes, bool isMission = false)
    {
        // ミッションかアチーブ表示どちらか
        AchievePanel.SetActive(!isMission);
        // Exactly one of the two panels is active, chosen by isMission.
        MissionPanel.SetActive(isMission);

        // アチーブメント表示
        if (!isMission)
        {
            MusicTitleImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, titleName);
            // The image is resized to match the looked-up sprite.
            MusicTitleImage.SetNativeSize();

            for (int i = 0; i < MusicDifficultyImageList.Length; i++)
            {
                if (MusicDifficultyImageList[i] != null)
                {
                    // difficulty is 1-based: difficulty 2 shows the image at index 1 and hides the
                    // rest. Null entries are skipped, and a value outside the array's range hides
                    // every image.
                    MusicDifficultyImageList[i].gameObject.SetActive(i == difficulty - 1);
                }
            }
            SetMessage(score.ToString());
        }
        // ミッション表示
        else
        {
            MissionText.text = titleName;
        }
        PressYesCallback = callbackOnClickYes;
    }

}
