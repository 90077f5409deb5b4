using UnityEngine;

/// <summary>
/// アチーブで手に入れたアイテムを保存しておくクラス
/// </summary>
public class LiveResultAchieveItemData : MonoBehaviour 
{
    /// <summary>
    /// アチーブのランク
    /// </summary>
    public int Rank { get; set; }
    /// <summary>
    /// アチーブの内容
    /// </summary>
    public int AchieveContent { get; set; }
    /// <summary>
    /// 一つ目のアイテムのID
    /// </summary>
    public int ItemId1 { get; set; }
    /// <summary>
    /// 一つ目のアイテムの数
    /// </summary>
    public int ItemCount1 { get; set; }
    /// <summary>
    /// 二つ目のアイテムのID
    /// </summary>
    public int ItemId2 { get; set; }
    /// <summary>
    /// 二つ目のアイテムの数
    /// </summary>
    public int ItemCount2 { get; set; }
    /// <summary>
    /// 初期化する
    /// </summary>
    /// <param name="rank">アチーブのランク</param>
    /// <param name="achieveContent">アチーブの内容</param>
    /// <param name="itemId1">一つ目のアイテムのID</param>
    /// <param name="itemCount1">一つ目のアイテムの個数</param>
    /// <param name="itemId2">二つ目のアイテムのID</param>
    /// <param name="itemcount2">二つ目のアイテムの個数</param>
    public void Init(int rank , int achieveContent , int itemId1 , int itemCount1 , int itemId2 , int itemcount2)
    {
        Rank = rank;
        AchieveContent = achieveContent;
        ItemId1 = itemId1;
        ItemCount1 = itemCount1;
        ItemId2 = itemId2;
        ItemCount2 = itemcount2;
    }
}
