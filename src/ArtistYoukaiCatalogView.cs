/*
 * Shows the catalog detail panel for a selected user youkai: digit counters for level and stats,
 * an experience slider, a name image and an artist card model. SetSelectYoukai can drop selections
 * made while the card model loads or ones matching what is already shown. Otherwise it runs the
 * UpdateArtistCard coroutine, which waits for the model, fills the panel and remembers the youkai
 * and instrument for the next duplicate check. SetActiveHyphenObject switches between that view
 * and a placeholder state and forgets the remembered youkai.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using MasterData;
using System.Collections.Generic;

public class ArtistYoukaiCatalogView : MonoBehaviour
{
    [SerializeField]
    private Image YoukaiNameImage;

	[SerializeField]
	private Text InstrumentNameText;
	
	[SerializeField]
	private Image[] LevelCounters;
	
	[SerializeField]
	private Image[] PerformanceCounters;
	
	[SerializeField]
	private Image[] TechniqueCounters;
	
	[SerializeField]
	private Image[] HpCounters;
	
	[SerializeField]
	private Image[] YoukaiTotalCounters;
	
	[SerializeField]
	private GameObject HyphenObject;
	
	[SerializeField]
	private Slider ExpGaugeSlider;
	
	[SerializeField]
	private Sprite[] CounterSprites;
	
	[SerializeField]
	private ArtistYoukaiCardController ArtistCard;
	
	[SerializeField]
	private Text TipsText;

    /// <summary>
    /// Layout pairs for SetArrowBgTransform: the exp view sits higher (-19 against -32) and is
    /// taller (412 against 384).
    /// </summary>
    private const float NormalArrowBgPosY = -32f;
    private const int NormalArrowBgHeight = 384;
    private const float ExpViewBgPosY = -19f;
    private const int ExpViewHeight = 412;

    private readonly string YoukaiNamePath = "YoukaiArtistName_";
    private readonly float ChangeTipsTime = 3f;
    private string NoSelectYoukaiNamePath = "unknown";
	
	/// <summary>
	/// The last youkai and instrument actually drawn. SetSelectYoukai compares against them, and
	/// null means the next selection is never skipped as a duplicate.
	/// </summary>
	private UserYoukai CurrentUserYoukai = null;
	private int CurrentInstrumentIndex = 0;
	
	[SerializeField]
	private Button DetailButton;
	
	[SerializeField]
	private UIButtonClickMotion DetailButtonMotion;
	
	[SerializeField]
	private Image DetailButtonImage;

    [SerializeField]
    private RectTransform[] ArrowBgTransforms;

	void OnDestroy()
	{
		ArtistCard.DestroyModels();
	}
	
	internal void SetSelectYoukai(UserYoukai userYoukai, bool isUpdateCard = false)
	{
		// The loading and duplicate checks apply only while the card is visible, so a hidden card
		// always goes on to refresh. A selection made during model loading is dropped, not queued.
		if(ArtistCard.gameObject.activeSelf)
		{
			if(ArtistCard.IsModelLoading)
			{
				return;
			}
			
			// The refresh is skipped only when youkai, instrument, level, skill level and appeal
			// level all match and no update is forced. Exp and stats are not compared here.
			if(CurrentUserYoukai != null && CurrentUserYoukai.youkai_id == userYoukai.youkai_id && CurrentInstrumentIndex == userYoukai.instrument && !isUpdateCard)
			{
				bool isSame = true;
				
				isSame &= CurrentUserYoukai.level == userYoukai.level;
				isSame &= CurrentUserYoukai.skill_level == userYoukai.skill_level;
				isSame &= CurrentUserYoukai.appeal_level == userYoukai.appeal_level;
				
				if(isSame)
				{
					return;
				}
			}
		}	
		
		StartCoroutine(UpdateArtistCard(userYoukai, isUpdateCard));
	}	
	
	private IEnumerator UpdateArtistCard(UserYoukai userYoukai, bool isUpdateCard = false)
	{
		// With isUpdateCard the existing model is kept, and only the values and the card are
		// refreshed.
		if(!isUpdateCard)
		{
			ArtistCard.CreateCharacter(userYoukai.youkai_id, userYoukai.instrument, false);
		}
		
		// Yields one frame at a time until the model is ready, so the card is shown only with a
		// model in place.
		while(ArtistCard.IsModelLoading)
		{
			yield return null;
		}
		
		ArtistCard.gameObject.SetActive(true);

        HyphenObject.SetActive(false);

		SetValueImage(userYoukai.level, LevelCounters);
		
		SetValueImage(userYoukai.performance, PerformanceCounters);
		
		SetValueImage(userYoukai.technique, TechniqueCounters);
		
		SetValueImage(userYoukai.hp, HpCounters);
		
		YoukaiParameter currentyoukaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, userYoukai.level);

        int MaxLevel = YoukaiParameterDatabase.GetLevelMax(userYoukai.youkai_id);

        float expBar = 0;

        // The gauge shows progress within the current level. Example: the level needs 100 exp, the
        // next level 250, and the user has 160, giving (160 - 100) / (250 - 100) = 0.4. At the
        // maximum level there is no next row, so the gauge is full.
        if (MaxLevel > userYoukai.level)
        {
            YoukaiParameter nextyoukaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, userYoukai.level + 1);

		    float exp = userYoukai.exp - currentyoukaiParameter.Exp();
		    float nextExp = nextyoukaiParameter.Exp() - currentyoukaiParameter.Exp();
		
		    expBar = exp / nextExp;

		    ExpGaugeSlider.value = expBar;
		}
        else
        {
            ExpGaugeSlider.value = 1.0f;
        }

		Youkai youkaiData = Database<Youkai>.Get(userYoukai.youkai_id);
		
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.ArtistName, YoukaiNamePath + youkaiData.FileKeyword(), (sprite) => 
		{
			YoukaiNameImage.sprite = sprite;
		});
		
		ArtistCard.ResetView();
		
		ArtistCard.Init(0, false, false, false, false, false, userYoukai);
		
		// Recorded only after the panel is filled, so the duplicate check matches what is
		// displayed.
		CurrentUserYoukai = userYoukai;
		
		CurrentInstrumentIndex = userYoukai.instrument;
	}
	
	public void SetYoukaiTotal(int total)
	{
		SetValueImage(total, YoukaiTotalCounters);
		
		SetActiveDetailButton(total > 0);
	}
	
	/// <summary>
	/// Writes digits least significant first. For 305, image 0 gets 5, image 1 gets 0 and image 2
	/// gets 3, and images past the digit count are hidden. CounterSprites is indexed by digit, and
	/// the array needs at least as many images as the value has digits.
	/// </summary>
	private void SetValueImage(int value, Image[] valueImages)
	{
		string val = value.ToString();
		
		int valLength = val.Length;
		
		for(int i = 0; i < valLength; i++)
		{
			valueImages[i].sprite = CounterSprites[int.Parse(val[valLength - 1 - i].ToString())];
			valueImages[i].gameObject.SetActive(true);
		}
		
		for(int i = valLength; i < valueImages.Length ; i++)
		{
			valueImages[i].gameObject.SetActive(false);
		}
	}
	
	internal void ChangeItemCategoryTipsText()
	{
		TipsText.text = TextDatabase.Get("ITEM_CATEGORY_TIPS");
	}
	
	internal void ChangeArtistYoukaiCategoryTipsText()
	{
		TipsText.text = TextDatabase.Get("ARTISTYOUKAI_CATEGORY_TIPS");
	}
	
	/// <summary>
	/// Passing false clears the card's model flag, hides the card and stat counters, empties the
	/// gauge, loads the unknown name image and shows the hyphen. Passing true shows the card and
	/// counters and hides the hyphen. Either way the remembered youkai is cleared.
	/// </summary>
	internal void SetActiveHyphenObject(bool isActive)
	{
		CurrentUserYoukai = null;
		
		if(!isActive)
		{
			ArtistCard.IsModelCreated = false;	
		}
		
		ArtistCard.gameObject.SetActive(isActive);
        for (int i = 0; i < LevelCounters.Length; ++i)
        {
            LevelCounters[i].gameObject.SetActive(isActive);
        }
        for (int i = 0; i < PerformanceCounters.Length; ++i)
        {
            PerformanceCounters[i].gameObject.SetActive(isActive);
        }
        for (int i = 0; i < TechniqueCounters.Length; ++i)
        {
            TechniqueCounters[i].gameObject.SetActive(isActive);
        }
        for (int i = 0; i < HpCounters.Length; ++i)
        {
            HpCounters[i].gameObject.SetActive(isActive);
        }

        if (! isActive)
        {
            ExpGaugeSlider.value = 0;
            Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.ArtistName, YoukaiNamePath + NoSelectYoukaiNamePath, (sprite) => 
		    {
			    YoukaiNameImage.sprite = sprite;
		    });
        }

        HyphenObject.SetActive(! isActive);
	}
	
	internal void SetActiveDetailButton(bool isActive)
	{
		DetailButton.interactable = isActive;
		
		// Besides turning off interactability, the image is grayed and the click sound is
		// disabled.
		ColorManager.GrayOutImage(DetailButtonImage, !isActive);
		DetailButton.GetComponent<UIButtonClickSound>().enabled = isActive;
	}
	
	internal bool GetIsModelLoading()
	{
		return ArtistCard.IsModelLoading;
	}
    
    internal void SetArrowBgTransform(bool isExpView)
    {
        float posY = isExpView == true ? ExpViewBgPosY : NormalArrowBgPosY;
        int Height = isExpView == true ? ExpViewHeight : NormalArrowBgHeight;

        // Only the y position and the height change; x, z and width are kept.
        for (int i = 0; i < ArrowBgTransforms.Length; i++)
        {
            ArrowBgTransforms[i].localPosition =  new Vector3(ArrowBgTransforms[i].localPosition.x, posY, ArrowBgTransforms[i].localPosition.z);
            ArrowBgTransforms[i].sizeDelta = new Vector2(ArrowBgTransforms[i].sizeDelta.x, Height);
        }
    }
}
