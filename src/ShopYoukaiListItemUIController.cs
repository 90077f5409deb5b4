/*
 * Shows one youkai shop row or dialog card. Init sets the artist card, then names the artist
 * either as text taken from the stored shop data or, in dialog mode, as a sprite loaded through a
 * callback. OnTapDetailButton sends the stored shop data to the stored callback, ignoring
 * multi-touch.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopYoukaiListItemUIController : MonoBehaviour
{
	public delegate void OnTapDetailButtonEvent(ShopListData data);

	private ShopListData ShopData;

	[SerializeField]
	private ArtistYoukaiCardController ArtistCard;

	[SerializeField]
	private Text ArtistNameText;

	[SerializeField]
	private Image ArtistNameImage;

	private ShopYoukaiListItemUIController.OnTapDetailButtonEvent CallbackTapDetailButton = delegate(ShopListData a)
	{
	};

	private readonly string YoukaiNamePath = "YoukaiArtistName_";

	public void Init(MasterData.Youkai youkai, int youkaiLevel, ShopListData data, ShopYoukaiListItemUIController.OnTapDetailButtonEvent callBack, bool isDialog)
	{
		// Null data or callback keeps the previous value; the non-dialog path reads the stored
		// shop data.
		if (data != null)
		{
			this.ShopData = data;
		}
		if (callBack != null)
		{
			this.CallbackTapDetailButton = callBack;
		}
		this.ArtistCard.Init(youkai.Id(), youkaiLevel, true, false);
		if (!isDialog)
		{
			// This path needs ShopData with a non-empty YoukaiDataList, set by this call or an
			// earlier one. It reads that list's first entry, not the youkai argument.
			this.ArtistNameText.text = this.ShopData.YoukaiDataList[0].Name();
		}
		else
		{
			Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.ArtistName, this.YoukaiNamePath + youkai.FileKeyword(), delegate(Sprite sprite)
			{
				this.ArtistNameImage.sprite = sprite;
				this.ArtistNameImage.SetNativeSize();
			});
		}
	}

	public void OnTapDetailButton()
	{
		if (Input.touchCount > 1)
		{
			return;
		}
		this.CallbackTapDetailButton(this.ShopData);
	}
}
