/*
 * Holds one finished live's result values as settable properties on a SceneDeliveryData subclass;
 * it has no logic, so each value is exactly what the caller assigned.
 */
using System.Collections.Generic;

public class LiveResultDelivery : SceneDeliveryData
{
    public int musicScoreID { get; set; }
    public int difficulty { get; set; }
    public int scorePoint { get; set; }
    public int comboCountMax { get; set; }
    public int stageID { get; set; }
    public bool isClear { get; set; }
    public bool isLiveBattle { get; set; }
    /// <summary>
    /// The previous high score and max combo sit beside the new scorePoint and comboCountMax so
    /// both can be compared.
    /// </summary>
    public int oldHighScore { get; set; }
    public int oldMaxCombo { get; set; }
    internal UserYoukai[] UserYoukais { get; set; }
    internal List<MedalItem> MedalItems { get; set; }
    internal List<UserDropItem> DropItems { get; set; }
    /// <summary>
    /// アチーブで手に入れたアイテム
    /// </summary>
    internal List<UserDropItem> AchieveItems { get; set; }
    /// <summary>
    /// トータルアチーブメント
    /// </summary>
    internal Achievement AchievementData { get; set; }
}
