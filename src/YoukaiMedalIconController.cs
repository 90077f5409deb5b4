/*
 * A coroutine fills a medal icon's images for an item. Init starts two atlas categories loading
 * and yields once per frame until both report ready. It then looks up the item's medal, requests
 * the face sprite through a callback, and takes the frame sprite and a shared base sprite from the
 * atlas by name. Last, it shows or hides the medal root.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class YoukaiMedalIconController : MonoBehaviour
{
	[SerializeField]
    private GameObject		MedalBase;
    [SerializeField]
	private Image 			MedalFrameBase;
    [SerializeField]
    private Image 			MedalFrameImage;
	[SerializeField]
    private Image 			MedalImage;

    private readonly string YoukaiMedalCommonName = "GuestFace_";

	/// <summary>
 	///初期化
 	/// </summary>
	internal IEnumerator Init(int itemId, bool isActive = true)
	{
		Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.AudienceMedal);
		Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.GuestMedalFrame);

		// The frame and base sprite lookups below read from the atlas, so they must wait here
		// until both categories have finished loading.
		while (
			(!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.AudienceMedal)) ||
			(!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.GuestMedalFrame))
		) {
			yield return 0;
		}

		int medalId = Database<MasterData.Item>.Get(itemId).MedalId();
		MasterData.Medal medalData = Database<MasterData.Medal>.Get(medalId);

		// Slashes are removed from the medal path to form the sprite name, and the face sprite is
		// assigned only when the loader calls back.
		Singleton<ImageDataManager>.Instance.Load(
			ImageDataManager.Category.GuestMedal,
			YoukaiMedalCommonName + medalData.Path().Replace("/", ""),
			(sprite) => {
				MedalImage.sprite = sprite;
			}
		);

		var medalFrameName = "";

		// Most frames get a tribe suffix; for example, frame 2 with tribe 3 gives the prefix plus
		// classic_goketsu. BOSS and DREAM frames use the frame name alone.
		if(medalData.FrameType() != (int)MasterDataDefineLabel.MedalFrameType.BOSS && medalData.FrameType() != (int)MasterDataDefineLabel.MedalFrameType.DREAM){
			medalFrameName	= (
					YoukaiMedalDefine.YoukaiMedalFrameCommonName + 
					YoukaiMedalDefine.MedalFrameNames[medalData.FrameType()] + 
					"_" + 
					YoukaiMedalDefine.MedalTribeNames[medalData.TribeType()]
				);
		}
		else{
			medalFrameName	= (
					YoukaiMedalDefine.YoukaiMedalFrameCommonName + 
					YoukaiMedalDefine.MedalFrameNames[medalData.FrameType()]
				);
		}

		MedalFrameImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
			AtlasDataManager.Category.GuestMedalFrame,
			medalFrameName
		);

		MedalFrameBase.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
			AtlasDataManager.Category.GuestMedalFrame,
			"GuestMedal_Base_common_col"
		);


		MedalBase.SetActive (isActive);
	}
}
