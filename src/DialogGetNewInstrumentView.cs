/*
 * Shows a new-instrument dialog for an owned youkai. Init sets both texts, starts loading the
 * artist card image and stores the close callback. It runs the optional open callback only after
 * that setup is done. The image name is built from the youkai's file keyword, a rarity tag chosen
 * from the instrument tier, and the instrument model. OnPushYesButton runs the close callback, and
 * Update makes the back key tap BackButton while Dialog blocks raycasts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

using MasterData;

public class DialogGetNewInstrumentView : DialogViewBase
{
	[SerializeField]
	private Text DialogTitleText;
	[SerializeField]
	private Text OneLineItemNameText;
	[SerializeField]
	private Image YoukaiArtistImage;
	[SerializeField]
	private DialogBase Dialog;
	[SerializeField]
	private Button BackButton;

	private Action CloseCallback;

	public void Init(string title, string text, int youkaiID, Action closeCallback, Action openCallBack)
	{
		DialogTitleText.text = title;
		OneLineItemNameText.text = text;

		SetYoukaiArtistDisp(youkaiID);

		CloseCallback = closeCallback;

		if (openCallBack != null)
		{
			openCallBack();
		}
	}

	/// <summary>
	/// Takes the id of an owned youkai, reads its user data, then reads its master record through
	/// youkai_id.
	/// </summary>
	private void SetYoukaiArtistDisp(int userYoukaiID)
	{
		UserYoukai ownYoukaidata = Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukaiID);
		MasterData.Youkai youkaidata = YoukaiDatabase.GetDataFromID(ownYoukaidata.youkai_id);
		string spriteCategory = string.Empty;
		int instrumentModelID = 0;

		// The tier comes from the owned level. The fourth tier and the three listed artist ids
		// always get "SSR" and the fourth model. In lower tiers, youkai id 30 gets one tag above
		// the others. Example: third tier with an id other than 30 gives "SR" and
		// InstrumentModelId3.
		InstrumentType instrumentType = Singleton<GameManager>.Instance.GetInstrumentTypeFromLevel(ownYoukaidata.level);
		if (instrumentType == InstrumentType.Fourth ||
			ownYoukaidata.youkai_id == ArtistYoukaiCardController.ArtistYoukaiIdForJibanyan ||
			ownYoukaidata.youkai_id == ArtistYoukaiCardController.ArtistYoukaiIdForKomasan ||
			ownYoukaidata.youkai_id == ArtistYoukaiCardController.ArtistYoukaiIdForUsapyon)
		{
			spriteCategory = "SSR";
			instrumentModelID = youkaidata.InstrumentModelId4();
		}
		else if (instrumentType == InstrumentType.Third)
		{
			if (youkaidata.Id() == 30)
			{
				spriteCategory = "SSR";
			}
			else
			{
				spriteCategory = "SR";
			}

			instrumentModelID = youkaidata.InstrumentModelId3();
		}
		else if (instrumentType == InstrumentType.Second)
		{
			if (youkaidata.Id() == 30)
			{
				spriteCategory = "SR";
			}
			else
			{
				spriteCategory = "R";
			}
			instrumentModelID = youkaidata.InstrumentModelId2();
		}
		else
		{
			if (youkaidata.Id() == 30)
			{
				spriteCategory = "R";
			}
			else
			{
				spriteCategory = "N";
			}

			instrumentModelID = youkaidata.InstrumentModelId();
		}

		InstrumentModel instrumentModel = Database<InstrumentModel>.Get(instrumentModelID);
		// For example, keyword K, tag SR and model M give the name "K_SR_M".
		var spriteName = string.Format("{0}_{1}_{2}", youkaidata.FileKeyword(), spriteCategory, instrumentModel.Model());

		// The sprite is assigned inside the load callback, so the image can appear after Init has
		// returned.
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.ArtistCardL, spriteName, (sprite) => {
			YoukaiArtistImage.sprite = sprite; });
	}

	public void OnPushYesButton()
	{
		if (CloseCallback != null)
		{
			CloseCallback();
		}
	}
	private void Update()
	{
		if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(BackButton);
		}
	}
}
