/*
 * Shows a paged tutorial panel in which each PageData supplies an image, a text, a whisper face
 * and an SE id. Both open paths set the end callback and start CoInit, which draws page 0 and
 * plays the root-open animation. The button handlers only start animations and raise
 * IsAnimationNow. Page contents change, and the flag is cleared, in the public EventTrigger
 * methods, which are the only code here that clears it. Each played animation therefore needs the
 * matching one called afterwards, or every tap stays ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialImageDescription : ControllerBase
{
    [SerializeField]
    private Button PrevButton;
    [SerializeField]
    private Button NextButton;
    [SerializeField]
    private Button CloseButton;
    [SerializeField]
    private Image DescriptionImage;
    [SerializeField]
    private Text DescriptionText;
    [SerializeField]
    private Image WhisperImage;
    [SerializeField]
    private Animator ObjectAnimator;
    [SerializeField]
    private GameObject RootObject;

    /// <summary>
    /// Animator state names passed to Animator.Play.
    /// </summary>
    private readonly string PlayRootOpen = "RootOpen";
    private readonly string PlayRootClose = "RootClose";
    private readonly string PlayDescriptionOpen = "DescriptionOpen";
    private readonly string PlayDescriptionClose = "DescriptionClose";

    /// <summary>
    /// Index into PageDataList. It is changed by the next and previous handlers before the
    /// transition animation, and read when the page is redrawn.
    /// </summary>
    private int CurrentPage;
    private bool IsAnimationNow = false;
    private GameObject SkipButtonObject;
    private System.Action EndCallback;

    [SerializeField]
    private UIButtonClickSoundGroup ButtonClickSoundGroup;

    public class PageData
    {
        public PageData(Sprite descriptionSprite, string descriptionText, ScriptCommandConst.CharacterFace whisperFacialType, string seId)
        {
            DescriptionSprite = descriptionSprite;
            DescriptionText = descriptionText;
            WhisperFacialType = whisperFacialType;
            SeId = seId;
        }

        public Sprite DescriptionSprite { get; private set; }
        public string DescriptionText { get; private set; }
        public ScriptCommandConst.CharacterFace WhisperFacialType { get; private set; }
        public string SeId { get; private set; }
    }

    private List<PageData> PageDataList = new List<PageData>();

    /// <summary>
    /// Init replaces the page list, so pages added with AddPageData before this call are dropped.
    /// The expected order is Init, then AddPageData, then Open.
    /// </summary>
    public void Init(GameObject skipButtonObject)
    {
        SetSkipButtonObject(skipButtonObject);
        PageDataList = new List<PageData>();
    }

    private void SetSkipButtonObject(GameObject obj)
    {
        SkipButtonObject = obj;
        // The skip button goes through OnTapCloseButton, so it is also ignored during animations
        // and multi-touch.
        SkipButtonObject.GetComponent<TutorialImageDescriptionSkipButtonComponent>().Init(() =>
        {
            OnTapCloseButton();
        });
    }

    public void AddPageData(PageData pageData)
    {
        PageDataList.Add(pageData);
    }

    public void OpenWithPageData(List<PageData> pageDataList, System.Action endCallback, GameObject skipButtonObject)
    {
        // Init replaces the old list with an empty one, and then the list passed in is used by reference.
        Init(skipButtonObject);
        PageDataList = pageDataList;
        EndCallback = endCallback;
        StartCoroutine(CoInit());
    }
    
    /// <summary>
    /// Shows whatever pages were added since the last Init.
    /// </summary>
    public void Open(System.Action endCallback)
    {
        EndCallback = endCallback;
        StartCoroutine(CoInit());
    }

    private IEnumerator CoInit()
    {
        // At least one page must exist, since page 0 is read right away.
        CurrentPage = 0;
        // This is shown first, and UpdateButtonState may hide it again for single-page lists.
        SkipButtonObject.SetActive(true);
        yield return CoUpdateDisplay();
        RootObject.SetActive(true);
        IsAnimationNow = true;
        ObjectAnimator.Play(PlayRootOpen);
        if (ButtonClickSoundGroup != null) { ButtonClickSoundGroup.SetClickSoundsActive(true); }
    }

    private IEnumerator CoUpdateDisplay()
    {
        UpdateButtonState(CurrentPage);
        UpdateDescriptionImage(CurrentPage);
        UpdateDescriptionText(CurrentPage);
        yield return CoUpdateWhisperFacial(CurrentPage);
    }

    private void UpdateButtonState(int pageIndex)
    {
        // Example with 3 pages: page 0 shows Next and Skip, page 1 shows Prev, Next and Skip, and
        // page 2 shows Prev and Close. A single page shows only Close.
        if (PageDataList.Count <= 1)
        {
            PrevButton.gameObject.SetActive(false);
            NextButton.gameObject.SetActive(false);
            SkipButtonObject.SetActive(false);
            CloseButton.gameObject.SetActive(true);
        }
        else if (pageIndex == 0)
        {
            PrevButton.gameObject.SetActive(false);
            CloseButton.gameObject.SetActive(false);
            NextButton.gameObject.SetActive(true);
            SkipButtonObject.SetActive(true);
        }
        else if (pageIndex != PageDataList.Count - 1)
        {
            CloseButton.gameObject.SetActive(false);
            PrevButton.gameObject.SetActive(true);
            NextButton.gameObject.SetActive(true);
            SkipButtonObject.SetActive(true);
        }
        else
        {
            NextButton.gameObject.SetActive(false);
            SkipButtonObject.SetActive(false);
            CloseButton.gameObject.SetActive(true);
            PrevButton.gameObject.SetActive(true);
        }
        // Click sounds muted by OnTapNextButton come back here once the next page is drawn.
        if (PageDataList.Count > 1 && ButtonClickSoundGroup != null) { ButtonClickSoundGroup.SetClickSoundsActive(true); }
    }

    private void UpdateDescriptionImage(int pageIndex)
    {
        DescriptionImage.sprite = PageDataList[pageIndex].DescriptionSprite;
    }

    private void UpdateDescriptionText(int pageIndex)
    {
        DescriptionText.text = PageDataList[pageIndex].DescriptionText;
    }

    private void UpdateWhisperFacial(int pageIndex)
    {
        StartCoroutine(CoUpdateWhisperFacial(pageIndex));
    }

    /// <summary>
    /// ウィスパー表情更新
    /// </summary>
    /// <returns></returns>
    private IEnumerator CoUpdateWhisperFacial(int pageIndex)
    {
        string imageName = "whisper";
        string path = "Scenario/Chara/Image/";
        // For face value 3, this loads "Scenario/Chara/Image/whisper/sn_whisper_03"; for 12,
        // "sn_whisper_012". A missing resource makes Resources.Load return null, which clears the
        // image.
        string fullPath = path + imageName + "/sn_" + imageName + "_" + "0";
        int facial = (int)PageDataList[pageIndex].WhisperFacialType;
        var sprite = Resources.Load<Sprite>(fullPath + facial.ToString());
        WhisperImage.sprite = sprite;
        yield break;
    }

    public void OnTapNextButton()
    {
        if (IsAnimationNow) { return; }
        if (Input.touchCount > 1) { return; }

        // On the last page the index is clamped back and no animation starts. With 3 pages, Next
        // on page 2 gives 3, which is reset to 2.
        CurrentPage++;
        if (CurrentPage > (PageDataList.Count - 1))
        {
            CurrentPage = PageDataList.Count - 1;
        }
        else
        {
            IsAnimationNow = true;
            ObjectAnimator.Play(PlayDescriptionClose);
            // Only forward navigation mutes click sounds during the transition.
            if (ButtonClickSoundGroup != null) { ButtonClickSoundGroup.SetClickSoundsActive(false); }
        }
    }

    public void OnTapPrevButton()
    {
        if (IsAnimationNow) { return; }
        if (Input.touchCount > 1) { return; }

        // On page 0 the index is clamped to 0 and nothing animates.
        CurrentPage--;
        if (CurrentPage < 0)
        {
            CurrentPage = 0;
        }
        else
        {
            IsAnimationNow = true;
            ObjectAnimator.Play(PlayDescriptionClose);
        }
    }

    public void OnTapCloseButton()
    {
        if (IsAnimationNow) { return; }
        if (Input.touchCount > 1) { return; }

        IsAnimationNow = true;
        ObjectAnimator.Play(PlayRootClose);
    }

    public void OnTapMessageSkipButton()
    {
        if (IsAnimationNow) { return; }
        if (Input.touchCount > 1) { return; }

        IsAnimationNow = true;
        // Skipping closes the whole panel exactly as the close button does.
        ObjectAnimator.Play(PlayRootClose);        
    }

    public void EventTriggerRootOpenEnd()
    {
        // The current page's SE plays once the panel has finished opening.
        PlaySe();
        IsAnimationNow = false;
    }

    public void EventTriggerRootCloseEnd()
    {
        IsAnimationNow = false;
        if (EndCallback != null)
        {
            // The end callback runs before the panel and skip button are hidden.
            EndCallback();
        }
        RootObject.SetActive(false);
        SkipButtonObject.SetActive(false);
    }

    public void EventTriggerDescriptionOpenEnd()
    {
        IsAnimationNow = false;
    }

    public void EventTriggerDescriptionCloseEnd()
    {
        // The page is redrawn while hidden, and then its SE plays and the open animation starts.
        StartCoroutine(CoUpdateDisplayWaitDescriotionOpen());
    }

    private IEnumerator CoUpdateDisplayWaitDescriotionOpen()
    {
        yield return CoUpdateDisplay();
        PlaySe();
        ObjectAnimator.Play(PlayDescriptionOpen);
    }

    private void PlaySe()
    {
        string seId = PageDataList[CurrentPage].SeId;
        SoundDefine.SeNumber number = SoundDefine.SeNumber.Max;
        //  SEの再生
        try
        {
            // Parsing is case-insensitive. A null, empty or unknown id throws, is caught, and
            // leaves the Max sentinel.
            number = (SoundDefine.SeNumber)System.Enum.Parse(typeof(SoundDefine.SeNumber), seId, true);
        }
        catch
        { }
        if (number != SoundDefine.SeNumber.Max)
        {
            Singleton<SoundManager>.Instance.PlaySe(number);
        }
        else if (!string.IsNullOrEmpty(seId))
        {
            Singleton<SoundManager>.Instance.PlaySe(seId);
        }
    }
}
