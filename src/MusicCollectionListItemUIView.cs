/*
 * Shows one entry of the music collection list and animates it between a collapsed and an expanded
 * layout. UpdateContent sets the title sprite and singer name, records the sprite's native size
 * and shrinks the title by the ratio of the two base panel widths. Later size changes are computed
 * from that recorded size, so UpdateContent has to run before ChangeMusicPanelSize.
 * ChangeMusicPanelSize snaps positions, colors and child visibility to the new state. When the
 * selection actually changes, it also starts a coroutine that grows or shrinks the panel over
 * about a quarter second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MusicCollectionListItemUIView : MonoBehaviour
{
    /// <summary>
    /// Used only as an index into the paired layout arrays: 0 is collapsed and 1 is expanded.
    /// </summary>
    private enum SelectStatus
    {
        OFF = 0,
        ON,
    }

    /// <summary>
    /// Native size of the current title sprite, captured in UpdateContent; both values are 0 until
    /// then.
    /// </summary>
    private float TitleImageWidth;
    private float TitleImageHeight;

    [SerializeField]
    private RectTransform MusicPanelRect = null;

    [SerializeField]
    private RectTransform MusicBasePanelRect = null;

    private RectTransform MusicTitleRect = null;

    [SerializeField]
    private Image MusicTitleImage = null;

    [SerializeField]
    private Text SingerText = null;

    [SerializeField]
    private GameObject MaskObj = null;

    [SerializeField]
    private GameObject DiffcultyObj = null;

    [SerializeField]
    private GameObject[] DiffcultyNotes = null;

    [SerializeField]
    private GameObject[] SelcetPanels = null;

    [SerializeField]
    private Image PanelImage;

    [SerializeField]
    private Image UnlockIconImage;

    [SerializeField]
    private GameObject[] UnlockObjs = null;

    private readonly float[] PanelHeightList = new float[]
    { 
        86, 
        120,
    };
    private readonly float[] PanelWidthList = new float[]
    { 
        630, 
        596,
    };

    private readonly Vector2[] PanelBaseSizeList = new Vector2[]
    { 
        new Vector2( 578, 64 ), 
        new Vector2( 608, 100 )
    };
    private readonly float[] SingerTitleTextPosY = new float[]
    { 
        0, 
        28
    };

    private readonly Color[] PanelColor = new Color[]
    {
        Color.white,
        new Color(255, 240, 0, 255),
    };

    private readonly Vector2[] UnlockIconPosList = new Vector2[]
    {
        new Vector2(-159,10),
        new Vector2(-182,72.3f),
    };

    private bool IsSelect = false;

    /// <summary>
    /// Height added while expanding or removed while collapsing: 86 grows to 125, and 120 shrinks
    /// to 81.
    /// </summary>
    private float PanelHeightMoveValue = 39;

    private float TitleHeightMoveValue = 5;

    /// <summary>
    /// Multiplies deltaTime, so the animation progress goes from 0 to 1 in about 0.25 seconds.
    /// </summary>
    private float OpenAndCloseSpeed = 4f;
    private float CurrentPanelUpdateTime = 0;

    internal void Init(MusicCollectionListData listData)
    {
        UpdateContent(listData);
    }

    internal void UpdateContent(MusicCollectionListData listData)
    {
        //解放する前の状態であれば、タイトルの画像を解放中の画像にしたいんだわ
        for (int index = 0; index < UnlockObjs.Length; index++)
        {
            //状態がNewかDefaultならアンロック画像を表示しないようにする
            bool isActive = (listData.Status == 1 || listData.Status == 6);

            UnlockObjs[index].SetActive(!isActive);
        }

        Sprite titleSprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, listData.TitleSpriteName);
        MusicTitleImage.sprite = titleSprite;
        // SetNativeSize runs first so that sizeDelta holds the sprite's own pixel size before it
        // is recorded.
        MusicTitleImage.SetNativeSize();

        MusicTitleRect = MusicTitleImage.GetComponent<RectTransform>();

        TitleImageWidth = MusicTitleRect.sizeDelta.x;
        TitleImageHeight = MusicTitleRect.sizeDelta.y;
        
        // 578 / 608 ≈ 0.9507, so a 400 × 50 title is shown at about 380.3 × 47.5 in the collapsed
        // layout.
        float rate = PanelBaseSizeList[(int)SelectStatus.OFF].x / PanelBaseSizeList[(int)SelectStatus.ON].x;
        float width = TitleImageWidth * rate;
        float height = TitleImageHeight * rate;
        MusicTitleRect.sizeDelta = new Vector2(width, height);

        SingerText.text = listData.SingerName;
    }

    internal bool GetIsSelectPanel()
    {
        return IsSelect;
    }

    internal void ChangeMask(bool isActive)
    {
        MaskObj.SetActive(isActive);
    }

    internal void TitleImageSetNative()
    {
        MusicTitleImage.SetNativeSize();
    }

    /// <summary>
    /// With isForceClose, the item jumps straight to the collapsed layout and clears IsSelect
    /// without animating. Otherwise the layout snaps to the target state, and the animation starts
    /// only when isOpen differs from IsSelect, so repeated calls with the same state do not restart
    /// it.
    /// </summary>
    internal void ChangeMusicPanelSize(bool isOpen, bool isForceClose = false)
    {
        float rate = PanelBaseSizeList[(int)SelectStatus.OFF].x / PanelBaseSizeList[(int)SelectStatus.ON].x;
        float width = TitleImageWidth * rate;
        float heigth = TitleImageHeight * rate;
        
        MusicTitleRect = MusicTitleImage.GetComponent<RectTransform>();
        MaskObj.SetActive(!isOpen);

        if (isForceClose == true)
        {
            MusicPanelRect.sizeDelta = new Vector2(MusicPanelRect.sizeDelta.x, PanelHeightList[(int)SelectStatus.OFF]);
            MusicTitleImage.rectTransform.localPosition = new Vector2(MusicTitleImage.rectTransform.localPosition.x, SingerTitleTextPosY[(int)SelectStatus.OFF]);
            UnlockIconImage.rectTransform.localPosition = UnlockIconPosList[(int)SelectStatus.OFF];

            MusicTitleImage.GetComponent<RectTransform>().sizeDelta = new Vector2(TitleImageWidth, TitleImageHeight);
            // Overwrites the native size set just above, so the title ends at the scaled collapsed
            // size.
            MusicTitleRect.sizeDelta = new Vector2(width,heigth);
            PanelImage.color = PanelColor[(int)SelectStatus.OFF];
            IsSelect = false;
        }
        else
        {
            // Both branches get the expanded width. The closing branch then replaces the expanded
            // color set here with the collapsed color.
            MusicPanelRect.sizeDelta = new Vector2(PanelWidthList[(int)SelectStatus.ON], MusicPanelRect.sizeDelta.y);
            PanelImage.color = PanelColor[(int)SelectStatus.ON];
            if (isOpen)
            {
                // The x value is kept from the local position; only y changes.
                MusicTitleImage.rectTransform.localPosition = new Vector2(MusicTitleImage.rectTransform.localPosition.x, SingerTitleTextPosY[(int)SelectStatus.ON]);
                MusicBasePanelRect.sizeDelta = PanelBaseSizeList[(int)SelectStatus.ON];
                MusicTitleRect.sizeDelta = new Vector2(TitleImageWidth, TitleImageHeight);
                UnlockIconImage.rectTransform.localPosition = UnlockIconPosList[(int)SelectStatus.ON];
            }
            else
            {
                MusicTitleImage.rectTransform.localPosition = new Vector2(MusicTitleImage.rectTransform.localPosition.x, SingerTitleTextPosY[(int)SelectStatus.OFF]);
                MusicBasePanelRect.sizeDelta = PanelBaseSizeList[(int)SelectStatus.OFF];
                MusicTitleRect.sizeDelta = new Vector2(width, heigth);
                UnlockIconImage.rectTransform.localPosition = UnlockIconPosList[(int)SelectStatus.OFF];
                PanelImage.color = PanelColor[(int)SelectStatus.OFF];
            }
            
            if (IsSelect != isOpen)
            {
                IsSelect = isOpen;
                // Progress restarts from 0, and the coroutine reads IsSelect each frame to decide
                // the direction.
                CurrentPanelUpdateTime = 0;
                StartCoroutine(UpdateMusicPanelSize());
            }
        }

        // The singer name and the expanded selection panel show only when open; the collapsed
        // selection panel shows only when closed.
        SingerText.gameObject.SetActive(isOpen);
        SelcetPanels[(int)SelectStatus.OFF].SetActive(!isOpen);
        SelcetPanels[(int)SelectStatus.ON].SetActive(isOpen);
    }

    private IEnumerator UpdateMusicPanelSize()
    {
        // Uses the same ratio as UpdateContent, so OffTitleWidth and OffTitleHeight match the
        // collapsed title size.
        float widthRate = PanelBaseSizeList[(int)SelectStatus.OFF].x / PanelBaseSizeList[(int)SelectStatus.ON].x;
        float OffTitleWidth = TitleImageWidth * widthRate;
        float OffTitleHeight = TitleImageHeight * widthRate;
        while (true)
        {
            CurrentPanelUpdateTime += Time.deltaTime * OpenAndCloseSpeed;
            if (CurrentPanelUpdateTime >= 1)
            {
                // Clamped so that the exact comparison with 1 below ends the loop on the last
                // frame.
                CurrentPanelUpdateTime = 1;
            }

            float width = 0f;
            float height = 0f;
            float titleWidth = 0f;
            float titleHeight = 0f;

            if (IsSelect == true)
            {
                width = PanelWidthList[(int)SelectStatus.OFF];
                // Expanding at progress t: width 630, height 86 + 39t, title at native width with
                // its height raised by 5 × 0.9507 × t, about 4.75 at t = 1.
                height = PanelHeightList[(int)SelectStatus.OFF] + (PanelHeightMoveValue * CurrentPanelUpdateTime);
                titleWidth = TitleImageWidth;
                titleHeight = TitleImageHeight + (TitleHeightMoveValue * widthRate* CurrentPanelUpdateTime);

            }
            else
            {
                width = PanelWidthList[(int)SelectStatus.ON];
                // Collapsing at progress t: width 596, height 120 − 39t, title at the collapsed
                // width with native height minus about 4.75t.
                height = PanelHeightList[(int)SelectStatus.ON] - (PanelHeightMoveValue * CurrentPanelUpdateTime);
                titleWidth = OffTitleWidth;
                titleHeight= TitleImageHeight - (TitleHeightMoveValue * widthRate * CurrentPanelUpdateTime);
            }

            MusicPanelRect.sizeDelta = new Vector2(width, height);
            MusicTitleRect.sizeDelta = new Vector2(titleWidth, titleHeight);
            if (CurrentPanelUpdateTime == 1)
            {
                break;
            }

            yield return null;
        }
    }
}
