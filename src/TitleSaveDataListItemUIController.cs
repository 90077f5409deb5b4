/*
 * Backs one save-slot row on the title screen. Init stores the list controller, the slot data and
 * a selection callback, then hands itself to the row's TitleSaveDataListItemUIView, which reads
 * the slot fields back through this class's properties. OnClick forwards the ID, save number and
 * in-use flag to the callback unless tapping is disabled.
 */
using UnityEngine;

public class TitleSaveDataListItemUIController : MonoBehaviour 
{
	/// <summary>
	/// アイテム選択時のコールバック関数.
	/// </summary>
	/// <param name="id">セーブデータのindex.</param>
	public delegate void OnItemSelectedEvent(int id, int saveNo, bool isUse);

	// コントローラへの参照
	private OnItemSelectedEvent CallBackFunction;
	// View
	private TitleSaveDataListItemUIView View;

	private TitleSaveDataListController ListController; // タイトルセーブデータリストコントローラー参照
	private TitleSaveDataListData ListData; // データ

	/// <summary>
	/// Starts true, so a row accepts taps from creation until SetCanTap(false) is called.
	/// </summary>
	private bool CanTap = true; // タップできるか

	//--------------------------------------
	// Get/Set
	//--------------------------------------
	public TitleSaveDataListController Controller { get { return ListController; } }
	public TitleSaveDataListData Data { get { return ListData; } }
	/// <summary>
	/// These read through ListData, so they throw if used before Init has set it.
	/// </summary>
	public int ID { get { return ListData.ID; } }
	public int SaveNo { get { return ListData.SaveNo; } }
	public string Name { get { return ListData.Name; } }
	public int LeaderYoukaiID { get { return ListData.LeaderYoukaiID; } }
	public int LeaderYoukaiLevel { get { return ListData.LeaderYoukaiLevel; } }
	public string DayText { get { return ListData.DayText; } }
	public string TimeText { get { return ListData.TimeText; } }
	public bool IsUse { get { return ListData.IsUse; } }
	public TitleSaveDataListItemUIView ThisView { get { return View; } }

	//--------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="controller">セーブデータリストのコントローラー.</param>
	/// <param name="listData">データ.</param>
	/// <param name="callbackFunction">選択時のコールバック.</param>
	/// <param name="on">使用中パネルを点灯するか.</param>
	public void Init(TitleSaveDataListController controller, TitleSaveDataListData listData, OnItemSelectedEvent callbackFunction, bool on) {
		ListController = controller;
		ListData = listData;

		CallBackFunction = callbackFunction;

		// The view component is looked up once and reused when Init is called again.
		if(View == null) View = gameObject.GetComponent<TitleSaveDataListItemUIView>();
		// ListData must already be assigned here, because the view's update reads the name, leader
		// and date fields through this controller.
		View.Init(this, listData.IsUse, on);
	}

	//タップできるか
	public void SetCanTap(bool canTap)
	{
		CanTap = canTap;
	}

	//パネルのオンオフを切り替える
	public void SetPanelOn(bool on)
	{
		View.SetPanelOn(on);
	}

	public void SetActivePanel(bool isUse)
	{
		View.SetActivePanel(isUse);
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	public void OnClick() 
	{
		if(CanTap && CallBackFunction != null) CallBackFunction(ID, SaveNo, IsUse);
	}
}
