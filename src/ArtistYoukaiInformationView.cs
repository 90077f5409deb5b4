/*
 * Fills the artist youkai information screen for one user youkai and manages its 3D model and
 * appeal playback. SetSelectYoukai writes the counters, exp gauge, attribute and instrument icons,
 * technique and skill texts and instrument buttons, then requests a model for the current
 * instrument. Instrument taps go through ChangeTapInstrumentButton, which rebuilds the button
 * states and swaps in a new model through CharacterCreateController. The previous model is kept
 * until the new one arrives, and its Y rotation is carried over. IsModelCreated marks a pending
 * model request and IsExecAppeal a running appeal; the controller reads both to block input.
 * StartAppealWaza begins playback, and Update advances it each frame until AppealController
 * reports the end.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using MasterData;

public class ArtistYoukaiInformationView : MonoBehaviour
{
    [SerializeField]
    private Image YoukaiNameImage;

    [SerializeField]
    private Image[] LevelCounters;

    [SerializeField]
    private Image[] MaxLevelCounters;

    [SerializeField]
    private Image[] PerformanceCounters;
	
    [SerializeField]
    private Image[] TechniqueCounters;
	
    [SerializeField]
    private Image[] HpCounters;
	
    [SerializeField]
    private Image[] AgilityCounters;

    [SerializeField]
    private Image[] DefenceCounters;

    [SerializeField]
    private Image ExpGauge;

    [SerializeField]
    private Sprite[] CounterSprites;
	
    [SerializeField]
    private GameObject[] AttributeIconObjects;
	
    [SerializeField]
    private GameObject[] InstrumentIconRarityBgObjects;

    [SerializeField]
    private GameObject[] InstrumentIconObjects;
	
    [SerializeField]
    private Text WazaName;
	
    [SerializeField]
    private Image WazaLevel;
	
    [SerializeField]
    private Image WazaLevelMax;
	
    [SerializeField]
    private Text WazaInfoRhythm;
	
	[SerializeField]
	private Text WazaInfoLiveBattle;
	
	[SerializeField]
	private GameObject[] WazaSouls;
	
    [SerializeField]
    private Image SkillLevel;
	
    [SerializeField]
    private Image SkillLevelMax;
	
    [SerializeField]
    private Text SkillInfo;
	
    [SerializeField]
    private Text Description;
	
	[SerializeField]
	private GameObject InstrumentChangeMsg;
	
	[SerializeField]
	private InstrumentSelectButtonController[] InstrumentSelectButtonControllers;
	
    private readonly string YoukaiNamePath = "YoukaiArtistName_";
    private readonly int WazaLevelMaxValue = 9;
    private readonly int SkillLevelMaxValue = 9;

    private readonly int EmptyLeftLimit = 2;

	/// <summary>
	/// Holds the caller's object itself, so the instrument update after a model load is visible to
	/// whoever passed it in.
	/// </summary>
	public UserYoukai CurrentUserYoukai { private set; get; }
	
	private int CurrentInstrumentIndex = 0;
	
	[SerializeField]
	private ArtistYoukaiTouchCtrl ArtistYoukaiTouchCtrl;
	
	private GameObject YoukaiObj = null;
	private GameObject InstrumentObj = null;
	
	/// <summary>
	/// True from a model request until its callback runs. The controller and instrument taps read
	/// it to refuse new actions.
	/// </summary>
	internal bool IsModelCreated = false;
	
	[SerializeField]
	private AppealWazaController AppealController;
	
	internal bool IsExecAppeal = false;
	internal bool IsUpdateAppeal = false;
	
	private readonly int AppealWazaCharaNum = 0;
	
	[SerializeField]
	private GameObject EventTriggerBanCanvas;
	
	/// <summary>
	/// The Y rotation of the model being replaced, carried to the new one; 0 means nothing to
	/// carry.
	/// </summary>
	private float CharaRotYPre = 0;
	
    void Update()
    {
		UpdateAppealWaza();
    }
    
	internal void SetSelectYoukai(UserYoukai userYoukai)
	{
		CurrentUserYoukai = userYoukai;
        int MaxLevel = YoukaiParameterDatabase.GetLevelMax(userYoukai.youkai_id);

		// Level passes true, which after the inversion in SetValueImage takes the plain
		// hide-unused path. The other counters take the shifting path.
		SetValueImage(userYoukai.level, LevelCounters, true);
		
		SetValueImage(userYoukai.performance, PerformanceCounters);
		
		SetValueImage(userYoukai.technique, TechniqueCounters);
		
		SetValueImage(userYoukai.hp, HpCounters);
		
		SetValueImage(userYoukai.agility, AgilityCounters);
		
		SetValueImage(userYoukai.defense, DefenceCounters);

        SetValueImage(MaxLevel, MaxLevelCounters);

		Youkai youkaiData = Database<Youkai>.Get(userYoukai.youkai_id);

        YoukaiParameter currentyoukaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, userYoukai.level);

        int MaxYoukaiLevel = YoukaiParameterDatabase.GetLevelMax(userYoukai.youkai_id);

        float expBar = 0;

        // Same gauge as in the catalog: progress inside the current level, and full at the maximum
        // level.
        if (MaxYoukaiLevel > userYoukai.level)
        {
            YoukaiParameter nextyoukaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, userYoukai.level + 1);

            float exp = userYoukai.exp - currentyoukaiParameter.Exp();
            float nextExp = nextyoukaiParameter.Exp() - currentyoukaiParameter.Exp();

            expBar = exp / nextExp;

            ExpGauge.fillAmount = expBar ;
        }
        else
        {
            ExpGauge.fillAmount = 1.0f;
        }

		// Attribute values start at 1 and icon indexes at 0.
		SetActiveTargetOnly(AttributeIconObjects, youkaiData.YoukaiAttribute() - 1);
		
		InstrumentType currentInstrumentType
			 = ((InstrumentType)CurrentUserYoukai.instrument);

        // Values of 4 and above are logged and treated as the first instrument.
        if((int)currentInstrumentType >= 4)
        {
            Debug.LogWarning("Invalid instrumentIndex = " + currentInstrumentType);
            currentInstrumentType = InstrumentType.First;
        }

		int instrumentId = youkaiData.InstrumentModelId();
		
		// A fourth instrument that uses the same model as the third is treated as the third for
		// the selected button and the loaded model. The rarity below still uses the stored
		// instrument value.
		if(currentInstrumentType == InstrumentType.Fourth)
		{
			instrumentId = youkaiData.InstrumentModelId4();
			
			if(instrumentId == youkaiData.InstrumentModelId3())
			{
				currentInstrumentType = InstrumentType.Third;
			}
		}
		else if(currentInstrumentType == InstrumentType.Third)
		{
			instrumentId = youkaiData.InstrumentModelId3();
		}
		else if(currentInstrumentType == InstrumentType.Second)
		{
			instrumentId = youkaiData.InstrumentModelId2();
		}
		else
		{
			instrumentId = youkaiData.InstrumentModelId();
		}
		
		InstrumentModel instrumentData = Database<InstrumentModel>.Get(instrumentId);
	
		SetActiveTargetOnly(InstrumentIconObjects, instrumentData.Category() - 1);

        SetInstrumentIconRarity(youkaiData, (InstrumentType)CurrentUserYoukai.instrument);
		
        YoukaiAppeal WazaData = Database<YoukaiAppeal>.Get(youkaiData.YoukaiAppealId());
		
		WazaName.text = WazaData.Name();
        // Levels index CounterSprites directly, so each is shown as a single digit against a fixed
        // maximum of 9.
        WazaLevel.sprite = CounterSprites[userYoukai.appeal_level];
        WazaLevelMax.sprite = CounterSprites[WazaLevelMaxValue];
		
		WazaInfoRhythm.text = YoukaiAppealParameterDatabase.GetAppealDescriptionFromIdAndLevel(
				youkaiData.YoukaiAppealId(), userYoukai.appeal_level, true, 0, "#ffffff");
		WazaInfoLiveBattle.text = YoukaiAppealParameterDatabase.GetAppealDescriptionFromIdAndLevel(
				youkaiData.YoukaiAppealId(), userYoukai.appeal_level, false, youkaiData.YoukaiModelId(), "#ffffff");
		
		YoukaiAppealParameter appealParameter = YoukaiAppealParameterDatabase.GetYoukaiAppealIdAndLevel(youkaiData.YoukaiAppealId(), userYoukai.appeal_level);
		
		// All soul icons are hidden, then the first AttackGaugeConsumption icons are shown. A
		// consumption of 3 lights icons 0 to 2, and WazaSouls must hold at least that many.
		for(int i = 0; i < WazaSouls.Length; i++)
		{
			WazaSouls[i].SetActive(false);		
		}
		
		int turnNum = appealParameter.AttackGaugeConsumption();
		
		for(int i = 0; i <turnNum; i++)
		{
			WazaSouls[i].SetActive(true);
		}	

		SkillLevel.sprite = CounterSprites[userYoukai.skill_level];
        SkillLevelMax.sprite = CounterSprites[SkillLevelMaxValue];
        SkillInfo.text = YoukaiSkillParameterDatabase.GetSkillDescriptionFromIdAndLevel(youkaiData.YoukaiSkillId(), userYoukai.skill_level, "#ffffff");
        Description.text = youkaiData.Description();

        Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.ArtistName, YoukaiNamePath + youkaiData.FileKeyword(), (sprite) =>
        {
            YoukaiNameImage.sprite = sprite;
		});

		// Once a pair of neighbouring model ids matches, the flag stays false for every later
		// button. Example with ids A, B, B, C: buttons 0 and 1 and the message show, while buttons
		// 2 and 3 are hidden.
		bool isChangeInstrumentReq = true;

		if(youkaiData.InstrumentModelId() == youkaiData.InstrumentModelId2())
		{
			isChangeInstrumentReq = false;
		}
		
		InstrumentSelectButtonControllers[0].SetActive(isChangeInstrumentReq);
		InstrumentSelectButtonControllers[1].SetActive(isChangeInstrumentReq);
		InstrumentChangeMsg.SetActive(isChangeInstrumentReq);


		if(youkaiData.InstrumentModelId2() == youkaiData.InstrumentModelId3())
		{
			isChangeInstrumentReq = false;
		}
				
		InstrumentSelectButtonControllers[2].SetActive(isChangeInstrumentReq);


		if(youkaiData.InstrumentModelId3() == youkaiData.InstrumentModelId4())
		{
			isChangeInstrumentReq = false;
		}
				
		InstrumentSelectButtonControllers[3].SetActive(isChangeInstrumentReq);

		InitInstrumentButtons((int)currentInstrumentType);

		LoadModelChara((int)currentInstrumentType, false);
	}
	
	private void SetValueImage(int value, Image[] valueImages, bool isEmptyLeft = false)
	{
        // The flag is inverted here. Callers passing true get the plain hide-unused branch, and
        // the default false gets the shifting branch.
        isEmptyLeft = !isEmptyLeft;

		string val = value.ToString();
		
		int valLength = val.Length;
		
		for(int i = 0; i < valLength; i++)
		{
			valueImages[i].sprite = CounterSprites[int.Parse(val[valLength - 1 - i].ToString())];
			
			valueImages[i].gameObject.SetActive(true);
		}
		
		if(!isEmptyLeft)
		{
			for(int i = valLength; i < valueImages.Length ; i++)
			{
				valueImages[i].gameObject.SetActive(false);
			}
		}
		else
		{
			//値が左端の方だけ存在しないので、スプライトの格納先を式で求めて左詰めしていく

            int valueImageIndex = 0;
			// Arrays shorter than EmptyLeftLimit skip shifting. For each unused slot, every sprite
			// moves up one index and the next lowest image is hidden. Example with three images
			// and 45: images 0 and 1 get 5 and 4. One shift gives image 1 the 5 and image 2 the 4,
			// and image 0 is hidden.
			if(valueImages.Length >= EmptyLeftLimit)
			{
				for(int i = valLength; i < valueImages.Length; i++)
                {
                    for (int iImage = valueImages.Length - EmptyLeftLimit; iImage >= 0; --iImage)
                    {
                        valueImages[iImage + 1].sprite = valueImages[iImage].sprite;
                    }

                    valueImages[valueImageIndex++].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// targetIndex must be inside the array; callers subtract 1 from 1-based data values.
	/// </summary>
	private void SetActiveTargetOnly(GameObject[] objs, int targetIndex)
	{
		for(int i = 0; i < objs.Length; i++)
		{
			objs[i].SetActive(false);
		}
		
		objs[targetIndex].SetActive(true);
	}

	/// <summary>
	/// Each button gets InitSetting(true) where its is_instruments entry is 0. The chosen button is
	/// marked selected, and its index is recorded for ChangeTapInstrumentButton.
	/// </summary>
	private void InitInstrumentButtons(int index)
	{
		for(int i = 0; i < InstrumentSelectButtonControllers.Length; i++)
		{
			InstrumentSelectButtonControllers[i].InitSetting(CurrentUserYoukai.is_instruments[i] == 0 ? true : false);
		}
		
		InstrumentSelectButtonControllers[index].SetButtonSelected(true);
		CurrentInstrumentIndex = index;
	}
	
	internal void ChangeTapInstrumentButton(int index, bool isTap)
	{
		// For an instrument whose is_instruments entry is 0, press and release only show and hide
		// the balloon.
		if(CurrentUserYoukai.is_instruments[index] == 0)
		{
			InstrumentSelectButtonControllers[index].SetActiveBalloon(isTap);
			return;
		}
		
		// A switch happens only on release, only to a different instrument and only while no model
		// request is pending.
		if(!isTap && CurrentInstrumentIndex != index && !IsModelCreated)
		{
			InitInstrumentButtons(index);
			LoadModelChara(index);			
		}
	}
	
	private void LoadModelChara(int instrumentIndex, bool isFirst = false)
	{
		CreateCharacter(YoukaiDatabase.GetYoukaiIdMostYounger(CurrentUserYoukai.youkai_id), instrumentIndex, isFirst);
	}
	
	private void CreateCharacter(int youkaiID, int instrumentIndex, bool isFirst)
	{
		// The old objects are kept in locals and destroyed only in the callback. The previous
		// model therefore stays on screen until the new one arrives, and its Y rotation is carried
		// over.
		CharaRotYPre = 0.0f;
		
		GameObject youkaiObjPre = null;
		GameObject instrumentObjPre = null;
		
		if(YoukaiObj != null)
		{
			CharaRotYPre = YoukaiObj.transform.eulerAngles.y;
			
			youkaiObjPre = YoukaiObj;
		}

		if(InstrumentObj != null)
		{
			instrumentObjPre = InstrumentObj;
		}
		
		Youkai youkaiData = Database<Youkai>.Get(youkaiID);
		
		int instrumentID = YoukaiDatabase.GetInstrumentModelIDFromYoukaiIDAndInstrument(youkaiID, instrumentIndex);
		
		IsModelCreated = true;
		
		CharacterCreateController.SetReq(youkaiID, ArtistYoukaiTouchCtrl.gameObject,
				(model, instrument, instAnimator) =>
				{
					// With isFirst set, the created objects are destroyed straight away and
					// nothing is shown.
					if(!isFirst)
					{
						int youkaiModelID = YoukaiDatabase.GetYoukaiModelIDFromYoukaiID(youkaiID);
						
						YoukaiModel youkaiModelData = Database<YoukaiModel>.Get(youkaiModelID);
						
						InstrumentModel instrumentModelData = Database<InstrumentModel>.Get(instrumentID);
						
						Vector3 scale = new Vector3(youkaiModelData.FixScale(), youkaiModelData.FixScale(), youkaiModelData.FixScale());

						YoukaiObj = model;
						Vector3 pos = Vector3.zero;
						pos.x += youkaiModelData.FixAddPosX();
						pos.y += youkaiModelData.FixAddPosY();
						YoukaiObj.transform.localPosition = pos;
						
						// A carried rotation of 0 is not applied, leaving the new model's own
						// rotation.
						if(CharaRotYPre != 0)
						{
							Vector3 currentRot = YoukaiObj.transform.eulerAngles;
							currentRot.y = CharaRotYPre;
							YoukaiObj.transform.eulerAngles = currentRot;
						}
						
						YoukaiObj.transform.localScale = scale;
						
						// The model must have a child named character_shadow; that child is hidden
						// here.
						YoukaiObj.transform.Find("character_shadow").gameObject.SetActive(false);
						
						YoukaiObj.SetActive(true);
									
						
						InstrumentObj = instrument;
						
						// The instrument is aligned to the youkai only when it has an animator;
						// otherwise it keeps the transform it was created with.
						if(instAnimator != null)
						{
							InstrumentObj.transform.localPosition = YoukaiObj.transform.localPosition;
							InstrumentObj.transform.localScale = YoukaiObj.transform.localScale;
							InstrumentObj.transform.localEulerAngles = YoukaiObj.transform.eulerAngles;
						}
						
						IsModelCreated = false;
						
						ArtistYoukaiTouchCtrl.SetTargetObj(YoukaiObj, InstrumentObj, instAnimator, instrumentModelData.Category());
						
						if(youkaiObjPre != null)
						{
							GameObject.Destroy(youkaiObjPre);
							youkaiObjPre = null;
						}
						
						if(instrumentObjPre != null)
						{
							GameObject.Destroy(instrumentObjPre);
							instrumentObjPre = null;
						}
						
						// The stored instrument changes only once the model is in place, so
						// LoadAppealWaza plays with the instrument shown on screen.
						CurrentUserYoukai.instrument = instrumentIndex;
		
                        SetInstrumentIconRarity(youkaiData, (InstrumentType)CurrentUserYoukai.instrument);
					}
					else
					{
						if(model != null)
						{
							GameObject.Destroy(model);
							model = null;
						}
						
						if(instrument != null)
						{
							GameObject.Destroy(instrument);
							instrument = null;
						}
						
						instAnimator = null;
						IsModelCreated = false;
					}
				} , true, false, false, instrumentID, false);
	}
	
	/// <summary>
	/// The controller calls this before hiding. Both references are cleared, so a later
	/// CreateCharacter finds nothing to replace.
	/// </summary>
	internal void DestroyModels()
	{	
		if(YoukaiObj != null)
		{
			CharaRotYPre = YoukaiObj.transform.eulerAngles.y;
			GameObject.Destroy(YoukaiObj);
			YoukaiObj = null;
		}

		if(InstrumentObj != null)
		{
			GameObject.Destroy(InstrumentObj);
			InstrumentObj = null;
		}
	}
	
	private void LoadAppealWaza()
	{
		// The appeal uses character slot 0 and the youkai's current instrument. The data is read
		// before the stage background is created.
		AppealController.ReadData(AppealWazaCharaNum, CurrentUserYoukai.youkai_id, CurrentUserYoukai.instrument, true, true, false);
		AppealController.CreateStageWazaBg();
	}
	
	internal void StartAppealWaza()
	{
		// IsExecAppeal and the ban canvas block input until playback ends. IsUpdateAppeal is set
		// last, after the camera state is Init, so Update starts advancing only then.
		IsExecAppeal = true;
		EventTriggerBanCanvas.SetActive(true);

		LoadAppealWaza();
		AppealController.SetState(AppealWazaController.AppealCameraState.Init);
		
		IsUpdateAppeal = true;
	}
	
	private void UpdateAppealWaza()
	{
		if(IsUpdateAppeal)
		{
			// Polled each frame from Update. When the controller reports the end, both flags clear
			// and the ban canvas is hidden.
			bool isEnd = AppealController.UpdateAppealWaza(AppealWazaCharaNum);
			
			if(isEnd)
			{
				IsUpdateAppeal = false;
				IsExecAppeal = false;
				EventTriggerBanCanvas.SetActive(false);
			}
		}
	}

    private void SetInstrumentIconRarity(Youkai youkaiData, InstrumentType currentInstrumentType)
    {
        int instrumentModelID =  ArtistYoukaiCardController.GetInstrumentModel(youkaiData, currentInstrumentType).Id();
        ArtistRare rarity = ArtistYoukaiCardController.GetInstrumentRarity(instrumentModelID);

        // Rarity values start at 1 and background indexes at 0.
        SetActiveTargetOnly(InstrumentIconRarityBgObjects, (int)rarity - 1);
    }
}
