/*
 * Drives a screen where the player picks one of their youkai to swap into a unit slot, using the
 * hand-off data from the previous scene and passing youkai lists to
 * ArtistYoukaiSelectListController for display. Awake starts Init, which waits for two atlas
 * categories, loads unit 1's youkai IDs and the saved filter and sort settings, and then builds
 * the list. The sort and filter dialogs report back through SetSortList, SetListFilter and
 * SetSortListFilter, which rebuild the list; once filtering is on, sorted results go through the
 * filter controller before they reach the list. OnDecision opens the replace dialog,
 * ChangeUnitYoukaiID applies the chosen swap, and OnBack returns to UnitSelect with the same stage
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using System.Collections;
using System.Collections.Generic;
using System;
using MasterData;

public class ArtistYoukaiSelectController : UseSceneBase
{
	[SerializeField]
	private DialogBase UnitReplaceDialog;

	[SerializeField]
	private ArtistYoukaiSelectListController ListController;

	[SerializeField]
	private UnitReplaceController ReplaceController;

	private ArtistYoukaiFilterController FilterController;

	private ArtistYoukaiSortController SortController;

	[SerializeField]
	private GameObject ReinforcementDescriptionPanel;

	[SerializeField]
	private GameObject DecisionButton;

	[SerializeField]
	private GameObject DecisionButtonMask;

	[SerializeField]
	private GameObject BackButton;

	[SerializeField]
	private Text CurrentYoukaiCount;
	[SerializeField]
	private GameObject[] SortKeyIconList;
	[SerializeField]
	private GameObject[] SortByIconList;
	/// <summary>
	/// Index into SortKeyIconList. The matching direction icon sits at CurrentSortKey * 2 +
	/// CurrentSortBy, so SortByIconList holds two entries per key. Init overwrites this value with
	/// the saved or default sort data.
	/// </summary>
	private int CurrentSortKey = 6;
	private int CurrentSortBy;
	public bool IsInit { get; private set; }

	public bool IsActive { get; private set; }

	private bool IsFilter;

	/// <summary>
	/// Chooses whether list rebuilds in ListUpdate and OnFilter run the sort controller first or go
	/// straight to the filter controller.
	/// </summary>
	private bool IsSort = true;
	/// <summary>
	/// Set while a dialog or decision is in progress. IsTapBan refuses taps while it is set, and
	/// the sort and filter callbacks clear it.
	/// </summary>
	private bool IsOnButton;

	/// <summary>
	/// Youkai IDs of the unit being edited. They come from user unit 1 in Init and are replaced as
	/// a whole by ChangeUnitYoukaiID.
	/// </summary>
	private int[] UserUnitIDs;

	private ArtistYoukaiSelectDelivery ReceiveDeliveryData;
	/// <summary>
	/// Unit member to be replaced. It stays 0 unless the delivery data carries a positive ID, and
	/// after a swap it becomes the youkai just placed.
	/// </summary>
	private int ReplaceUserYoukaiID;
	private ArtistYoukaiSelectDelivery.Type ReceiveType;
	private int ReceiveCode;
	private int ReceiveMusicScoreId;
	private int ReceiveStageCode;
	private int ReceiveStageID;
	private int ReceiveDifficulty;
	private int ReceiveSortNumber;

	private enum TransitionStatus
	{
		ArtistYoukaiSelect,
		ArtistYoukaiReinforce,
	}

	/// <summary>
	/// Initial sizes only; Init replaces all three arrays with saved or default FilterData arrays.
	/// </summary>
	private bool[] FilterAttributes = new bool[3];
	private bool[] FilterInstruments = new bool[7];
	private bool[] FilterRarities = new bool[4];

	/// <summary>
	/// When the scene is resumed from LiveBattle or Rhythm, the delivery Code is looked up as a
	/// Music master ID and that music's preview BGM is started.
	/// </summary>
	public override IEnumerator RestartScene()
	{
		IsReadyScene = true;
		if (ReceiveDeliveryData != null)
		{
			if (ReceiveDeliveryData.DeliveryType == ArtistYoukaiSelectDelivery.Type.LiveBattle ||
				ReceiveDeliveryData.DeliveryType == ArtistYoukaiSelectDelivery.Type.Rhythm)
			{
				Music music = Database<Music>.Get(ReceiveDeliveryData.Code);
				CreateSoundSourceBgmName(music.PreviewBgmCueName());
			}
		}
		yield break;
	}

	protected override IEnumerator OnStart()
	{
		IsReadyScene = true;
		yield break;
	}

	// Use this for initialization
	private void Awake()
	{
		IsInit = false;
		IsActive = false;

		StartCoroutine(Init());
	}

	/// <summary>
	/// The setup block runs only while IsInit is false, so repeat calls only rebuild the list.
	/// GetDeliveryData must run first, because the Receive fields it fills are read by later
	/// handlers.
	/// </summary>
	internal IEnumerator Init()
	{
		if (IsInit == false)
		{
			// 妖怪情報の取得
			GetDeliveryData();

			Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.TextNumber);
			Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ArtistCardS);

			bool loop = true;
			// Polls once per frame until both atlas categories report that loading has finished.
			while (loop)
			{
				if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber) &&
					Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS))
				{
					loop = false;
					break;
				}
				yield return 0;
			}

			// ユニット情報の取得
			UserUnit unitData = Singleton<UserDataManager>.Instance.GetUserUnit(1);

			// This array is what the list uses to mark which youkai are already in the unit.
			UserUnitIDs = unitData.user_youkai_ids;

			// ボタン描画
			DecisionButton.SetActive(true);

			BackButton.SetActive(true);

			// Class Init
			IsInit = true;
			IsActive = true;

			// Saved filter arrays are used when present; otherwise a new FilterData supplies the
			// defaults.
			if (Singleton<UserDataManager>.Instance.GetFilterData() != null)
			{
				FilterAttributes = Singleton<UserDataManager>.Instance.GetFilterData().Attributes;
				FilterInstruments = Singleton<UserDataManager>.Instance.GetFilterData().Instruments;
				FilterRarities = Singleton<UserDataManager>.Instance.GetFilterData().Rarities;
			}
			else
			{
				FilterData data = new FilterData();
				FilterAttributes = data.Attributes;
				FilterInstruments = data.Instruments;
				FilterRarities = data.Rarities;
			}

			if (Singleton<UserDataManager>.Instance.GetSortData() != null)
			{
				CurrentSortKey = (int)Singleton<UserDataManager>.Instance.GetSortData().SortType;
				CurrentSortBy = (int)Singleton<UserDataManager>.Instance.GetSortData().SortBy;
			}
			else
			{
				SortData data = new SortData();
				CurrentSortKey = (int)data.SortType;
				CurrentSortBy = (int)data.SortBy;
			}

			// Turns on the icons for the restored key and direction. For example, key 2 with
			// direction 1 lights SortKeyIconList[2] and SortByIconList[5].
			SortKeyIconList[CurrentSortKey].SetActive(true);
			SortByIconList[CurrentSortKey * 2 + CurrentSortBy].SetActive(true);

			// The decision button starts masked, and SetCurrentSelectUserYoukaiID unmasks it only
			// when a different youkai is tapped.
			DecisionButtonMask.SetActive(true);
		}

		// リスト作成
		ListController.Init(UserUnitIDs, Singleton<UserDataManager>.Instance.GetCurrentYokaiDataList());
	}

	/// <summary>
	/// With isUpdate, the method runs the sort controller (or the filter controller if sorting is
	/// off) on the full user list, then rebuilds the list from unit IDs and the current active
	/// flags. In every case it re-enables taps by setting IsActive.
	/// </summary>
	internal void ListUpdate(bool isUpdate = false)
	{
		if (isUpdate == true)
		{
			if (IsSort)
			{
				SortController.Init(Singleton<UserDataManager>.Instance.GetUserYoukaiList(), CurrentSortKey, CurrentSortBy, SetSortList);
			}
			else if (IsFilter)
			{
				FilterController.Init(Singleton<UserDataManager>.Instance.GetUserYoukaiList(), null, SetListFilter);
			}
			ListController.Init(UserUnitIDs);
		}
		IsActive = true;
	}

	/// <summary>
	/// Does nothing while a scene is loading. For LiveBattle and Rhythm it rebuilds a
	/// UnitSelectDelivery from the stored Receive fields so the unit screen reopens on the same
	/// stage, with DefaultSelectUnitNumber set to -1. Other types return to UnitSelect with no
	/// delivery data.
	/// </summary>
	public void OnBack()
	{
		if (IsTapBan() == true)
		{
			return;
		}

		if (Singleton<GameSceneManager>.Instance.IsLoading() == false)
		{
			// 一つ前のシーンに戻る処理
			if (ReceiveType == ArtistYoukaiSelectDelivery.Type.LiveBattle ||
				ReceiveType == ArtistYoukaiSelectDelivery.Type.Rhythm)
			{
				UnitSelectDelivery deliveryData = new UnitSelectDelivery();
				if (ReceiveType == ArtistYoukaiSelectDelivery.Type.LiveBattle)
				{
					deliveryData.DeliveryType = UnitSelectDelivery.Type.LiveBattle;
				}
				else
				{
					deliveryData.DeliveryType = UnitSelectDelivery.Type.Rhythm;
				}
				deliveryData.Code = ReceiveCode;
				deliveryData.MusicScoreID = ReceiveMusicScoreId;
				deliveryData.StageCode = ReceiveStageCode;
				deliveryData.StageID = ReceiveStageID;
				deliveryData.Difficulty = ReceiveDifficulty;
				deliveryData.SortNumber = ReceiveSortNumber;
				deliveryData.DefaultSelectUnitNumber = -1;
				Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.UnitSelect, deliveryData, false, true, true);
			}
			else
			{
				Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.UnitSelect, null, false, true, true);
			}
		}
	}

	/// <summary>
	/// Acts only for LiveBattle, Rhythm and Dungeon. It stops early when nothing is selected (ID
	/// &lt;= 0) or when the same youkai is chosen. Both youkai must be owned; the dialog then opens
	/// and ReplaceController reports the outcome through ChangeUnitYoukaiID. IsOnButton is cleared
	/// as soon as the dialog starts opening.
	/// </summary>
	public void OnDecision()
	{
		if (IsTapBan() == true)
		{
			return;
		}

		IsOnButton = true;
		if (ReceiveType == ArtistYoukaiSelectDelivery.Type.LiveBattle ||
			ReceiveType == ArtistYoukaiSelectDelivery.Type.Rhythm ||
			ReceiveType == ArtistYoukaiSelectDelivery.Type.Dungeon)
		{
			int nextYoukaiID = ListController.GetCurrentUserYoukaiID();
			if (nextYoukaiID <= 0 ||
				nextYoukaiID == ReplaceUserYoukaiID)
			{
				// 同じ妖怪を選択した場合
				IsOnButton = false;
				return;
			}

			UserYoukai unitYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(ReplaceUserYoukaiID);
			UserYoukai selectYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(nextYoukaiID);

			if (unitYoukai != null && selectYoukai != null)
			{
				UnitReplaceDialog.gameObject.SetActive(true);
				StartCoroutine(UnitReplaceDialog.Open());
				ReplaceController.Init(unitYoukai, selectYoukai, ChangeUnitYoukaiID);
			}
			else
			{
				Debug.Log("ユーザーが所持していない妖怪が選択されました");
			}
			IsOnButton = false;
		}
	}

	private bool IsTapBan()
	{
		if (IsInit == false ||
			IsActive == false ||
			IsOnButton == true)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Masks the decision button when the tapped youkai is the one being replaced, so a swap that
	/// changes nothing cannot be confirmed.
	/// </summary>
	internal void SetCurrentSelectUserYoukaiID(int id)
	{
		if (ReplaceUserYoukaiID == id)
		{
			DecisionButtonMask.SetActive(true);
		}
		else
		{
			DecisionButtonMask.SetActive(false);
		}
	}

	/// <summary>
	/// The order matters. ChangeUnitUI receives the old ReplaceUserYoukaiID before that field is
	/// overwritten with the new member at index. For example, with index 2, old ID 10 and ids[2] =
	/// 25, the UI is told 10→25 and ReplaceUserYoukaiID becomes 25. The mask is shown again because
	/// the selection now equals the replacement.
	/// </summary>
	private void ChangeUnitYoukaiID(int index, int[] ids, bool isNew)
	{
		UserUnitIDs = ids;
		ListController.ChangeUnitUI(index, ReplaceUserYoukaiID, UserUnitIDs[index], isNew);
		ReplaceUserYoukaiID = UserUnitIDs[index];
		DecisionButtonMask.SetActive(true);
		StartCoroutine(UnitReplaceDialog.Close());
	}

	private void ChangeReinforce()
	{
		gameObject.SetActive(false);
		DecisionButtonMask.SetActive(true);
		IsActive = false;
		IsOnButton = false;
	}

	/// <summary>
	/// Hides the whole screen and its buttons and marks it inactive; BackRarityUp reverses each of
	/// these steps except IsOnButton.
	/// </summary>
	private void ChangeRarityUp()
	{
		gameObject.SetActive(false);
		DecisionButton.SetActive(false);
		BackButton.SetActive(false);
		IsActive = false;
		IsOnButton = false;
	}

	internal void BackRarityUp()
	{
		gameObject.SetActive(true);
		DecisionButton.SetActive(true);
		BackButton.SetActive(true);
		IsActive = true;
	}

	/// <summary>
	/// The scene manager's delivery data is cast to ArtistYoukaiSelectDelivery, so data of any
	/// other type gives null. In that case every Receive field keeps its default and ReceiveType
	/// stays at its first enum value.
	/// </summary>
	private void GetDeliveryData()
	{
		ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as ArtistYoukaiSelectDelivery;
		if (ReceiveDeliveryData == null)
		{
			DecisionButton.SetActive(false);
		}
		else
		{
			if (ReceiveDeliveryData.UserYoukaiID > 0)
			{
				ReplaceUserYoukaiID = ReceiveDeliveryData.UserYoukaiID;
			}
			ReceiveType = ReceiveDeliveryData.DeliveryType;
			ReceiveCode = ReceiveDeliveryData.Code;
			ReceiveMusicScoreId = ReceiveDeliveryData.MusicScoreId;
			ReceiveStageCode = ReceiveDeliveryData.StageCode;
			ReceiveStageID = ReceiveDeliveryData.StageID;
			ReceiveDifficulty = ReceiveDeliveryData.Difficulty;
			ReceiveSortNumber = ReceiveDeliveryData.SortNumber;

		}
	}

	internal bool GetIsInit()
	{
		return IsInit;
	}

	internal ArtistYoukaiSelectDelivery.Type GetSenceType()
	{
		return ReceiveType;
	}

	internal void SetCurrentYoukaiCount(int cnt)
	{
		CurrentYoukaiCount.text = cnt.ToString();
	}

	/// <summary>
	/// Sets IsFilter for the rest of the scene, so later sort results also pass through the filter
	/// controller. While sorting is on, a fresh SortController re-sorts the full user list with the
	/// current key, and SetSortList then hands the result to the filter.
	/// </summary>
	public void OnFilter()
	{
		IsFilter = true;
		IsOnButton = true;
		FilterController = ArtistYoukaiFilterController.StartDialog(() => { });
		if (IsSort)
		{
			SortController = new ArtistYoukaiSortController();
			SortController.Init(Singleton<UserDataManager>.Instance.GetUserYoukaiList(), CurrentSortKey, CurrentSortBy, SetSortList);
		}
		else
		{
			FilterController.Init(Singleton<UserDataManager>.Instance.GetUserYoukaiList(), null, SetListFilter);
		}
	}

	private void SetListFilter(bool[] isActiveList, bool[] filterAttributes, bool[] filterInstuments, bool[] filterRarities)
	{
		FilterAttributes = filterAttributes;
		FilterInstruments = filterInstuments;
		FilterRarities = filterRarities;
		ListController.SetIsActiveItem(isActiveList);
		ListController.Init(UserUnitIDs);
		IsOnButton = false;
	}

	/// <summary>
	/// Sorts the list data that the list controller currently holds, not a fresh copy from the user
	/// data.
	/// </summary>
	public void OnSort()
	{
		IsSort = true;
		SortController = ArtistYoukaiSortController.StartDialog(() => { });
		SortController.Init(ListController.GetCurrentYoukaiListData(), SetSortList);
	}

	/// <summary>
	/// Old icons are turned off before the key changes and new ones turned on after it, so exactly
	/// one pair stays lit. In filter mode, the stored filter arrays are reapplied when no dialog is
	/// active (IsOnButton false) or the screen is inactive; otherwise the sorted list goes to the
	/// open filter dialog.
	/// </summary>
	private void SetSortList(List<UserYoukai> userYoukaiSortList, SortData.SortKey sortKey, SortManager.SortedBy sortBy)
	{
		ChangeSortIcon(false);
		CurrentSortKey = (int)sortKey;
		CurrentSortBy = (int)sortBy;
		ChangeSortIcon(true);

		if (IsFilter)
		{
			if (IsOnButton == false ||
				IsActive == false)
			{
				FilterController.Init(FilterAttributes, FilterInstruments, FilterRarities, userYoukaiSortList, SetSortListFilter);
			}
			else
			{
				FilterController.Init(userYoukaiSortList, null, null, SetSortListFilter, true);
			}
		}
		else
		{
			ListController.Init(UserUnitIDs, userYoukaiSortList);
		}
		IsOnButton = false;
	}

	/// <summary>
	/// Keeps the chosen filter settings for the next sort pass and rebuilds the list with the
	/// sorted, filtered entries.
	/// </summary>
	private void SetSortListFilter(List<UserYoukai> userYoukaiList, bool[] isActiveList, bool[] filterAttributes, bool[] filterInstuments, bool[] filterRarities)
	{
		FilterAttributes = filterAttributes;
		FilterInstruments = filterInstuments;
		FilterRarities = filterRarities;
		ListController.SetIsActiveItem(isActiveList);
		ListController.Init(UserUnitIDs, userYoukaiList);
		IsOnButton = false;
	}

	/// <summary>
	/// Uses the same key*2+direction layout as Init, so CurrentSortKey and CurrentSortBy must still
	/// hold the pair to toggle.
	/// </summary>
	private void ChangeSortIcon(bool isActive)
	{
		SortKeyIconList[CurrentSortKey].SetActive(isActive);
		SortByIconList[CurrentSortKey * 2 + CurrentSortBy].SetActive(isActive);
	}
}
