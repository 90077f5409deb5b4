/*
 * Shows a paged explanation made of images, text, per-page voices and character faces, then closes
 * when the reader finishes or skips. Init must run first, because it hands over the page arrays
 * that every later step indexes. CoDescriptionDisp opens the current page and waits for two
 * things: the page text to be revealed and DispStatus to reach Skip. Skip is set by the skip tap
 * or by paging past the last image. Each page change goes through SetDescription. It starts
 * CoSetDescriptionImage, which swaps the image behind a close and open animation, and
 * ChangeMessage, which reveals the text through a coroutine. IsUpdatingDescriptionImage and
 * IsUpdate block new page changes while those coroutines are still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 表示管理クラス
/// </summary>
public class DescriptionDisp : ControllerBase {
    /// <summary>
    /// Last navigation action; only Skip is ever compared, by CoDescriptionDisp, to decide when to
    /// close.
    /// </summary>
    private enum Status {
        None = 0,
        Prev,
        Next,
        Skip,
    };

    public static readonly float WindowOpenCloseTime = 0.3f;

    // 解説のメッセージ
    [SerializeField]
    private Text
        TextMessage;

    // ウィンドウ拡大
    [SerializeField]
    private Animator
        WindowAnim;

    // 次のセリフのカーソル
    [SerializeField]
    private Image
        ImageButtonPrevCursor;

    /// <summary>
    /// Next-page button; SetDescription styles it orange with NextSprite on ordinary pages and
    /// violet with CloseSprite on the last page.
    /// </summary>
    [SerializeField]
    private Image
        ImageButtonNextCursor;

    /// <summary>
    /// Icon drawn on the next button, switched between NextSprite and CloseSprite.
    /// </summary>
    [SerializeField]
    private Image
        ImageNextCursor;

    // スキップのカーソル
    [SerializeField]
    private Button
        ImageSkipCursor;

    // キャラ画像
    [SerializeField]
    private Image
        CharaImage;

    // 解説の背景
    [SerializeField]
    private Image
        DescriptionBaseImage;

    // 解説画像
    [SerializeField]
    private Image
        DescriptionImage;

    // 解説の背景
    [SerializeField]
    private Animator
        DescriptionBaseImageAnim;

    [SerializeField]
    private Sprite
        OrangeButtonSprite;
    [SerializeField]
    private Sprite
        VioletButtonSprite;

    [SerializeField]
    private Sprite
        NextSprite;

    [SerializeField]
    private Sprite
        CloseSprite;

    // 解説画像
    private Sprite[]
        CurrentDescriptionSprites;

    /// <summary>
    /// Page texts, indexed by page number alongside the sprites, voices and faces; the page count
    /// comes from CurrentDescriptionSprites.Length, so these arrays need at least that many
    /// entries.
    /// </summary>
    private string[]
        CurrentDescriptions;

    private string[]
        CurrentDescriptionVoice;

    /// <summary>
    /// A null entry keeps whatever face CharaImage already shows.
    /// </summary>
    private Sprite[]
        CurrentDescriptionWhisperFace;

    // 現在のページ
    private int
        CurrentPage = 0;

    // 解説画像の更新中かどうか
    private bool
        IsUpdatingDescriptionImage = false;

    /// <summary>
    /// Set to Skip either by OnTapDownSkip or by SetDescription when the requested page is past the
    /// end.
    /// </summary>
    private DescriptionDisp.Status
        DispStatus = Status.None;

    /// <summary>
    /// Text held back until CoSetTextMessageAllAtOnce copies it into TextMessage.
    /// </summary>
    private string
        SerifString;

    /// <summary>
    /// Cleared by ChangeMessage and set once the text is on screen; CoDescriptionDisp waits on it
    /// before closing.
    /// </summary>
    private bool
        IsEndMessage = false;

    /// <summary>
    /// True while the text coroutine waits, and every tap handler returns early while it is set.
    /// </summary>
    private bool
        IsUpdate = false;

    // センタリングするか
    [SerializeField]
    private bool
        IsTextCentering = true;

    /// <summary>
    /// Delay passed to PlaySe with each page voice.
    /// </summary>
    private readonly float
        VoiceWaitTime = 0.2f;

    /// <summary>
    /// Reference line length used by GetTextWidth; a line of exactly this many characters gets
    /// WordMaxTextWidth.
    /// </summary>
    private readonly int
        WordMax = 30;

    // 右下が伸びないように調整するために必要です
    private readonly float
        WordMaxTextWidth = 1390f;

    // センタリングする時の、改行時両端が揃うように調整
    private readonly float 
        OneWordTextWidthAdjust = 45;

    // 解説の初期化
    internal void Init(LiveTutorialResources liveTutorialResources) {
        // Arrays are reference types, so these fields share the resource arrays; sprites a
        // resource writes into DescriptionSprites later are seen here too.
        CurrentDescriptionSprites = liveTutorialResources.DescriptionSprites;
        CurrentDescriptions = liveTutorialResources.Descriptions;
        CurrentDescriptionVoice = liveTutorialResources.DescriptionVoice;
        CurrentDescriptionWhisperFace = liveTutorialResources.DescriptionWhisperFace;
    }

    internal IEnumerator CoDescriptionDisp() {
        // Image and face for page 0 are set before the object is activated; the page actually
        // opened is CurrentPage, which starts at 0.
        DescriptionImage.sprite = CurrentDescriptionSprites[0];
        if (CurrentDescriptionWhisperFace[0] != null) {
            CharaImage.sprite = CurrentDescriptionWhisperFace[0];
        }

        gameObject.SetActive(true);
        SetActiveEtc(true);
        SetDescription(CurrentPage);

        // First waits for the page text to finish, then for Skip; only after both does the window
        // close.
        while (!GetIsEndMessage()) {
            yield return null;
        }

        while (DispStatus != Status.Skip) {
            yield return null;
        }

        // The close triggers get 0.2 seconds to play before the objects are deactivated.
        WindowAnim.SetTrigger("Close");
        DescriptionBaseImageAnim.SetTrigger("Close");
        yield return new WaitForSeconds(0.2f);
        SetActiveEtc(false);
        DescriptionBaseImage.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    private void SetActiveEtc(bool isActive) {
        ImageSkipCursor.gameObject.SetActive(isActive);
        ImageButtonPrevCursor.gameObject.SetActive(isActive);
        ImageButtonNextCursor.gameObject.SetActive(isActive);
        CharaImage.gameObject.SetActive(isActive);
    }

    // ページ送り時の画像差し替え
    private void SetDescription(int page) {
        // Page requests arriving during an image swap are dropped, so taps cannot start
        // overlapping swaps.
        if (IsUpdatingDescriptionImage) {
            return;
        }
        // A negative page is ignored, so Prev on page 0 changes nothing apart from DispStatus.
        if (0 > page) {
            return;
        }
        // Paging past the end closes the display; with 2 sprites, Next on page 1 asks for page 2,
        // and 2 <= 2 sets Skip.
        if (CurrentDescriptionSprites.Length <= page) {
            DispStatus = Status.Skip;
            Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.Ok));
            return;
        }
        Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.SeNameTutorialNextPage);
        PlaySe(CurrentDescriptionVoice[page], VoiceWaitTime);            
        StartCoroutine(CoSetDescriptionImage(page));
        ChangeMessage(CurrentDescriptions[page]);
        // CurrentPage is updated only after the page passed both range checks.
        CurrentPage = page;
    }

    private IEnumerator CoSetDescriptionImage(int page) {
        IsUpdatingDescriptionImage = true;

        // With 2 sprites, page 1 is the last page (1 >= 1).
        bool isLastPage = page >= CurrentDescriptionSprites.Length - 1;

        //画面が最初からある場合
        if  (DescriptionBaseImage.gameObject.activeSelf == true) {
            DescriptionBaseImageAnim.SetTrigger("Close");
            // The skip button is hidden on the last page, where the next button closes instead.
            ImageSkipCursor.gameObject.SetActive(!isLastPage);
            
            if (page == 0) {
                ImageButtonPrevCursor.gameObject.SetActive(false);
            } else {
                if (isLastPage) {
                    ImageNextCursor.sprite = CloseSprite;
                    ImageButtonNextCursor.sprite = VioletButtonSprite;
                } else {
                    ImageButtonNextCursor.sprite = OrangeButtonSprite;
                    ImageNextCursor.sprite = NextSprite;
                }
            }
                        
            // Gives the close animation time to finish before the sprite changes.
            yield return new WaitForSeconds(0.33f);
            DescriptionImage.sprite = CurrentDescriptionSprites[page];
            if (CurrentDescriptionWhisperFace[page] != null) {
                CharaImage.sprite = CurrentDescriptionWhisperFace[page];
            }
            DescriptionBaseImageAnim.SetTrigger("Open");
            // Returning to page 0 resets the next button to the orange Next style, which the last
            // page may have changed.
            if (page == 0) {
                ImageButtonNextCursor.gameObject.SetActive(true);
                ImageButtonNextCursor.sprite = OrangeButtonSprite;
                ImageNextCursor.sprite = NextSprite;
            } else {
                ImageButtonPrevCursor.gameObject.SetActive(true);
            }
        }
        //画面が表示されていない場合        
        else {
            // On the first opening only the next button is shown; if there is a single page, it is
            // styled as close at once.
            DescriptionBaseImage.gameObject.SetActive(true);
            ImageButtonPrevCursor.gameObject.SetActive(false);
            ImageButtonNextCursor.gameObject.SetActive(true);
            if (isLastPage) {
                ImageSkipCursor.gameObject.SetActive(false);
                ImageNextCursor.sprite = CloseSprite;
                ImageButtonNextCursor.sprite = VioletButtonSprite;
            }
        }

        // Cleared only here, so SetDescription accepts new pages after the swap completes.
        IsUpdatingDescriptionImage = false;
    }

    /// <summary>
    /// With the default waitTime of 0, Unity runs the coroutine up to its first yield inside
    /// StartCoroutine, so the text appears and IsEndMessage is set before this returns.
    /// </summary>
    internal void ChangeMessage( string message, float waitTime = 0.0f )
    {
        this.IsEndMessage = false;

        this.SetTextMessage(message, true);
        this.StartCoroutine(this.CoSetTextMessageAllAtOnce(waitTime));
    }

    internal bool GetIsEndMessage()
    {
        return this.IsEndMessage;
    }

    /// <summary>
    /// With isUpdate false the text is shown at once; with true it is emptied and stored for the
    /// reveal coroutine.
    /// </summary>
    internal void SetTextMessage( string message, bool isUpdate )
    {
        string msg = ConvStringToEscape( message );

        if (isUpdate == false)
        {
            this.TextMessage.text = msg;
            this.SerifString = string.Empty;
        }
        else
        {
            this.TextMessage.text = string.Empty;
            this.SerifString = msg;
        }

        if ( this.IsTextCentering ) {
            GetTextWidth( msg );
        }
    }

    /// <summary>
    /// Turns each literal two-character backslash-n into a real newline; an empty input returns
    /// empty.
    /// </summary>
    internal static string ConvStringToEscape( string msg )
    {
        string s = string.Empty;
        if ( msg != string.Empty )
        {
            s = msg.Replace("\\n", "\n");;
        }
        return s;
    }

    /// <summary>
    /// Resizes the text box so centred lines line up at both ends: width = 1390 - 45 * (30 -
    /// longest line length). A longest line of 20 characters gives 1390 - 450 = 940.
    /// </summary>
    private void GetTextWidth ( string msg )
    {
        // 改行を含んで、一番文字列数がおおいものを基準にする
        string[] str = msg.Split('\n');
        int nLen = 0;
        for ( int i = 0; i < str.Length; ++i )
        {
            if ( nLen < str[i].Length )
            {
                nLen = str [i].Length;
            }
        }

        float width = WordMaxTextWidth - ( OneWordTextWidthAdjust ) * ( WordMax - nLen );

        Vector2 sizeDelta = this.TextMessage.rectTransform.sizeDelta;
        sizeDelta.x = width;
        this.TextMessage.rectTransform.sizeDelta = sizeDelta;
    }

    IEnumerator CoSetTextMessageAllAtOnce( float waitTime )
    {
        //update中に開始
        this.IsUpdate = true;

        // ウィンドウが出てくるアニメーションが終わってから表示
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds( waitTime );
        }

        this.TextMessage.text = this.SerifString;

        // 文字を流し終わったら終了
        this.IsUpdate = false;

        // 再生終了
        this.IsEndMessage = true;

        yield break;
    }

    // 解説画像のタップ処理
    public void OnTapDownPrev(int index) {
        // Multi-touch taps are ignored.
        if (1 < Input.touchCount) {
            return;
        }
        if (IsUpdate) {
            return;
        }
        // DispStatus is set before paging; SetDescription overwrites it with Skip when the new
        // page is past the end.
        DispStatus = Status.Prev;
        SetDescription(CurrentPage - 1);
    }

    public void OnTapDownNext(int index) {
        if (1 < Input.touchCount) {
            return;
        }
        if (IsUpdate) {
            return;
        }
        DispStatus = Status.Next;
        SetDescription(CurrentPage + 1);
    }

    /// <summary>
    /// Ends the display without changing page; CoDescriptionDisp closes once the current text is
    /// complete.
    /// </summary>
    public void OnTapDownSkip(int index) {
        if (1 < Input.touchCount) {
            return;
        }
        if (IsUpdate) {
            return;
        }
        DispStatus = Status.Skip;
        Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.Ok));
    }

    public void OnTapMessageSkip(int index) {
        
        if (1 < Input.touchCount) {
            return;
        }

        if (IsUpdate) {
            // スキップ処理はやめた
        }
    }
}
