/*
 * Draws one save-slot row. It shows either the in-use panel or the new-slot panel, and for an
 * in-use slot it fills in the leader youkai card, hero name, last-saved day and time, and an
 * on/off highlight from its controller.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトルのセーブデータのリストアイテムのビュー.
/// </summary>
public class TitleSaveDataListItemUIView : MonoBehaviour 
{
    private TitleSaveDataListItemUIController UIController;
    [SerializeField] private GameObject UsePanel; // 使用中パネル
    [SerializeField] private GameObject NewPanel; // 新品パネル
	[SerializeField] private Text Name;  // 主人公の名前
    [SerializeField] private Text DayText;  // 最終更新時間(日付)
    [SerializeField] private Text TimeText;  // 最終更新時間(時間)
	[SerializeField] private Image UsePanelOn;  // 使用中パネル点灯
	[SerializeField] private Image UsePanelOff; // 使用中パネル消灯
    [SerializeField] private ArtistYoukaiCardController CardController; // 妖怪カードコントローラー

	//--------------------------------------
	// 初期化
	//--------------------------------------
	public void Init(TitleSaveDataListItemUIController controller, bool isUse, bool on) 
    {
        UIController = controller;
		// The controller is stored first because UpdateContent pulls every displayed value from
		// it.
		UpdateContent(isUse, on);
	}
	//--------------------------------------
	// 表示更新
	//--------------------------------------
	public void UpdateContent(bool isUse, bool on) 
    {
        //使用中かどうかでパネルの見た目を切り替え
		SetActivePanel (isUse);
		
		// For an unused slot only the panel swap happens, and the card, texts and highlight keep
		// whatever they showed before.
		if(isUse)
        {
			//妖怪カード（リーダー）
            CardController.Init(UIController.LeaderYoukaiID, UIController.LeaderYoukaiLevel, false, false);

            // 主人公の名前
            Name.text = UIController.Name;

            // 最終更新日時(日付)
            DayText.text = UIController.DayText;
            // 最終更新日時(時間)
            TimeText.text = UIController.TimeText;

            //使用中のパネルの表示切り替え
			SetPanelOn(on);
		}
	}

	//パネルのオンオフを切り替える
	public void SetPanelOn(bool on)
	{
		// Exactly one of the two images is visible: true shows UsePanelOn and false shows
		// UsePanelOff.
		UsePanelOn.gameObject.SetActive(on);
		UsePanelOff.gameObject.SetActive(!on);
	}

	//アクティブパネルの設定
	public void SetActivePanel(bool isUse)
	{
		if (UsePanel != null)
		{
			UsePanel.gameObject.SetActive(isUse);
		}

		if (NewPanel != null)
		{
			NewPanel.gameObject.SetActive(!isUse);
		}
	}
}
