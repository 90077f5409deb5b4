/*
 * Builds the home screen's progress summary as five gauges: S-rank conditions met, stages cleared,
 * stage achievements, songs owned and medals owned. Each gauge is shown as a current/max text, a
 * bar width and a clear icon. Init reads user data and master tables through the count helpers,
 * then passes each pair to SetStatusBar, which calls SetStatusText for the label and ratio. Two
 * buttons show the S-rank and achievement totals, and they appear only once the user has at least
 * one of either. SetStatusPanel flips the panel and button masks together, starting from the
 * hidden state that Init sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using MasterData;

public class HomeStatusController : MonoBehaviour
{
    // 固定値.
    private const int ProgressBarSize = 246;
    // 自社保有Ｓランク進捗UIリソース.
    [SerializeField]
    private Text SRankProgressText;
    [SerializeField]
    private RectTransform SRankProgressGaugeBar;
    [SerializeField]
    private GameObject SRankClearIcon;
    // 道中進捗UIリソース.
    [SerializeField]
    private Text StageProgressText;
    [SerializeField]
    private RectTransform StageProgressGaugeBar;
    [SerializeField]
    private GameObject StageClearIcon;
    // 報酬獲得数進捗UIリソース.
    [SerializeField]
    private Text StageAchieveCountText;
    [SerializeField]
    private RectTransform StageAchieveCountGaugeBar;
    [SerializeField]
    private GameObject StageAchieveClearIcon;
    // 保有楽曲数進捗UIリソース.
    [SerializeField]
    private Text HaveMusicCountText;
    [SerializeField]
    private RectTransform HaveMusicCountGaugeBar;
    [SerializeField]
    private GameObject HaveMusicCountClearIcon;
    // 保有メダル数進捗UIリソース.
    [SerializeField]
    private Text HaveMedalCountText;
    [SerializeField]
    private RectTransform HaveMedalCountGaugeBar;
    [SerializeField]
    private GameObject HaveMedalClearIcon;
    // ステータスパネル.
    [SerializeField]
    private GameObject RootObj;
    [SerializeField]
    private GameObject StatusPanel;
    [SerializeField]
    private GameObject RankButtonObj;
    [SerializeField]
    private Image RankButtonMask;
    [SerializeField]
    private Text RankButtonText;
    [SerializeField]
    private GameObject AchieveButtonObj;
    [SerializeField]
    private Image AchieveButtonMask;
    [SerializeField]
    private Text AchieveButtonText;
    /// <summary>
    /// Tracks the panel's visibility; Init resets it to hidden and SetStatusPanel toggles it.
    /// </summary>
    private bool IsStatusPanelShow;

    public void Init()
    {
        IsStatusPanelShow = false;
        StatusPanel.SetActive(IsStatusPanelShow);
        // ユーザデータ取得.
        List<UserStage> userStageList = UserDataManager.Instance.GetUserStageList();
        // 自社曲Ｓランク数を算出.
        int userSRankCount = GetUserSRankCount();
        int allSRankCount = GetAllSRankCount();
        // 道中達成累計数を算出.
        int userStageAchieveCount = GetUserStageAchieveCount(userStageList);
        // Each stage carries three achievement flags (is_achieved_1 to 3), so the maximum is three
        // per counted stage; for example, 20 stages give 60.
        int allStageAchieveCount = 3 * GetAllStageCount();
        // ステータス表示有無判定.
        bool isDisplayStatus = (userStageAchieveCount > 0) || (userSRankCount > 0);
        RankButtonObj.SetActive(isDisplayStatus);
        AchieveButtonObj.SetActive(isDisplayStatus);
        // SetStatusText is reused here only for the "current/max" label; its returned ratio is
        // discarded.
        SetStatusText(userSRankCount, allSRankCount, RankButtonText);
        SetStatusText(userStageAchieveCount, allStageAchieveCount, AchieveButtonText);

        // 自社保有Ｓランク進捗反映.
        SetStatusBar(userSRankCount, allSRankCount, SRankProgressText, SRankProgressGaugeBar, SRankClearIcon);
        // 道中クリアー数進捗反映.
        SetStatusBar(GetUserClaerStageCount(userStageList), GetAllStageCount(), StageProgressText, StageProgressGaugeBar, StageClearIcon);
        // 道中達成累計数進捗反映.
        SetStatusBar(userStageAchieveCount, allStageAchieveCount, StageAchieveCountText, StageAchieveCountGaugeBar, StageAchieveClearIcon);
        // 保有楽曲数進捗反映.
        SetStatusBar(GetUserMusicCount(), GetAllMusicCount(), HaveMusicCountText, HaveMusicCountGaugeBar, HaveMusicCountClearIcon);
        // 保有メダル数進捗反映.
        SetStatusBar(GetUserMedalCount(), GetAllMedalCount(), HaveMedalCountText, HaveMedalCountGaugeBar, HaveMedalClearIcon);
    }
    /// <summary>
    /// 進捗バー反映.
    /// </summary>
    private void SetStatusBar( int currentValue,
                                    int maxValue,
                                    Text uiText,
                                    RectTransform barTransform,
                                    GameObject clearIcon)
    {
        // The ratio is not clamped, so a current value above max makes the bar wider than
        // ProgressBarSize and still shows the icon. For example, 30 of 40 gives 0.75, a width of
        // 184.5 and no icon.
        float per = SetStatusText( currentValue, maxValue, uiText );
        barTransform.sizeDelta = new Vector2( per * ProgressBarSize, barTransform.sizeDelta.y );
        clearIcon.SetActive( ( per >= 1.0f ) ) ;
    }
    private float SetStatusText( int currentValue,
                                int maxValue,
                                Text uiText)
    {
        string sizeStr = string.Empty;
        // This is float division, so a maxValue of 0 yields NaN for 0/0 (icon hidden) or Infinity
        // for a positive count (icon shown) instead of throwing.
        float percentage = ( (float)currentValue / (float)maxValue );
        sizeStr = currentValue.ToString() + "/" + maxValue.ToString();
        uiText.text = sizeStr;
        return percentage;
    }

    // Ｓランク達成数.
    private int GetAllSRankCount()
    {
        // GetUserSRankCount checks three S conditions against every MusicAchieve row, so the
        // maximum is three per row.
        int musicAchieveCount = Database<MusicAchieve>.GetAllList().Count;
        int musicMaxResult = musicAchieveCount * 3;
        return musicMaxResult;
    }
	/// <summary>
	/// Counts, over the user's scored charts that have a result record, how many of the three S
	/// conditions each one meets: high score, max combo and clear count against ConditionS1–S3. A
	/// chart meeting two of them adds 2, and scores without a result are skipped.
	/// </summary>
	private int GetUserSRankCount()
    {
        int musicHighScore = 0;
        int musicMaxCombo = 0;
        int musicClearTime = 0;

        List<UserMusicScore> userMusicScoreList = UserDataManager.Instance.GetUserMusicScoreList();
        for (int i = 0; i < userMusicScoreList.Count; i++)
        {
            UserMusicResult userMusicResultData = UserDataManager.Instance.GetUserMusicResult(userMusicScoreList[i].music_score_id);
            if (userMusicResultData == null)
            {
                continue;
            }

            MusicScore musicScoreData = Database<MusicScore>.Get(userMusicScoreList[i].music_score_id);
            // The thresholds come from the achievement row linked to the chart's music score, not
            // from the user record.
            MusicAchieve musicAchieveData = Database<MusicAchieve>.Get(musicScoreData.MusicAchieveId());

            if (userMusicResultData.high_score >= musicAchieveData.ConditionS1())
            {
                musicHighScore++;
            }

            if (userMusicResultData.max_combo >= musicAchieveData.ConditionS2())
            {
                musicMaxCombo++;
            }

            if (userMusicResultData.clear_times >= musicAchieveData.ConditionS3())
            {
                musicClearTime++;
            }
        }

        return musicHighScore + musicMaxCombo + musicClearTime;
    }

    // 道中数.
    private int GetAllStageCount()
    {
        // Counts master stages except id 9999, which the user-side counts also exclude, so both
        // sides compare the same set.
        int stageNumber = 0;
        List<Stage> stageDataList = StageDatabase.GetAllStageData();

        for (int i = 0; i < stageDataList.Count; i++)
        {
            if (stageDataList [i].Id () != 9999)
            {
                stageNumber++;
            }
        }
        return stageNumber;
    }
    // ユーザーの道中クリア数.
    private int GetUserClaerStageCount( List<UserStage> userStagelist )
    {
        // A stage counts as cleared when its state equals 1; any other state, or stage id 9999, is
        // not counted.
        int stageNumber = 0;

        for (int i = 0; i < userStagelist.Count; i++)
        {
            if(userStagelist[i].state == 1 &&  userStagelist[i].stage_id != 9999)
            {
                stageNumber++;
            }
        }
        return stageNumber;
    }
    // ユーザの道中達成個数.
    private int GetUserStageAchieveCount( List<UserStage> userStagelist )
    {
        // Adds one for each achievement flag equal to 1, so each stage contributes 0 to 3; stage
        // 9999 is skipped to match the maximum derived from GetAllStageCount.
        int achieveCount = 0;

        for ( int i = 0; i < userStagelist.Count; i++ )
        {
            if (userStagelist[i].stage_id != 9999)
            {
                if (userStagelist[i].is_achieved_1 == 1)
                {
                    achieveCount++;
                }

                if (userStagelist[i].is_achieved_2 == 1)
                {
                    achieveCount++;
                }

                if (userStagelist[i].is_achieved_3 == 1)
                {
                    achieveCount++;
                }
            }
        }
        return achieveCount;
    }
    // 楽曲数.
    private int GetAllMusicCount()
    {
        // Counts master songs outside categories 6 and 7, mirroring the filter that
        // GetUserMusicCount applies to owned songs.
        int musicNumber = 0;
        List<Music> musicDataList = MusicDatabase.GetAllMusicData();

        int trainingCategory = 6;
        int collabo2CategoryId = 7;
        for (int i = 0; i < musicDataList.Count; i++)
        {

            int musicCategory = musicDataList [i].Category ();
            //  トレーニングと二期ラジオコラボカテゴリー以外はカウント.
            if (musicCategory != trainingCategory && musicCategory != collabo2CategoryId)
            {
                musicNumber++;
            }
        }
        return musicNumber;
    }
    // ユーザー保持数.
	private int GetUserMusicCount()
    {
        int userMusicCount =  0;
        // Several scores can belong to one song, so seen music ids are kept here and each song is
        // counted at most once.
        List<int> musicIdList = new List<int>();

        List<UserMusicScore> userMusicScoreList = UserDataManager.Instance.GetUserMusicScoreList();
        for (int i = 0; i < userMusicScoreList.Count; i++)
        {
            MusicScore musicScoreData = Database<MusicScore>.Get(userMusicScoreList[i].music_score_id);
            int musicId = musicScoreData.MusicId();
            if (musicIdList.Contains(musicId) == true)
            {
                continue;
            }

            // The id is recorded before the category check, so later scores of an excluded song
            // are also skipped early.
            musicIdList.Add(musicId);
            Music musicData = Database<Music>.Get(musicId);

            //  トレーニングと二期ラジオコラボカテゴリー以外はカウント.
            int trainingCategory = 6;
            int collabo2CategoryId = 7;
            int musicCategory = musicData.Category();
            if (musicCategory != trainingCategory && musicCategory != collabo2CategoryId)
            {
                userMusicCount++;
            }
        }

        return userMusicCount;
    }
    // メダル.
    private int GetAllMedalCount()
    {
        // The total is the row count of the Medal table, with no filtering.
        return Database<Medal>.GetAllList().Count;
    }
    private int GetUserMedalCount()
    {
        // Counts entries in the user's medal list as is, without matching them against the Medal
        // table.
        return UserDataManager.Instance.GetUserMedalList().Count;
    }

    public void SetStatusPanel ()
    {
        // Each call flips visibility, and both button masks follow the panel, so they are active
        // exactly when the panel is.
        IsStatusPanelShow = !IsStatusPanelShow;

        StatusPanel.SetActive( IsStatusPanelShow );
        RankButtonMask.gameObject.SetActive( IsStatusPanelShow );
        AchieveButtonMask.gameObject.SetActive( IsStatusPanelShow );
    }
}
