/*
 * Plain holder for one title-screen save slot: index, save number, hero name, leader youkai ID and
 * level, last-saved day and time text, and whether the slot is in use.
 */
using UnityEngine;

// タイトルのセーブリストアイテムのデータ
public class TitleSaveDataListData 
{
	public int ID { get; set; }		// セーブデータのindex
	public int SaveNo { get; set; }	// セーブデータのセーブナンバー
	public string Name { get; set; }	// 主人公の名前
	public int LeaderYoukaiID { get; set; } 		// リーダー妖怪のID
	public int LeaderYoukaiLevel { get; set; } 	// リーダー妖怪のLv
	public string DayText { get; set; }		// 最終更新日時（日付）
	public string TimeText { get; set; }	// 最終更新日時（時間）
	public bool IsUse { get; set; } // データが使用中か

	/// <summary>
	/// Assigns all eight properties at once.
	/// </summary>
	public void Init(int id, int saveNo, string name, int leaderID, int leaderLevel, string dayText, string timeText, bool isUse)
	{
		ID = id;
		SaveNo = saveNo;
		Name = name;
		LeaderYoukaiID = leaderID;
		LeaderYoukaiLevel = leaderLevel;
		DayText = dayText;
		TimeText = timeText;
		IsUse = isUse;
	}
}
