/// <summary>
/// Holds one difficulty's achievement view. Init stores the best score, max combo and clear count,
/// then reads the MusicAchieve record to fill tables of rank thresholds, reward item IDs and reward
/// counts, indexed by AchieveContent and then by Rank C to S. Finally it computes the gauge fill
/// and the reached rank for each content. MusicDetailController builds one per difficulty and reads
/// these arrays for the UI and reward dialogs, so Init must run first; the inner arrays are null
/// until it does. The gauge compares ResultCounterList[i] with RankCounterList[i], so the score,
/// combo, clear order 0, 1, 2 must match AchieveContent.
/// </summary>
public class MusicDetailListData
{
    public int AchievementID;
    /// <summary>
    /// Score, combo and clear count at indices 0, 1 and 2.
    /// </summary>
    public int[] ResultCounterList = new int[3];
    public int[][] RankCounterList = new int[3][];
    public int[][] ItemIDList = new int[3][];
    public int[][] ItemCountList = new int[3][];
    /// <summary>
    /// Each of the four rank tiers owns a quarter of the gauge.
    /// </summary>
    private float GageSeparationValue = 1.0f / 4.0f;
    /// <summary>
    /// Accumulated with += in GetGageFillAmount, starting from the zeros the array gets at
    /// construction.
    /// </summary>
    public float[] GageFillAmount = new float[3];
    /// <summary>
    /// The highest rank index reached per content, or -1 when even tier C is not reached.
    /// </summary>
    public int[] RankValue = new int[3];

    public MusicDetailListData()
    { }

    public void Init(int scoreCount,int comboCount,int clearCount,int achievementID)
    {
        // In the master record, the digit after the rank letter selects the content (1 score, 2
        // combo, 3 clear), as the reads below map them. Score and clear tier C also carry a second
        // digit for up to four rewards in that tier.
        ResultCounterList[0] = scoreCount;
        ResultCounterList[1] = comboCount;
        ResultCounterList[2] = clearCount;
        AchievementID = achievementID;
        var datas = Database<MasterData.MusicAchieve>.Get(achievementID);

        RankCounterList[(int)AchieveContent.Score] = new int[(int)MusicDetailController.Rank.Max];
        RankCounterList[(int)AchieveContent.Score][(int)MusicDetailController.Rank.C] = datas.ConditionC1();
        RankCounterList[(int)AchieveContent.Score][(int)MusicDetailController.Rank.B] = datas.ConditionB1();
        RankCounterList[(int)AchieveContent.Score][(int)MusicDetailController.Rank.A] = datas.ConditionA1();
        RankCounterList[(int)AchieveContent.Score][(int)MusicDetailController.Rank.S] = datas.ConditionS1();

        ItemIDList[(int)AchieveContent.Score] = new int[(int)MusicDetailController.Rank.Max];
        ItemIDList[(int)AchieveContent.Score][(int)MusicDetailController.Rank.C] = datas.ItemIdC11();
        ItemIDList[(int)AchieveContent.Score][(int)MusicDetailController.Rank.B] = datas.ItemIdB11();
        ItemIDList[(int)AchieveContent.Score][(int)MusicDetailController.Rank.A] = datas.ItemIdA11();
        ItemIDList[(int)AchieveContent.Score][(int)MusicDetailController.Rank.S] = datas.ItemIdS11();

        ItemCountList[(int)AchieveContent.Score] = new int[(int)MusicDetailController.Rank.Max];
        // Each score tier's count is the sum of up to four reward counts; SetItemCount applies the
        // rule for which of them are added.
        SetItemCount(datas.ItemCountC11(), datas.ItemCountC12(), datas.ItemCountC13(), datas.ItemCountC14(), AchieveContent.Score, MusicDetailController.Rank.C);
        SetItemCount(datas.ItemCountB11(), datas.ItemCountB12(), datas.ItemCountB13(), datas.ItemCountB14(), AchieveContent.Score, MusicDetailController.Rank.B);
        SetItemCount(datas.ItemCountA11(), datas.ItemCountA12(), datas.ItemCountA13(), datas.ItemCountA14(), AchieveContent.Score, MusicDetailController.Rank.A);
        SetItemCount(datas.ItemCountS11(), datas.ItemCountS12(), datas.ItemCountS13(), datas.ItemCountS14(), AchieveContent.Score, MusicDetailController.Rank.S);

        RankCounterList[(int)AchieveContent.Combo] = new int[(int)MusicDetailController.Rank.Max];
        RankCounterList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.C] = datas.ConditionC2();
        RankCounterList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.B] = datas.ConditionB2();
        RankCounterList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.A] = datas.ConditionA2();
        RankCounterList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.S] = datas.ConditionS2();

        ItemIDList[(int)AchieveContent.Combo] = new int[(int)MusicDetailController.Rank.Max];
        // Combo has one reward per tier, so its IDs and counts are copied directly.
        ItemIDList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.C] = datas.ItemIdC2();
        ItemIDList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.B] = datas.ItemIdB2();
        ItemIDList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.A] = datas.ItemIdA2();
        ItemIDList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.S] = datas.ItemIdS2();

        ItemCountList[(int)AchieveContent.Combo] = new int[(int)MusicDetailController.Rank.Max];
        ItemCountList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.C] = datas.ItemCountC2();
        ItemCountList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.B] = datas.ItemCountB2();
        ItemCountList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.A] = datas.ItemCountA2();
        ItemCountList[(int)AchieveContent.Combo][(int)MusicDetailController.Rank.S] = datas.ItemCountS2();

        RankCounterList[(int)AchieveContent.Clear] = new int[(int)MusicDetailController.Rank.Max];
        RankCounterList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.C] = datas.ConditionC3();
        RankCounterList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.B] = datas.ConditionB3();
        RankCounterList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.A] = datas.ConditionA3();
        RankCounterList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.S] = datas.ConditionS3();

        ItemIDList[(int)AchieveContent.Clear] = new int[(int)MusicDetailController.Rank.Max];
        // Clear tier C uses slot C31 for its main reward. Tiers B, A and S each have a single
        // reward.
        ItemIDList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.C] = datas.ItemIdC31();
        ItemIDList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.B] = datas.ItemIdB3();
        ItemIDList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.A] = datas.ItemIdA3();
        ItemIDList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.S] = datas.ItemIdS3();
        
        ItemCountList[(int)AchieveContent.Clear] = new int[(int)MusicDetailController.Rank.Max];
        ItemCountList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.C] = datas.ItemCountC31();

        // Same chained rule as SetItemCount, but testing for nonzero instead of positive: C33 is
        // added only if C32 was nonzero, and C34 only if C33 was too.
        if (datas.ItemCountC32() != 0)
        {
            ItemCountList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.C] += datas.ItemCountC32();

            if (datas.ItemCountC33() != 0)
            {
                ItemCountList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.C] += datas.ItemCountC33();

                if (datas.ItemCountC34() != 0)
                {
                    ItemCountList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.C] += datas.ItemCountC34();
                }
            }
        }
        ItemCountList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.B] = datas.ItemCountB3();
        ItemCountList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.A] = datas.ItemCountA3();
        ItemCountList[(int)AchieveContent.Clear][(int)MusicDetailController.Rank.S] = datas.ItemCountS3();

        // Runs last because it needs the results and all three threshold rows.
        GetGageFillAmount(ResultCounterList,RankCounterList);
    }

    /// <summary>
    /// Gageの長さを設定
    /// </summary>
    /// <param name="resultCountList">リザルト数</param>
    /// <param name="rankCountList">選曲画面に渡ってきた現在のランク数</param>
    private void GetGageFillAmount(int[] resultCountList, int[][] rankCountList)
    {
        // For each content, walks tiers C to S. Each tier whose threshold the result meets adds a
        // full quarter and raises RankValue; the first unmet tier adds its partial progress and
        // stops. For example, thresholds 100, 200, 300, 400 and a result of 250: C and B add 0.25
        // each, A adds (250 - 200) / (300 - 200) * 0.25 = 0.125, giving 0.625 and RankValue 1.
        for (int i = 0; i < 3; ++i)
        {
            RankValue[i] = -1;
            float befRankCount = 0;
            for (int j = 0; j < (int)MusicDetailController.Rank.Max; ++j)
            {
                if (resultCountList[i] >= rankCountList[i][j])
                {
                    GageFillAmount[i] += GageSeparationValue;
                    befRankCount = rankCountList[i][j];
                    RankValue[i] = j;
                    continue;
                }
                // befRankCount is a float, so this division is floating point. It starts at 0, so
                // an unmet tier C adds result / threshold of a quarter; for example, 50 against
                // 100 adds 0.125.
                GageFillAmount[i] += (resultCountList[i] - befRankCount) / (rankCountList[i][j] - befRankCount) * GageSeparationValue;
                break;
            }
        }
    }

    /// <summary>
    /// Adds to the existing value, so it relies on the freshly zeroed row Init creates just before.
    /// The first count is always added, and each later one only while every earlier optional count
    /// is positive; for example, counts 5, 3, 0, 2 give 8, because the zero stops the chain before
    /// the 2.
    /// </summary>
    private void SetItemCount(int item1Count, int item2Count, int item3Count,
                               int item4Count, AchieveContent achieveContent, MusicDetailController.Rank rank)
    {
        ItemCountList[(int)achieveContent][(int)rank] += item1Count;
        if (item2Count > 0)
        {
            ItemCountList[(int)achieveContent][(int)rank] += item2Count;
            if (item3Count > 0)
            {
                ItemCountList[(int)achieveContent][(int)rank] += item3Count;
                if (item4Count > 0)
                {
                    ItemCountList[(int)achieveContent][(int)rank] += item4Count;
                }
            }
        }
    }
}
