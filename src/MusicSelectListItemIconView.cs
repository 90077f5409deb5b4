/*
 * Toggles a list item's attribute, instrument, full-achieve and new icons, and dims them with
 * masks. Init must run before SetMask, because SetMask reads the new-icon flag that Init stores.
 */
using UnityEngine;
using UnityEngine.UI;


internal class MusicSelectListItemIconView : ControllerBase
{
	
	[SerializeField]
	private GameObject[] AttributeIconList;

	
	[SerializeField]
	private Image[] InstrumentIconList;

	
	[SerializeField]
	private Image NewIcon;

	
	[SerializeField]
	private Image NewIconText;

	
	[SerializeField]
	private Image FullAchieveIcon;

	
	[Header("マスク")]
	[SerializeField]
	private Image AttributeIconOffMask;

	
	[SerializeField]
	private Image InstrumentIconOffMask;

	
	[SerializeField]
	private Image NewIconOffMask;

	
	private bool IsNewIcon;

	
	internal void Init(int attribute, int instrument, bool isFullAchieve, bool isNew)
	{
		for (int i = 0; i < this.AttributeIconList.Length; i++)
		{
			// Attribute and instrument are 1-based: attribute 2 shows only element 1, and 0 or a
			// value past the array length hides every icon.
			this.AttributeIconList[i].SetActive(i == attribute - 1);
		}
		for (int j = 0; j < this.InstrumentIconList.Length; j++)
		{
			this.InstrumentIconList[j].enabled = (j == instrument - 1);
		}
		this.FullAchieveIcon.gameObject.SetActive(isFullAchieve);
		this.IsNewIcon = isNew;
		this.NewIconOffMask.gameObject.SetActive(this.IsNewIcon);
		this.NewIcon.gameObject.SetActive(this.IsNewIcon);
	}

	
	internal void SetMask(bool isMask)
	{
		this.AttributeIconOffMask.enabled = isMask;
		this.InstrumentIconOffMask.enabled = isMask;
		// The new-icon mask shows only while masking and only if Init marked the item new.
		// OffNewIcon hides the icon but leaves this flag set.
		this.NewIconOffMask.gameObject.SetActive(isMask && this.IsNewIcon);
	}

	
	internal void OffNewIcon()
	{
		this.NewIcon.gameObject.SetActive(false);
	}

	
	internal Image GetNewIcon()
	{
		return this.NewIcon;
	}
}
