/*
 * Builds a paged grid of the player's youkai inside a snap-scrolling view. LoadList destroys the
 * old page and item objects, walks the youkai list, and creates a page prefab with a single item
 * object for every 24 visible entries; each entry is added to that item with its slot number.
 * Page-change callbacks from the snap controller toggle buttons on neighbouring pages and update
 * the page counter. A click records the selection, reports it to ArtistYoukaiSelectController, and
 * keeps the item's callback so ChangeUnitUI can update that item after a swap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using MasterData;

class ArtistYoukaiSelectListController : MonoBehaviour
{
	[SerializeField]
	private ArtistYoukaiSelectController ArtistYoukaiController;

	[SerializeField]
	private cScrollRectSnapController ScrollRectSnapController;

	[SerializeField]
	private RectTransform ScrollContent;

	private int PageMax;

	[SerializeField]
	private TextNumberObject MaxPageCounter;

	[SerializeField]
	private TextNumberObject CurrentPageCounter;

	private int SelectUserYoukaiID;
	private int SelectItemIndex;
	private bool[] IsActiveItemList;
	private readonly string ArtistYoukaiSelectPath = "Prefabs/ArtistYoukaiSelect/";
	private readonly string PagePrefabName = "ArtistYoukaiSelectListPage";
	private readonly string ItemPrefabName = "ArtistYoukaiSelectListItem";
	/// <summary>
	/// Entries per page. With 50 visible entries, cnt reaches 0, 24 and 48, giving 3 pages.
	/// </summary>
	private readonly int ListItemMax = 24;

	private List<GameObject> SnapPages = new List<GameObject>();
	private List<GameObject> SnapItems = new List<GameObject>();

	/// <summary>
	/// Stored by OnClick and invoked by ChangeUnitUI, so it is null until an item has been clicked.
	/// </summary>
	ArtistYoukaiSelectItemUIController.ChangeUnitUIEvent CallBack;

	private List<ArtistYoukaiSelectListData> YoukaiListData = new List<ArtistYoukaiSelectListData>();

	/// <summary>
	/// A null list means the user's full youkai list. After rebuilding, the scroll view is reset to
	/// page 0 and both page callbacks are bound again.
	/// </summary>
	internal void Init(int[] userUnitIDs, List<UserYoukai> userYoukaiList = null)
	{
		LoadList(userUnitIDs, userYoukaiList);

		ScrollRectSnapController.DoInit();
		ScrollRectSnapController.RequestBannerPage(0);
		ScrollRectSnapController.pageUpdateStartCallBack =
			new cScrollRectSnapController.OnCallBackEvent(OnPageStartUpdate);
		ScrollRectSnapController.pageUpdateEndCallBack =
			new cScrollRectSnapController.OnCallBackEvent(OnPageEndUpdate);
	}

	private void OnPageStartUpdate()
	{
		OnPageUpdate(true);
		ArtistYoukaiController.PlaySe(SoundDefine.SeNumber.PageMove);
	}

	private void OnPageEndUpdate()
	{
		OnPageUpdate(false);
	}

	/// <summary>
	/// Neighbouring pages get their buttons enabled when a move starts and disabled when it ends;
	/// the current page's buttons are left as they are. The counter shows the page number starting
	/// from 1.
	/// </summary>
	private void OnPageUpdate(bool isStart)
	{
		if (SnapItems.Count <= 0)
		{
			return;
		}
		// 前のページを戻すことも考慮
		int currentFloor = ScrollRectSnapController.currentBannerIndex;
		if (currentFloor > 0)
		{
			IconEnabled(currentFloor - 1, isStart);
		}
		if (currentFloor < SnapPages.Count - 1)
		{
			IconEnabled(currentFloor + 1, isStart);
		}

		Singleton<GameManager>.Instance.SetNumber(CurrentPageCounter.GetNumbers(), currentFloor + 1, SpriteTextCategory.Page);
	}

	/// <summary>
	/// An index past the end is clamped to the last page.
	/// </summary>
	private void IconEnabled(int index, bool enable)
	{
		if (index >= SnapPages.Count)
		{
			index = SnapPages.Count - 1;
		}
		Button[] floorElements = SnapPages[index].GetComponentsInChildren<Button>();
		for (int i = 0; i < floorElements.Length; i++)
		{
			floorElements[i].interactable = enable;
		}
	}

	private GameObject CreatePage()
	{
		GameObject pageObj = Instantiate(Resources.Load(ArtistYoukaiSelectPath + PagePrefabName)) as GameObject;
		pageObj.transform.SetParent(ScrollContent.transform);
		pageObj.transform.localScale = Vector3.one;
		Vector3 pos = pageObj.transform.localPosition;
		pos.z = 0.0f;
		pageObj.transform.localPosition = pos;

		SnapPages.Add(pageObj);

		return pageObj;
	}

	private GameObject CreateItem(GameObject parentPage)
	{
		GameObject itemObj = Instantiate(Resources.Load(ArtistYoukaiSelectPath + ItemPrefabName)) as GameObject;
		itemObj.transform.SetParent(parentPage.transform);
		itemObj.transform.localScale = Vector3.one;
		Vector3 pos = itemObj.transform.localPosition;
		pos.z = 0.0f;
		itemObj.transform.localPosition = pos;
		itemObj.GetComponent<ArtistYoukaiSelectItemUIController>().Init(OnClick);

		SnapItems.Add(itemObj);

		return itemObj;
	}

	/// <summary>
	/// Returns false for an empty list, leaving no pages and not updating the counters.
	/// IsActiveItemList is read at position i of the list given, so it must line up with that list
	/// and be at least as long. YoukaiListData receives every entry, including those filtered out.
	/// </summary>
	internal bool LoadList(int[] userUnitIDs, List<UserYoukai> userYoukaiList)
	{
		foreach (var obj in SnapItems)
		{
			Destroy(obj);
		}
		SnapItems.Clear();
		foreach (var obj in SnapPages)
		{
			Destroy(obj);
		}
		SnapPages.Clear();
		YoukaiListData.Clear();

		// ユーザーの妖怪一覧
		GameObject page = null;
		GameObject item = null;
		PageMax = 0;
		IList<UserYoukai> list;
		if (userYoukaiList != null)
		{
			list = userYoukaiList;
		}
		else
		{
			list = Singleton<UserDataManager>.Instance.GetUserYoukaiList();
		}
		if (list.Count <= 0)
		{
			return false;
		}

		int cnt = 0;//全ての数
		int snapCnt = 0;
		bool isSelect = false;
		bool IsNextSelectEnable = false;
		bool IsMaxLevel = false;
		bool IsIconEnable = false;
		ArtistYoukaiSelectListData minimumLevelYoukaiData = null;

		for (int i = 0; i < list.Count; ++i)
		{
			ArtistYoukaiSelectListData youkaiData = new ArtistYoukaiSelectListData();
			youkaiData.Init(list[i]);
			YoukaiListData.Add(youkaiData);

			//絞り込みを行う
			if (IsActiveItemList != null &&
				IsActiveItemList[i] == false)
			{
				continue;
			}

			// Starts a new page at each multiple of 24 visible entries; snapCnt is the entry's
			// slot within its page.
			if (cnt % ListItemMax == 0)
			{
				page = CreatePage();

				item = CreateItem(page);
				PageMax++;
				snapCnt = 0;
			}

			if (list[i].level >= 60)
			{
				IsIconEnable = false;
			}
			else
			{
				IsIconEnable = false;
			}

			// True for youkai previously recorded by IsExistSelectedYoukaiID when clicked.
			isSelect = Singleton<UserDataManager>.Instance.IsSelectedUserItemId(list[i].id);
			// Only the first entry reaching this point with IsIconEnable false is stored, so
			// IsNextSelectEnable is true for at most one entry.
			if (minimumLevelYoukaiData == null &&
				!IsIconEnable)
			{
				minimumLevelYoukaiData = youkaiData;
				IsNextSelectEnable = true;
			}
			else
			{
				IsNextSelectEnable = false;
			}

			// IsMaxLevel is set for youkai whose ID appears in the unit's ID array.
			if (userUnitIDs.ToList().Contains(list[i].id))
			{
				IsMaxLevel = true;
			}
			else
			{
				IsMaxLevel = false;
			}

			item.GetComponent<ArtistYoukaiSelectItemUIController>().Add(snapCnt, youkaiData, isSelect,
				IsNextSelectEnable, IsMaxLevel, IsIconEnable);
			++cnt;
			++snapCnt;
			//pageにアイテムをセットしていく
		}
		// The youkai count shown comes from GetCurrentYokaiDataList, not from the number of
		// visible entries.
		Singleton<GameManager>.Instance.SetNumber(MaxPageCounter.GetNumbers(), PageMax, SpriteTextCategory.Page);
		Singleton<GameManager>.Instance.SetNumber(CurrentPageCounter.GetNumbers(), 1, SpriteTextCategory.Page);
		ArtistYoukaiController.SetCurrentYoukaiCount(Singleton<UserDataManager>.Instance.GetCurrentYokaiDataList().Count);

		return true;
	}

	/// <summary>
	/// Adds the ID to the saved selected list only when it is missing, so the list holds no
	/// duplicates.
	/// </summary>
	private void IsExistSelectedYoukaiID(int youkaiID)
	{
		if (!Singleton<UserDataManager>.Instance.IsSelectedUserItemId(youkaiID))
		{
			List<int> itemIds = Singleton<UserDataManager>.Instance.GetUserSelectedItemList();
			itemIds.Add(youkaiID);
			Singleton<UserDataManager>.Instance.UpdateSelectedItemList(itemIds);
		}
	}

	private void OnClick(int index, ArtistYoukaiSelectListData youkaiData, ArtistYoukaiSelectItemUIController.ChangeUnitUIEvent callBack)
	{
		SelectItemIndex = index;
		Debug.Log("ArtistYoukaiSelectListController.OnClick");
		IsExistSelectedYoukaiID(youkaiData.ID);
		SelectUserYoukaiID = youkaiData.ID;
		ArtistYoukaiController.SetCurrentSelectUserYoukaiID(SelectUserYoukaiID);
		CallBack = callBack;
	}

	/// <summary>
	/// Calls the callback kept from the last clicked item, passing that item's stored index.
	/// </summary>
	internal void ChangeUnitUI(int index, int prevYoukaiID, int currentYoukaiID, bool isNew)
	{
		CallBack.Invoke(SelectItemIndex, prevYoukaiID, currentYoukaiID, isNew);
	}

	internal int GetCurrentUserYoukaiID()
	{
		return SelectUserYoukaiID;
	}

	internal List<ArtistYoukaiSelectListData> GetCurrentYoukaiListData()
	{
		return YoukaiListData;
	}

	internal void SetIsActiveItem(bool[] isActiveList)
	{
		IsActiveItemList = isActiveList;
	}

	internal bool[] GetIsActiveItem()
	{
		return IsActiveItemList;
	}

	private bool CheckYoukaiRarilty(int youkaiID)
	{
		Youkai youkaiData = Database<MasterData.Youkai>.Get(youkaiID);
		if (youkaiData.Rarity() >= 3)
		{
			return true;
		}
		return false;
	}
}
