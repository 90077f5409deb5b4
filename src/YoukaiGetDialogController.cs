/*
 * Shows the dialog listing the youkai just obtained. Init plays the sound, keeps the close
 * callback and adds one list item per youkai under ScrollContent. OnCloseDialog waits for the
 * close animation, runs the callback and destroys the dialog, while Update treats the back key as
 * a Yes tap whenever the dialog takes raycasts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class YoukaiGetDialogController : MonoBehaviour
{
	#region SerializeField
	[SerializeField] public DialogBase Dialog;
	[SerializeField] private Button YesButton;
	[SerializeField] private RectTransform ScrollContent;
	#endregion
	
	private Action CloseDialogCallBack = () =>
	{
	};

	private readonly string ItemListPath =
		"Prefabs/Shop/GetYoukaiDialogListItem";

	public void Init(ShopListData shopListData, Action callback)
	{
		Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.GetYoukai);

		CloseDialogCallBack = callback;

		// YoukaiLevelList needs at least as many entries as YoukaiDataList, since both are read
		// with the same index.
		for(int index = 0; index < shopListData.YoukaiDataList.Count; index++)
		{
			var itemAsset =
				Resources.Load(ItemListPath) as GameObject;

			var itemObj =
				Instantiate(itemAsset) as GameObject;
			
			itemObj.transform.SetParent(ScrollContent);
			itemObj.transform.localScale = Vector3.one;

			var pos =
				itemObj.transform.localPosition;
			pos.z = 0;
			itemObj.transform.localPosition = pos;

			itemObj.GetComponent<ShopYoukaiListItemUIController>()
				.Init(shopListData.YoukaiDataList[index],
					shopListData.YoukaiLevelList[index], shopListData, null, true);
		}
	}

	public void OnCloseDialog()
	{
		StartCoroutine(Dialog.Close(() =>
		{
			CloseDialogCallBack();
			Destroy(this.gameObject);
		}));
	}

	void Update ()
	{
		if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(YesButton);
		}
	}
}
