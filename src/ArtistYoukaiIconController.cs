/*
 * Sets up one artist card icon from a user youkai ID. Init looks up the user record, then its
 * master data and instrument model, and switches on the rarity, unit, favorite, new and select
 * overlays and fills the level and name texts. Init also keeps the rarity-specific select mask,
 * and SetActiveSelectMask later toggles it together with the main select mask, so Init must run
 * first for the rarity mask to follow. SetOffMask hides the select mask and shows or hides the off
 * mask.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtistYoukaiIconController : MonoBehaviour
{
	[SerializeField] private Image YoukaiImage;
	[SerializeField] private Image CardBg;
	[SerializeField] private Image InstrumentImage;
	[SerializeField] private GameObject[] RealityIcons;
	[SerializeField] private Image AttributeFrameImage;
	[SerializeField] private Image RarityFrameImage;
	[SerializeField] private Image AttributeIconImage;
	[SerializeField] private GameObject UnitIcon;
	[SerializeField] private GameObject FavoriteIcon;
	[SerializeField] private GameObject NewIcon;
	[SerializeField] private GameObject SelectMask;
	[SerializeField] private GameObject SelectOffMask;
	[SerializeField] private GameObject[] RealityIconSelectMasks;
	[SerializeField] private Text ParameterText;
	[SerializeField] private Text LevelText;
	[SerializeField] private Text YoukaiNameText;

	GameObject RealityIconMask;

	internal void Init(int userYoukaiID,
						bool isUnit = false,
						bool isFavorite = false,
						bool isNew = false,
						bool isSelect = false)
	{
		if(YoukaiImage != null)
		{};

		if(ParameterText != null)
		{}

		var userYoukaiData = Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukaiID);
		var youkaiData = YoukaiDatabase.GetDataFromID(userYoukaiData.youkai_id);
		var instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId());

		// Rarity is 1-based here: rarity 1 turns on RealityIcons[0], and a rarity of 0 or above
		// the array length throws.
		RealityIcons[youkaiData.Rarity() - 1].SetActive(true);
		UnitIcon.SetActive(isUnit);
		FavoriteIcon.SetActive(isFavorite);
		NewIcon.SetActive(isNew);
		SelectMask.SetActive(isSelect);

		LevelText.text = "Lv." + userYoukaiData.level;

		// An empty mask array leaves RealityIconMask null, so SetActiveSelectMask then toggles
		// only SelectMask.
		if(RealityIconSelectMasks.Length > 0)
		{
			RealityIconMask = RealityIconSelectMasks[youkaiData.Rarity() - 1];
		}

		// The name text is optional in the prefab and is filled only when assigned.
		if(YoukaiNameText != null)
		{
			YoukaiNameText.text = youkaiData.Name();
		}
	}

	internal void SetActiveNewIcon(bool isActive)
	{
		NewIcon.SetActive(isActive);
	}
	internal void SetActiveUnitIcon(bool isActive)
	{
		if (UnitIcon != null)
		{
			UnitIcon.SetActive(isActive);
		}
	}
	internal void SetActiveSelectMask(bool isActive)
	{
		SelectMask.SetActive(isActive);
		if(RealityIconMask != null)
		{
			RealityIconMask.SetActive(isActive);
		}
	}
	internal void SetOffMask(bool isActive)
	{
		// Clears the main select mask regardless of isActive; the rarity mask kept by Init is left
		// as it is.
		SelectMask.SetActive(false);
		SelectOffMask.SetActive(isActive);
	}
}
