/*
 * Runs the plain unit picker: Init wires the snap scroll callbacks, opens the requested or stored
 * unit page and fills each list item with units sorted by unit number, clearing surplus items.
 * Page moves keep only the current page indicator lit, and a mask plus a sound accompany each
 * scroll.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitSelectNormalController : MonoBehaviour
{
	[SerializeField]
	private UnitSelectListItem[] SelectListItemList;

	[SerializeField]
	private GameObject[] PageOnImageObject;

	[SerializeField]
	private cScrollRectSnapController ScrollRectSnapController;

	[SerializeField]
	private GameObject Mask;

	public void Init(
		int defaultUnitNumber,
		System.Action<int, string> saveUnitNameCallback,
		System.Action<int> callbackClickYoukaiImage,
		System.Func<bool> isTapBanCallback,
		System.Action<bool> setIsTapCallback
	)
	{
		ScrollRectSnapController.DoInit();
		ScrollRectSnapController.pageUpdateStartCallBack = this.OnPageStartUpdate;
		ScrollRectSnapController.pageUpdateEndCallBack = this.OnPageEndUpdate;
		ScrollRectSnapController.IsTapBanCallback = isTapBanCallback;
		ScrollRectSnapController.SetIsTapCallback = setIsTapCallback;
		// Only -1 selects the stored current unit number, shifted from 1-based to a 0-based page;
		// any other value is used as given.
		if (defaultUnitNumber == -1) {
			int unitNumber = Singleton<UserDataManager>.Instance.GetCurrentUnitNo() - 1;
			ScrollRectSnapController.RequestBannerPage(unitNumber);
		} else {
			ScrollRectSnapController.RequestBannerPage(defaultUnitNumber);
		}

		List<UserUnit> userUnits = Singleton<UserDataManager>.Instance.GetUserUnitList();
		var sortUserUnits = new List<UserUnit>(userUnits);
		// The sorted copy is ascending by unit_no, so item i gets the i-th lowest unit.
		sortUserUnits.Sort((a, b) => {
			return a.unit_no - b.unit_no;
		});

		for (int i = 0; i < SelectListItemList.Length; ++i) {
			if (SelectListItemList[i] != null) {
				if (i < sortUserUnits.Count) {
					SelectListItemList[i].UpdateListItem(sortUserUnits[i], saveUnitNameCallback, callbackClickYoukaiImage, isTapBanCallback, setIsTapCallback);
				} else {
					// Surplus items get null for the unit and for every callback.
					SelectListItemList[i].UpdateListItem(null, null, null, null, null);
				}
			}
		}
	}

	private void OnPageStartUpdate()
	{
		OnPageUpdate(true);
		Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.PageMove);
		// The mask stays active until OnPageEndUpdate hides it.
		Mask.SetActive(true);
	}

	private void OnPageEndUpdate()
	{
		OnPageUpdate(false);
		Mask.SetActive(false);
	}

	private void OnPageUpdate(bool isStart)
	{
		int currentPosition = ScrollRectSnapController.currentBannerIndex;
		for (int i = 0; i < PageOnImageObject.Length; ++i) {
			PageOnImageObject[i].SetActive(false);
		}

		// currentBannerIndex must lie within PageOnImageObject.
		PageOnImageObject[currentPosition].SetActive(true);
	}

	public int GetPageIndex()
	{
		return ScrollRectSnapController.currentBannerIndex;
	}
}
