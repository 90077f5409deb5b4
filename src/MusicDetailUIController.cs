/*
 * Fills a music detail panel: title sprite, lyricist and composer credits, level pips, attribute
 * icon, difficulty, recommended instrument icons and three result rows. Init does the full setup
 * and stores the result/select mode and the music status. ChangeUI then refreshes the level,
 * difficulty, rows and preview button when the difficulty changes, reading those stored values, so
 * Init must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MusicDetailUIController :MonoBehaviour
{
	[SerializeField] Image MusicTitle;
	[SerializeField] Text SingerText;
	[SerializeField] Text LyricsText;
	[SerializeField] Text ComposerText;
	[SerializeField] GameObject[] AttributeImeagList;
	[SerializeField] Image[] InstrumentIdIconList;
	[SerializeField] Image[] InstrumentIdIconImageList;
	[SerializeField] GameObject PreviewButton;
	[SerializeField] GameObject PreviewOffMask;
	/// <summary>
	/// Stored by Init so ChangeUI leaves the preview button alone in result/select mode.
	/// </summary>
	bool IsResultOrSelect = false;

	[SerializeField]
	private List<MusicDetailListItemUIView> ViewList = new List<MusicDetailListItemUIView>();

	[SerializeField]
	private List<Image> LevelImageList = new List<Image>();

	[SerializeField]
	private List<GameObject> DifficultyButtonList = new List<GameObject>();
	[SerializeField]
	private List<GameObject> DifficultyButtonBaseList = new List<GameObject>();

	readonly float NoteGapWidth = 9.5f;
	/// <summary>
	/// Defaults to Enable and is overwritten only when Init runs outside result/select mode.
	/// </summary>
	int CurrentUserMusicDataStatus = (int)MusicManager.Status.Enable;

    internal void Init(string titleSpriteName, string singerName, string lyristName ,string ComposerName ,int difficulty, int level, YoukaiAttribute attribute,
        InstrumentCategory[] recommendationInstIdList, MusicDetailListData data, int status, bool isResultOrSelect = false, bool isEnableDifficulty = false)
    {
        MusicTitle.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, titleSpriteName);
		MusicTitle.SetNativeSize();
		SingerText.text = singerName;
		LyricsText.text = TextDatabase.Get("MUSIC_LYRIST_TEXT") + lyristName;
		ComposerText.text = TextDatabase.Get("MUSIC_COMPOSER_TEXT") + ComposerName;
		SetLevelImage(level);
		SetAttributeImage(attribute);
		IsResultOrSelect = isResultOrSelect;
		if (!isResultOrSelect)
		{
			SetDifficultyImage(difficulty);
			// Only the disabled state is written here; ChangeUI writes both the button and its
			// mask.
			if(status != (int)MusicManager.Status.Enable || isEnableDifficulty == false)
			{
				PreviewButton.SetActive(false);
				PreviewOffMask.SetActive(true);
			}
			CurrentUserMusicDataStatus = status;
		}
		else
		{
			SetDifficultyButton(difficulty);
			PreviewButton.SetActive(false);
		}
		SetInstrumentIdListImage(recommendationInstIdList);
		// Exactly three rows are filled, so ViewList and every list in data need at least three
		// entries.
		for(int count = 0; count < 3; count++)
		{
			ViewList[count].SetItemUI(data.ResultCounterList[count], data.RankCounterList[count], data.ItemIDList[count], data.ItemCountList[count], data.GageFillAmount[count], data.RankValue[count]);
		}
    }

	internal void ChangeUI(int difficulty, int level, MusicDetailListData data, bool isEnableDifficulty)
	{
		SetLevelImage(level);
		SetDifficultyImage(difficulty);
		for(int count = 0; count < 3; count++)
		{
			ViewList[count].SetItemUI(data.ResultCounterList[count], data.RankCounterList[count], data.ItemIDList[count], data.ItemCountList[count], data.GageFillAmount[count], data.RankValue[count]);
		}
		if (IsResultOrSelect == false)
		{
			// For example, if the status is Enable and the difficulty is enabled, the button shows
			// and the mask hides; if either is not met, the opposite happens.
			bool isButtonActive = (CurrentUserMusicDataStatus == (int)MusicManager.Status.Enable && isEnableDifficulty);
			PreviewButton.SetActive(isButtonActive);
			PreviewOffMask.SetActive(!isButtonActive);
		}
	}

	void SetLevelImage(int level)
	{
		for(int count = 0; count < LevelImageList.Count; count++)
		{
			// Enables only even indices below level. For example, level 5 enables indices 0, 2 and
			// 4, and level 4 enables 0 and 2; odd indices are always disabled.
			LevelImageList[count].enabled = count <= level - 1 && count % 2 == 0 ? true : false;
		}
	}

	void SetDifficultyImage(int difficulty)
	{
		for(int count = 0; count < DifficultyButtonList.Count; count++)
		{
			// Only the entry equal to difficulty stays active; a value outside the list hides them
			// all.
			DifficultyButtonList[count].SetActive(count == difficulty ? true : false);
		}
	}

    /// <summary>
    /// Shows only the chosen difficulty and moves its base to the position of base entry 1, so the
    /// list needs at least two entries. It then disables the Button, click motion and click sound,
    /// because !isEnable is false inside this branch, leaving a display-only badge.
    /// </summary>
    internal void SetDifficultyButton(int difficulty)
    {
        for (int count = 0; count < DifficultyButtonList.Count; count++)
        {
            bool isEnable = count == difficulty ? true : false;
            DifficultyButtonList[count].SetActive(isEnable);
            DifficultyButtonBaseList[count].SetActive(isEnable);
            if (isEnable)
            {
                DifficultyButtonBaseList[count].transform.position = DifficultyButtonBaseList[1].transform.position;
                DifficultyButtonBaseList[count].GetComponent<Button>().enabled = !isEnable;
                DifficultyButtonBaseList[count].GetComponent<UIButtonClickMotion>().enabled = !isEnable;
                DifficultyButtonBaseList[count].GetComponent<UIButtonClickSound>().enabled = !isEnable;
            }
        }
    }

	void SetAttributeImage(YoukaiAttribute attribute)
	{
		for(int count = 0; count < AttributeImeagList.Length; count++)
		{
			// Attribute values are offset by one, so value 1 shows index 0 and value 0 shows
			// nothing.
			AttributeImeagList[count].SetActive(count == (int)attribute - 1 ? true : false);
		}
	}

	void SetInstrumentIdListImage(InstrumentCategory[] recommendationInstIdList)
	{
		for(int count = 0; count < 3; count++)
		{
			// A category of 0 leaves that slot's current sprite unchanged; category N copies icon
			// N-1 from the source image list.
			if (recommendationInstIdList[count] != 0)
			{
				InstrumentIdIconList[count].sprite = InstrumentIdIconImageList[(int)recommendationInstIdList[count] - 1].sprite;
			}
		}
	}
}
