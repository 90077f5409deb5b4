/*
 * Shows the dialog listing music obtained from a shop entry. Init plays a sound, stores the close
 * callback, then fills either the preplaced title images or a scroll list of instantiated items,
 * depending on the shop type. OnCloseDialog runs the stored callback only after the close
 * coroutine finishes, then destroys the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MusicGetDialogController : MonoBehaviour
{
	[SerializeField]
	public DialogBase Dialog;

	[SerializeField]
	private Image[] MusicTextList;

	[SerializeField]
	private Button YesButton;

	[SerializeField]
	private RectTransform ScrollContent;

	[SerializeField]
	private GameObject ScrollBase;

	/// <summary>
	/// Starts as a no-op so closing before Init does not invoke a null delegate.
	/// </summary>
	private Action CloseDialogCallBack = delegate()
	{
	};

	private readonly string ItemListPath = "Prefabs/Shop/GetMusicDialogListItem";

	public void Init(ShopListData shopListData, Action callback)
	{
		Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.GetMusicScore);
		this.CloseDialogCallBack = callback;
		// Music entries reuse the preplaced title images by index, so MusicDataList must not hold
		// more entries than MusicTextList.
		if (shopListData.ShopType == ShopController.ShopType.Music)
		{
			int i = 0;
			while (i < shopListData.MusicDataList.Count)
			{
				this.MusicTextList[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, shopListData.MusicDataList[i].TitleSpriteName);
				this.MusicTextList[i].gameObject.SetActive(true);
				i++;
			}
		}
		else
		{
			this.ScrollBase.SetActive(true);
			for (int j = 0; j < shopListData.MusicDataList.Count; j++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(this.ItemListPath)) as GameObject;
				// After reparenting, scale and z are reset so each item sits flat in the scroll
				// content at unit size.
				gameObject.transform.SetParent(this.ScrollContent);
				gameObject.transform.localScale = Vector3.one;
				Vector3 localPosition = gameObject.transform.localPosition;
				localPosition.z = 0f;
				gameObject.transform.localPosition = localPosition;
				gameObject.GetComponent<ShopGetMusicDialogListItem>().Init(shopListData.MusicDataList[j]);
			}
		}
	}

	public void OnCloseDialog()
	{
		base.StartCoroutine(this.Dialog.Close(delegate
		{
			this.CloseDialogCallBack();
			UnityEngine.Object.Destroy(base.gameObject);
		}));
	}

	private void Update()
	{
		// The back key becomes a Yes tap only while the dialog blocks raycasts.
		if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(this.YesButton);
		}
	}
}
