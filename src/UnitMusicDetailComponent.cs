/*
 * Fills a music detail panel from master data for one song and one score. It shows the difficulty,
 * star level, attribute and recommended instrument as icons, loads the title sprite, and shows the
 * singer and credits. Init starts a coroutine that sets MusicData before its first yield. The two
 * effect toggles can therefore be called once Init has run. They reuse the record and the icons
 * that CoInit switched on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitMusicDetailComponent : MonoBehaviour
{
    [SerializeField] GameObject[] DifficultyImageList;
    [SerializeField] GameObject[] MusicAttributeImageList;
    [SerializeField] GameObject[] MusicAttributeEffectObject;
    [SerializeField] GameObject[] RecommendInstrumentImageList1;
    [SerializeField] GameObject RecommendInstrumentImageRoot1;
    [SerializeField] GameObject RecommendInstrumentEffectObject1;
    [SerializeField] GameObject[] DifficultyLevelImageList;
    [SerializeField] Image MusicNameImage;
    [SerializeField] Text SingerNameText;
    [SerializeField] GameObject LyricistAndComposerObject;
    [SerializeField] GameObject OnlyComposerObject;
    [SerializeField] Text ComposerNameText1;
    [SerializeField] Text LyricistNameText1;
    [SerializeField] Text ComposerNameText2;

    /// <summary>
    /// Set synchronously in CoInit before its first yield. SetInstrumentEffectActive reads it to
    /// look the detail row up again.
    /// </summary>
    private MasterData.Music MusicData;

    public void Init(int musicId, int musicScoreId)
    {
        StartCoroutine(CoInit(musicId, musicScoreId));
        return;
    }

    private IEnumerator CoInit(int musicId, int musicScoreId)
    {
        MasterData.Music musicData = Database<MasterData.Music>.Get(musicId);
        MusicData = musicData;
        MasterData.MusicDetail musicDetailData = Database<MasterData.MusicDetail>.Get(musicData.DetailId());
        MasterData.MusicScore musicScoreData = Database<MasterData.MusicScore>.Get(musicScoreId);

        //１、　楽曲の難易度のアイコン表示  : 等級は１から始まるので -1
        for (int i = 0; i < 3; i++)
        {
            // Difficulty is 1-based, so difficulty 2 switches on index 1 and hides indices 0 and
            // 2. A value outside 1..3 hides all three icons.
            if (i == musicScoreData.Difficulty() - 1)
            {
                DifficultyImageList[i].SetActive(true);
            }
            else
            {
                DifficultyImageList[i].SetActive(false);
            }
        }

        //３、 星表示　レベルによって３段階
        int level = musicScoreData.Level();
        for (int i = 0; i < DifficultyLevelImageList.Length; i++)
        {
            // Only even indices below the level light up. Level 5 turns on indices 0, 2 and 4, and
            // level 3 turns on 0 and 2. Odd indices always stay off.
            DifficultyLevelImageList[i].SetActive((i <= level - 1) && (i % 2 == 0));   //RARITY_LEVELは１から始まるので -1
        }

        //４、楽曲の属性のアイコン
        for (int i = 1; i < 4; i++)
        {
            // Attributes 1 to 3 map to icons 0 to 2. Any other value leaves every attribute icon
            // hidden.
            if (i == musicDetailData.SongAttribute())
            {
                MusicAttributeImageList[i - 1].SetActive(true);
            }
            else
            {
                MusicAttributeImageList[i - 1].SetActive(false);
            }
        }

        //アイコンは２つだが、楽器は１つしか用意されていないため1を使用

        //５、オススメ楽器１の表示
        RecommendInstrumentImage(RecommendInstrumentImageRoot1, RecommendInstrumentImageList1, (InstrumentCategory)musicDetailData.RecommendationInstId1());

        //６、曲名の画像
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MusicTitle);
        // Yields one frame at a time until the title atlas reports it has finished initializing,
        // because the sprite can only be fetched after that.
        while (!(Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MusicTitle)))
        {
            yield return null;
        }
        MusicNameImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, musicDetailData.TitleSpriteName());
        // Resizes the image to the sprite's own pixel size, because title images differ in width.
        MusicNameImage.SetNativeSize();

        //７、アーティスト名
        SingerNameText.text = musicDetailData.SingerName();

        //８、作詞・作曲
        if (string.IsNullOrEmpty(musicDetailData.LyristName()))
        {
            // An empty lyricist name switches to the layout that only credits the composer, and
            // only ComposerNameText2 is filled.
            LyricistAndComposerObject.SetActive(false);
            OnlyComposerObject.SetActive(true);
            ComposerNameText2.text = string.Format(TextDatabase.Get("UNITSELECT_COMPOSER_TEXT"), musicDetailData.ComposerName());
        }
        else
        {
            LyricistAndComposerObject.SetActive(true);
            OnlyComposerObject.SetActive(false);
            LyricistNameText1.text = string.Format(TextDatabase.Get("UNITSELECT_LYRICIST_TEXT"), musicDetailData.LyristName());
            ComposerNameText1.text = string.Format(TextDatabase.Get("UNITSELECT_COMPOSER_TEXT"), musicDetailData.ComposerName());
        }

        // Every attribute effect and the instrument effect start hidden.
        // SetMusicAttributeEffectActive and SetInstrumentEffectActive switch them on later.
        for (int i = 0; i < MusicAttributeEffectObject.Length; ++i)
        {
            MusicAttributeEffectObject[i].SetActive(false);
        }

        RecommendInstrumentEffectObject1.SetActive(false);
        yield return null;
    }

    private void RecommendInstrumentImage(GameObject root, GameObject[] iconList, InstrumentCategory instrumentType)
    {
        // Zero means no recommended instrument, so the whole icon group is hidden.
        if (instrumentType == 0)
        {
            //オススメ楽器が指定されていなければ丸ごと非表示↓
            root.SetActive(false);
            return;
        }
        root.SetActive(true);
        // Instrument values 1 to 7 map to icon indices 0 to 6. For example, category 3 shows
        // iconList[2].
        for (int i = 1; i < 8; i++)
        {
            if (i == (int)instrumentType)
            {
                iconList[i - 1].SetActive(true);
            }
            else
            {
                iconList[i - 1].SetActive(false);
            }
        }
    }

    public void SetInstrumentEffectActive(bool isActive)
    {
        // Looks the detail record up again through MusicData, so this relies on Init having been
        // called first.
        MasterData.MusicDetail musicDetailData = Database<MasterData.MusicDetail>.Get(MusicData.DetailId());
        int instrumentType = 0;

        RecommendInstrumentEffectObject1.SetActive(isActive);
        instrumentType = musicDetailData.RecommendationInstId1();

        if (instrumentType != 0)
        {
            // Uses the same 1-based to 0-based mapping as RecommendInstrumentImage to find the
            // icon that is currently shown.
            Animator mIconAnimator = RecommendInstrumentImageList1[instrumentType - 1].GetComponent<Animator>();
            if (mIconAnimator != null)
            {
                if (isActive)
                {
                    mIconAnimator.Play("Play");
                }
                else
                {
                    mIconAnimator.Play("Stop");
                }
            }
        }
        return;
    }

    public void SetMusicAttributeEffectActive(bool isActive)
    {
        // MusicAttributeEffectObject is indexed in parallel with MusicAttributeImageList, so only
        // the attribute whose icon CoInit activated gets its effect toggled and its animation
        // played or stopped.
        for (int i = 0; i < MusicAttributeImageList.Length; ++i)
        {
            if (MusicAttributeImageList[i].activeSelf)
            {
                MusicAttributeEffectObject[i].SetActive(isActive);
                Animator mIconAnimator = MusicAttributeImageList[i].GetComponent<Animator>();
                if (mIconAnimator != null)
                {
                    if (isActive)
                    {
                        mIconAnimator.Play("Play");
                    }
                    else
                    {
                        mIconAnimator.Play("Stop");
                    }
                }
            }
        }
    }
}
