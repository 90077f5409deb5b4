/*
 * Builds a paged, snap-scrolling list with one page per unit number, from 1 up to the user data
 * manager's unit maximum, and fills numbers the user does not own with placeholder units. Init
 * rebuilds the list, hooks the snap controller's page start and end callbacks, then jumps to the
 * stored current unit. Each page change toggles the neighbouring pages' buttons and the
 * page-number icons. It also writes the shown page back as the stored 1-based current unit number,
 * which is the same number Init reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UnitSelectListController : MonoBehaviour
{
	[SerializeField]
	private UnitSelectController UnitController;

	[SerializeField]
	private cScrollRectSnapController ScrollRectSnapController;

	[SerializeField]
	private RectTransform ScrollContent;

	[SerializeField]
	private GameObject[] PageNumberIcons;

	/// <summary>
	/// Pages and items instantiated by LoadList; both lists are destroyed and cleared at the start
	/// of every rebuild.
	/// </summary>
	private List<GameObject> SnapPages = new List<GameObject>();
	private List<GameObject> SnapItems = new List<GameObject>();
	private List<UnitSelectListData> UnitSelectListDatas = new List<UnitSelectListData>();

	/// <summary>
	/// Number of pages built by the last LoadList; OnPageUpdate walks PageNumberIcons up to this
	/// count, so that array needs at least PageMax entries.
	/// </summary>
	private int PageMax;
	private int CurrentID;

	private readonly string UnitSelectPath = "Prefabs/UnitSelect/";
	private readonly string PagePrefabName = "UnitSelectListPage";
	private readonly string ItemPrefabName = "UnitSelectListItem";

	/// <summary>
	/// Items per page; with 1, unitListIndex % 1 is always 0, so LoadList creates a new page for
	/// every unit.
	/// </summary>
	private readonly int ListItemMax = 1;

	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(List<UserUnit> userUnits)
	{
		LoadList(userUnits);
		ScrollRectSnapController.DoInit();
		ScrollRectSnapController.pageUpdateStartCallBack = this.OnPageStartUpdate;
		ScrollRectSnapController.pageUpdateEndCallBack = this.OnPageEndUpdate;
		// Stored unit numbers are 1-based and banner pages are 0-based, so unit 3 maps to page 2.
		int unitNumber = Singleton<UserDataManager>.Instance.GetCurrentUnitNo() - 1;
		ScrollRectSnapController.RequestBannerPage(unitNumber);
	}

	/// <summary>
	/// データ変更
	/// </summary>
	internal void Change(List<UserUnit> userUnits)
	{
		LoadList(userUnits);
	}

	/// <summary>
	/// 現在位置の番号取得
	/// </summary>
	internal int GetCurrentUnitIndex()
	{
		return ScrollRectSnapController.currentBannerIndex;
	}

	private void OnPageStartUpdate()
	{
		OnPageUpdate(true);
	}

	private void OnPageEndUpdate()
	{
		OnPageUpdate(false);
	}

	private void OnPageUpdate(bool isStart)
	{
		// Nothing to update when LoadList returned early on an empty unit list.
		if (SnapItems.Count <= 0)
			return;
		
		int index = ScrollRectSnapController.currentBannerIndex;
		//左端
		if (index > 0)
		{
			// Only neighbour pages change: their buttons become interactable when a scroll starts
			// and non-interactable when it ends, while the current page's buttons are left as they
			// are.
			IconEnabled(index - 1, isStart);
		}
		//右端
		if (index < SnapPages.Count - 1)
		{
			IconEnabled(index + 1, isStart);
		}

		// Page index 0 is stored as unit number 1, which matches the -1 in Init.
		int no = index + 1;
		for (int i = 0; i < PageMax; i++)
		{
			if (i == index)
				PageNumberIcons[i].SetActive(true);
			else
				PageNumberIcons[i].SetActive(false);
		}
		Singleton<UserDataManager>.Instance.SetCurrentUnitNo(no);
	}

	private void IconEnabled(int index, bool enable)
	{
		// An index past the end is clamped to the last page.
		if(index >= SnapPages.Count)
		{
			index = SnapPages.Count - 1;
		}

		Button[] buttons = SnapPages[index].GetComponentsInChildren<Button>();
		for(int i = 0 ; i < buttons.Length ; i++)
		{
			buttons[i].interactable = enable;
		}
	}

	private GameObject CreatePage()
	{
		GameObject page = Instantiate(Resources.Load(UnitSelectPath + PagePrefabName)) as GameObject;
		// SetParent keeps the world transform, so scale and local z are reset afterwards to sit
		// flat in the scroll content.
		page.transform.SetParent(this.ScrollContent.transform);
		page.transform.localScale = Vector3.one;
		Vector3 localPosition = page.transform.localPosition;
		localPosition.z = 0;
		page.transform.localPosition = localPosition;
		SnapPages.Add(page);
		return page;
	}

	private GameObject CreateItem(UnitSelectListData listData, GameObject parentPage, int pageIndex)
	{
		GameObject item = Instantiate(Resources.Load(UnitSelectPath + ItemPrefabName)) as GameObject;
		item.transform.SetParent(parentPage.transform);
		item.transform.localScale = Vector3.one;
		Vector3 localPosition = item.transform.localPosition;
		localPosition.z = 0;
		item.transform.localPosition = localPosition;
		// Each item is bound to the shared unit controller and reports taps through OnClick with
		// its list index.
		item.GetComponent<UnitSelectItemUIController>().Init(UnitController, listData, OnClick, pageIndex);
		SnapItems.Add(item);
		return item;
	}

	private bool LoadList(List<UserUnit> userUnits)
	{
		// いったん削除
		foreach (var item in SnapItems)
		{
			Destroy(item);
		}
		SnapItems.Clear();

		// Items are children of pages, so the items are destroyed first and then their pages;
		// Unity carries out both destructions at frame end.
		foreach (var snapPage in SnapPages)
		{
			Destroy(snapPage);
		}
		SnapPages.Clear();

		GameObject page = null;
		PageMax = 0;

		//youkaiIDリスト
		var userUnitList = userUnits.AsReadOnly();
		// With no owned units the list stays empty, PageMax stays 0 and the snap controller is not
		// restarted.
		if(userUnitList.Count <= 0)
		{
			return false;
		}

		//youkaiIDリスト作成(未所持妖怪を足していく)
		int unitListIndex = 0;
		int no = Singleton<UserDataManager>.Instance.GetYoukaiUnitMax();
		
		// Example: a maximum of 3 with units 1 and 3 owned builds three pages, and number 2 gets a
		// placeholder unit.
		for (int i = 1; i <= no; i++)
		{
			if ((unitListIndex % ListItemMax) == 0)
			{
				page = CreatePage();
				PageMax++;
			}

			UnitSelectListData data = new UnitSelectListData();

			var isFindUnit = false;
			// Linear search by unit_no; if a number repeats, the first matching unit wins.
			for (int j = 0; j < userUnitList.Count; ++j)
			{
				var userUnit = userUnitList[j];
				if (i == userUnit.unit_no) {
					isFindUnit = true;
					data.Init(userUnit);
					break;
				}
			}
			if (isFindUnit == false) {
				data.Init(new UserUnit(i, "Unit"+i, new int[5]));
			}

			CreateItem(data, page, unitListIndex);
			unitListIndex++;
		}

		// Restarted after rebuilding so the snap controller works on the new pages.
		ScrollRectSnapController.Restart();
		return true;
	}

	private void OnClick(int id)
	{
		Debug.Log("cUserEntrySelect.OnClick : id=" + id);

		CurrentID = id;
	}
}
