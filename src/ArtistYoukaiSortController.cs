/*
 * Drives a sort-options dialog for a list of owned youkai. StartDialog instantiates the prefab,
 * binds the canvas camera, loads the saved SortData, masks the unselected buttons and opens the
 * dialog; the caller then passes the list and a callback through Init. The key and direction
 * buttons only edit SortData and the masks. OnSetSort saves SortData, sorts the list in place,
 * hands it to the callback and closes the dialog. Closing without sorting writes back the SortData
 * copy taken in Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 妖怪一覧ソートComponent
/// </summary>
public class ArtistYoukaiSortController : MonoBehaviour
{
	//--------------------------------------------------------------------------
	//	定数定義
	//--------------------------------------------------------------------------
	static readonly string PrefabResourcesName = "Prefabs/ArtistYoukaiSelect/Canvas_Sort";

	//--------------------------------------------------------------------------
	//	プライベート変数
	//--------------------------------------------------------------------------
	[SerializeField]
	GameObject[] SortKeyButtonMasks;
	/// <summary>
	/// This array and SortKeyButtonMasks above are indexed by the int value of SortedBy and
	/// SortKey, so each needs an entry for every value up to Descending or New. An active mask
	/// marks a choice that is not the current one.
	/// </summary>
	[SerializeField]
	GameObject[] SortByButtonMasks;
	/// <summary>
	/// Copy of SortData taken by the user-youkai Init overloads and written back by OnCloseDialog;
	/// it stays null if neither overload ran.
	/// </summary>
	SortData PreSortData;
	bool IsUserYoukaiSort = false;
	[SerializeField]
	Canvas CameraCanvas;

	[SerializeField]
	DialogBase Dialog;
	/// <summary>
	/// Starts as a fresh SortData so the handlers have a value before anything is loaded;
	/// SetSortData and Init may replace it with the instance UserDataManager returns.
	/// </summary>
	SortData SortData = new SortData();

	/// <summary>
	/// Stored by the list-entry Init overload only; OnSetSort sorts UserYoukaiListData.
	/// </summary>
	List<ArtistYoukaiSelectListData> ArtistYoukaiListData = new List<ArtistYoukaiSelectListData>();
	List<UserYoukai> UserYoukaiListData = new List<UserYoukai>();

	OnSortSelectedEvent OnSortCallbackEvent;

	//--------------------------------------------------------------------------
	//	デリゲートまたはイベントハンドラー
	//--------------------------------------------------------------------------
	internal delegate void OnSortSelectedEvent(List<UserYoukai> userYoukaiListData, SortData.SortKey sortType, SortManager.SortedBy sortBy);

	/// <summary>
	/// Static, so the callbacks outlive one dialog: a null argument to StartDialog keeps whatever
	/// an earlier call stored.
	/// </summary>
	static System.Action OnClickCloseCallBack;
	static System.Action OnClickSortCallBack;

	[SerializeField]
	Button CloseButton;


	//--------------------------------------------------------------------------
	//	パブリック関数
	//--------------------------------------------------------------------------

	// ダイアログ開く処理
	public static ArtistYoukaiSortController StartDialog(System.Action callbackOnClickClose, System.Action callbackOnClickSort = null)
	{
		if (callbackOnClickClose != null)
		{
			OnClickCloseCallBack = callbackOnClickClose;
		}
		if (callbackOnClickSort != null)
		{
			OnClickSortCallBack = callbackOnClickSort;
		}
		var res = (GameObject)Resources.Load(PrefabResourcesName);
		var gameObject = Instantiate(res) as GameObject;
		var component = gameObject.GetComponent<ArtistYoukaiSortController>();
		// SetButtonMask reads SortData, so SetSortData must run before it; both run before Open so
		// the dialog shows the current choices from its first frame.
		component.SetCanvasCamera();
		component.SetSortData();
		component.SetButtonMask();

		// Open runs as a coroutine, so this returns before opening has finished and the caller can
		// call Init right away.
		component.StartCoroutine(component.Dialog.Open());

		return component;
	}

	// ソートボタンにマスクを被せる
	void SetButtonMask()
	{
		// ソート基準ボタンにマスクを被せる
		// レベル / 人気度 / 魅力 / 体力 / スキル / アピール / 新しい順
		//　SortData.SortKey.Levelなら、0以外にマスクを適応し
		for (int index = 0; (int)SortData.SortKey.New >= index; index++)
		{
			// The loop runs over indices 0 through (int)SortKey.New inclusive, so the key values
			// must run contiguously from 0.
			bool isMask = false;
			if ((int)SortData.SortType != index)
			{
				isMask = true;
			}
			SortKeyButtonMasks[index].SetActive(isMask);
		}

		// ソート種類ボタンにマスクを被せる
		// 昇順・降順
		for (int index = 0; (int)SortManager.SortedBy.Descending >= index; index++)
		{
			// Same rule for direction; e.g. with SortBy Descending, the Descending index is
			// unmasked and every lower index is masked.
			bool isMask = false;
			if ((int)SortData.SortBy != index)
			{
				isMask = true;
			}
			SortByButtonMasks[index].SetActive(isMask);
		}
	}

	void SetCanvasCamera()
	{
		if (CameraCanvas.worldCamera == null)
		{
			CameraCanvas.worldCamera = Camera.main;
		}
	}

	void SetSortData()
	{
		if (Singleton<UserDataManager>.Instance.GetSortData() != null)
		{
			SortData = Singleton<UserDataManager>.Instance.GetSortData();
		}
	}

	// ダイアログ閉じる処理
	public void OnCloseDialog()
	{
		// A touch with more than one finger down is ignored here and in OnSetSort, and the dialog
		// stays open.
		bool isMultiTouch = (Input.touchCount > 1);
		if (isMultiTouch)
		{
			return;
		}

		// The work runs in Dialog.Close's completion callback, once the close has finished.
		StartCoroutine(Dialog.Close(() =>
		{
			if (OnClickCloseCallBack != null)
			{
				OnClickCloseCallBack();
				// The snapshot is written back only inside the close-callback branch, so with no
				// close callback registered it is not restored; the object is destroyed in either
				// case.
				if (PreSortData != null)
				{
					Singleton<UserDataManager>.Instance.SetSortData(PreSortData);
				}
			}
			Destroy(gameObject);
		}));
	}

	/// <summary>
	/// 妖怪一覧初期セットアップ
	/// </summary>
	/// <param name="youkaiDataList">Youkai data list.</param>
	/// <param name="callback">Call back.</param>
	internal void Init(List<ArtistYoukaiSelectListData> youkaiDataList, OnSortSelectedEvent callback)
	{
		// This overload reads no sort data and takes no snapshot, so closing afterwards restores
		// nothing.
		ArtistYoukaiListData = youkaiDataList;
		OnSortCallbackEvent = callback;
	}

	/// <summary>
	/// ユーザー妖怪一覧初期セットアップ
	/// </summary>
	/// <param name="userYoukaiDataList">User youkai data list.</param>
	/// <param name="callback">Callback.</param>
	internal void Init(List<UserYoukai> userYoukaiDataList, OnSortSelectedEvent callback)
	{
		UserYoukaiListData = userYoukaiDataList;
		OnSortCallbackEvent = callback;

		// ソートデータ取得
		if (Singleton<UserDataManager>.Instance.GetSortData() != null)
		{
			SortData = Singleton<UserDataManager>.Instance.GetSortData();
		}
		else
		{
			SortData = new SortData();
		}

		// A new SortData built from the current one is kept as the value OnCloseDialog writes
		// back.
		PreSortData = new SortData(SortData);
		IsUserYoukaiSort = true;

	}

	/// <summary>
	/// ユーザー妖怪一覧のセットアップとソート
	/// </summary>
	/// <param name="userYoukaiDataList">User youkai data list.</param>
	/// <param name="callback">Callback.</param>
	internal void Init(List<UserYoukai> userYoukaiDataList, int sortKey = 0, int sortBy = 1, OnSortSelectedEvent callback = null)
	{
		// A call with only a list and a callback binds to the two-parameter overload above;
		// reaching this one needs the int arguments or a named callback.
		UserYoukaiListData = userYoukaiDataList;
		OnSortCallbackEvent = callback;

		// ソートデータ取得
		if (Singleton<UserDataManager>.Instance.GetSortData() != null)
		{
			SortData = Singleton<UserDataManager>.Instance.GetSortData();
		}
		else
		{
			SortData = new SortData();
		}

		PreSortData = new SortData(SortData);
		IsUserYoukaiSort = true;

		// Unlike the overload above, this one sorts at once: OnSetSort saves, sorts, fires the
		// callback and, when Dialog is set, closes and destroys this object.
		OnSetSort();
	}

	/// <summary>
	/// 初期妖怪一覧ソート
	/// </summary>
	public void OnSetSort()
	{
		bool isMultiTouch = (Input.touchCount > 1);
		if (isMultiTouch)
		{
			return;
		}

		// The choice is stored before sorting, so it is saved even when no callback is set.
		Singleton<UserDataManager>.Instance.SetSortData(SortData);
		List<UserYoukai> userYoukaiList = new List<UserYoukai>();

		// ソート種類により分岐
		// 妖怪一覧
		userYoukaiList = UserYoukaiListData;

		//レベル
		if (SortData.SortType == SortData.SortKey.Level)
		{
			// In every MultiSort branch the chosen stat comes first, the remaining stats follow in
			// the order level, performance, technique, hp, skill_level, appeal_level, and
			// created_at and id come last. SortData.SortBy is read on every comparison.
			userYoukaiList.Sort((a, b) =>
				SortManager.MultiSort(a, b, SortData.SortBy,
				t => t.level,
				t => t.performance,
				t => t.technique,
				t => t.hp,
				t => t.skill_level,
				t => t.appeal_level,
				t => t.created_at,
				t => t.id
			)
			);
		}
		//人気度
		if (SortData.SortType == SortData.SortKey.Performance)
		{
			userYoukaiList.Sort((a, b) =>
				SortManager.MultiSort(a, b, SortData.SortBy,
				t => t.performance,
				t => t.level,
				t => t.technique,
				t => t.hp,
				t => t.skill_level,
				t => t.appeal_level,
				t => t.created_at,
				t => t.id
			)
			);
		}
		//魅力
		if (SortData.SortType == SortData.SortKey.Technique)
		{
			userYoukaiList.Sort((a, b) =>
				SortManager.MultiSort(a, b, SortData.SortBy,
				t => t.technique,
				t => t.level,
				t => t.performance,
				t => t.hp,
				t => t.skill_level,
				t => t.appeal_level,
				t => t.created_at,
				t => t.id
			)
			);
		}
		//体力
		if (SortData.SortType == SortData.SortKey.HP)
		{
			userYoukaiList.Sort((a, b) =>
				SortManager.MultiSort(a, b, SortData.SortBy,
				t => t.hp,
				t => t.level,
				t => t.performance,
				t => t.technique,
				t => t.skill_level,
				t => t.appeal_level,
				t => t.created_at,
				t => t.id
			)
			);
		}
		//スキル
		if (SortData.SortType == SortData.SortKey.SkillLevel)
		{
			userYoukaiList.Sort((a, b) =>
				SortManager.MultiSort(a, b, SortData.SortBy,
				t => t.skill_level,
				t => t.level,
				t => t.performance,
				t => t.technique,
				t => t.hp,
				t => t.appeal_level,
				t => t.created_at,
				t => t.id
			)
			);

		}
		//アピール
		if (SortData.SortType == SortData.SortKey.AppealLevel)
		{
			userYoukaiList.Sort((a, b) =>
				SortManager.MultiSort(a, b, SortData.SortBy,
				t => t.appeal_level,
				t => t.level,
				t => t.performance,
				t => t.technique,
				t => t.hp,
				t => t.skill_level,
				t => t.created_at,
				t => t.id
			)
			);

		}

		//新しい順
		if (SortData.SortType == SortData.SortKey.New)
		{
			// New passes id as CompositeSort's first pair and created_at as its second, with
			// SortData.SortBy as the first direction and Ascending as the second.
			userYoukaiList.Sort((a,b) =>
				SortManager.CompositeSort(a.id, b.id, a.created_at, b.created_at, SortData.SortBy, SortManager.SortedBy.Ascending)
			);
		}

		if (OnSortCallbackEvent != null)
		{
			OnSortCallbackEvent(userYoukaiList, SortData.SortType, SortData.SortBy);
		}

		if (Dialog != null)
		{
			// Close callback, then sort callback, then Destroy; no snapshot is restored on this
			// path.
			StartCoroutine(Dialog.Close(() =>
			{
				if (OnClickCloseCallBack != null)
				{
					OnClickCloseCallBack();
				}

				if (OnClickSortCallBack != null)
				{
					OnClickSortCallBack();
				}
				Destroy(gameObject);
			}));
		}

	}

	/// <summary>
	/// ユーザー妖怪一覧ソート
	/// </summary>
	internal static List<UserYoukai> ExecuteSort(List<UserYoukai> userYoukaiList, SortData.SortKey sortType, SortManager.SortedBy sortBy)
	{
		//Levelソート
		if (sortType == SortData.SortKey.Level)
		{
			// For Level, Performance, Technique, HP and New, CompositeSort gets the chosen field
			// as its first pair and id as its second with Ascending. The same list is returned
			// after being sorted in place.
			userYoukaiList.Sort((a, b) => SortManager.CompositeSort(a.level,b.level,a.id, b.id, sortBy, SortManager.SortedBy.Ascending));
		}

		//人気度ソート
		if (sortType == SortData.SortKey.Performance)
		{
			userYoukaiList.Sort((a, b) => SortManager.CompositeSort(a.performance, b.performance, a.id, b.id, sortBy, SortManager.SortedBy.Ascending));

		}
		//魅力ソート
		if (sortType == SortData.SortKey.Technique)
		{
			userYoukaiList.Sort((a, b) => SortManager.CompositeSort(a.technique, b.technique, a.id, b.id, sortBy, SortManager.SortedBy.Ascending));

		}
		//体力ソート
		if (sortType == SortData.SortKey.HP)
		{
			userYoukaiList.Sort((a, b) => SortManager.CompositeSort(a.hp, b.hp, a.id, b.id, sortBy, SortManager.SortedBy.Ascending));

		}

		//Skillソート
		if (sortType == SortData.SortKey.SkillLevel)
		{
		}
		//Perfectionソート
		if (sortType == SortData.SortKey.AppealLevel)
		{
		}

		//New
		if (sortType == SortData.SortKey.New)
		{
			userYoukaiList.Sort((a, b) => SortManager.CompositeSort(a.created_at, b.created_at, a.id, b.id, sortBy, SortManager.SortedBy.Ascending));
		}

		return userYoukaiList;
	}

	/// <summary>
	/// レベルでソートする
	/// </summary>
	public void OnSortByLevel()
	{


		// 選択している状態で、もう一度行うと何もしない。
		if (SortData.SortType != SortData.SortKey.Level)
		{
			// The old key's button is masked before SortType changes, because its index comes from
			// the current value; then the new key's button is unmasked. No sorting happens until
			// OnSetSort.
			SortKeyButtonMasks[(int)SortData.SortType].SetActive(true);


			SortData.SortType = SortData.SortKey.Level;
			SortKeyButtonMasks[(int)SortData.SortKey.Level].SetActive(false);
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// 人気度でソートする
	/// </summary>
	public void OnSortByPerformance()
	{
		// 選択している状態で、もう一度行うと何もしない。
		if (SortData.SortType != SortData.SortKey.Performance)
		{
			SortKeyButtonMasks[(int)SortData.SortType].SetActive(true);

			SortData.SortType = SortData.SortKey.Performance;
			SortKeyButtonMasks[(int)SortData.SortKey.Performance].SetActive(false);
		}
		else
		{
			return;
		}

	}

	/// <summary>
	/// 魅力でソートする
	/// </summary>
	public void OnSortByCharm()
	{

		// 選択している状態で、もう一度行うと何もしない。
		if (SortData.SortType != SortData.SortKey.Technique)
		{
			SortKeyButtonMasks[(int)SortData.SortType].SetActive(true);

			SortData.SortType = SortData.SortKey.Technique;
			SortKeyButtonMasks[(int)SortData.SortKey.Technique].SetActive(false);
		}
		else
		{
			return;
		}

	}

	/// <summary>
	/// 体力でソートする
	/// </summary>
	public void OnSortByHP()
	{

		// 選択している状態で、もう一度行うと何もしない。
		if (SortData.SortType != SortData.SortKey.HP)
		{
			SortKeyButtonMasks[(int)SortData.SortType].SetActive(true);

			SortData.SortType = SortData.SortKey.HP;
			SortKeyButtonMasks[(int)SortData.SortKey.HP].SetActive(false);
		}
		else
		{
			return;
		}

	}

	/// <summary>
	/// スキルでソートする
	/// </summary>
	public void OnSortBySkillLevel()
	{


		// 選択している状態で、もう一度行うと何もしない。
		if (SortData.SortType != SortData.SortKey.SkillLevel)
		{
			SortKeyButtonMasks[(int)SortData.SortType].SetActive(true);


			SortData.SortType = SortData.SortKey.SkillLevel;
			SortKeyButtonMasks[(int)SortData.SortKey.SkillLevel].SetActive(false);
		}
		else
		{
			return;
		}

	}

	/// <summary>
	/// アピール度でソートする
	/// </summary>
	public void OnSortByAppealLevel()
	{

		// 選択している状態で、もう一度行うと何もしない。
		if (SortData.SortType != SortData.SortKey.AppealLevel)
		{
			SortKeyButtonMasks[(int)SortData.SortType].SetActive(true);

			SortData.SortType = SortData.SortKey.AppealLevel;
			SortKeyButtonMasks[(int)SortData.SortKey.AppealLevel].SetActive(false);
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// 新しい順でソートする
	/// </summary>
	public void OnSortByNew()
	{

		// 選択している状態で、もう一度行うと何もしない。
		if (SortData.SortType != SortData.SortKey.New)
		{
			SortKeyButtonMasks[(int)SortData.SortType].SetActive(true);

			SortData.SortType = SortData.SortKey.New;
			SortKeyButtonMasks[(int)SortData.SortKey.New].SetActive(false);
		}
		else
		{
			return;
		}

	}

	/// <summary>
	/// 降順に表示する
	/// </summary>
	public void OnDescending()
	{
		// 選択している状態で、もう一度行うと何もしない。
		if (SortData.SortBy != SortManager.SortedBy.Descending)
		{
			// Same mask swap for direction; e.g. going from Ascending to Descending activates the
			// Ascending mask and clears the Descending one.
			SortByButtonMasks[(int)SortData.SortBy].SetActive(true);

			SortData.SortBy = SortManager.SortedBy.Descending;
			SortByButtonMasks[(int)SortManager.SortedBy.Descending].SetActive(false);
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// 昇順に表示する
	/// </summary>
	public void OnAscending()
	{

		// 選択している状態で、もう一度行うと何もしない。
		if (SortData.SortBy != SortManager.SortedBy.Ascending)
		{
			SortByButtonMasks[(int)SortData.SortBy].SetActive(true);

			SortData.SortBy = SortManager.SortedBy.Ascending;
			SortByButtonMasks[(int)SortManager.SortedBy.Ascending].SetActive(false);
		}
		else
		{
			return;
		}
	}



	/// <summary>
	/// Update
	/// </summary>
	void Update()
	{
		// The back key acts only while Dialog.IsBlocksRaycasts() is true, and then emulates a tap
		// on CloseButton so it goes through that button's own click handling.
		if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(CloseButton);
		}
	}

}
