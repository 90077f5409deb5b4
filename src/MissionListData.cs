/// <summary>
/// Plain holder for one mission row's nine values. Init sets all nine properties at once, and each
/// one can also be set on its own. MissionItemUIView shows ConditionalCount/ConditionalNum as text
/// and uses the same ratio to size its progress gauge.
/// </summary>
public class MissionListData {
    public int ID { get; set; }
    public int Category { get; set; }
    public string Title { get; set; }
    public int RewardItemID { get; set; }
    public int RewardItemNum { get; set; }
    public int ConditionalNum { get; set; }
    public int State { get; set; }
    public int ConditionalCount { get; set; }
    public int AchievedTimes { get; set; }

    public void Init(int id, int category, string title, int rewardItemID, int rewardItemNum, int conditionalNum,
                    int state, int conditionalCount, int achievedTimes) {
        ID = id;
        Category = category;
        Title = title;
        RewardItemID = rewardItemID;
        RewardItemNum = rewardItemNum;
        ConditionalNum = conditionalNum;
        State = state;
        ConditionalCount = conditionalCount;
        AchievedTimes = achievedTimes;
    }
}
