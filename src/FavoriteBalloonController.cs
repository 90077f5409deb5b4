/*
 * Shows a balloon featuring one favourite youkai at a time. Init waits for the small-card atlas,
 * then loads an icon per user youkai, stores its attribute and attack count, and shuffles the
 * display order. Each reported attack counts down the current youkai's quota. When the quota runs
 * out, the next one in the shuffled order is shown, wrapping after five switches. GetIsFavorite is
 * true for the youkai on display and for any chara stacked by a successful attack until
 * RemoveAttackIndex takes it off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FavoriteBalloonController : MonoBehaviour
{
    [SerializeField]
    private Animator BalloonAnimater = null;
    [SerializeField]
    private GameObject[] YoukaiIcons = null;
    [SerializeField]
    private Image[] YoukaiIconImages = null;
    [SerializeField]
    private GameObject[] AttributeBgs = null;
    [SerializeField]
    private GameObject[] AttributeFrames = null;
    [SerializeField]
    private GameObject[] AttributeIcons = null;
    [SerializeField]
    private TextNumberObject TextNumber = null;

    private int CurrentSwitchCnt = 0;
    private int CurrentAttackCnt = 0;
    private List<int> YoukaiAttributeValueList = new List<int>();
    
    private int[] DispOrders = new int[5];
    private int[] AttackCntOrders = new int[5];
    private int CurrentYoukaiIndex = -1;
    
    private List<int> AttackIndexStackList = new List<int>();

    private readonly string SmallCardPathCommonName = "YAListIcon_";
    private readonly string AppearTriggerName = "Appear";
    private readonly string ExitTriggerName = "Exit";
    
    internal IEnumerator Init(int[] userYoukaiIDs)
    {
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ArtistCardS);
        bool loop = true;
        // Polls once per frame until the atlas category reports it has finished initialising.
        while (loop)
        {
            if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS))
            {
                loop = false;
                break;
            }
            yield return 0;
        }

        for(int i = 0; i < userYoukaiIDs.Length; ++i)
        {
            var userYoukaiData = Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukaiIDs[i]);
            if (userYoukaiData == null)
            {
                Debug.LogError("ボス妖怪お気に入り妖怪UI処理エラー：UserYoukaiID = " + userYoukaiIDs[i] + " がユーザー妖怪データに存在しません");
                // A missing user youkai stops the loop, so the remaining IDs get no icon,
                // attribute or order entry.
                break;
            }
            var YoukaiData = YoukaiDatabase.GetDataFromID(userYoukaiData.youkai_id);
            var YoukaiModelData = Database<MasterData.YoukaiModel>.Get(YoukaiData.YoukaiModelId());
            // A model path "a/b" becomes "YAListIcon_a_b". The "SSR" or "N" suffix then depends on
            // whether the instrument is Fourth.
            var path = YoukaiModelData.Path().Replace("/", "_");
            path = SmallCardPathCommonName + path;
            var type = (InstrumentType)userYoukaiData.instrument;
            if (type == InstrumentType.Fourth)
            {
                path += "SSR";
            }
            else
            {
                path += "N";
            }
            
            YoukaiAttributeValueList.Add(YoukaiData.YoukaiAttribute());
            yield return StartCoroutine(Singleton<ArtistYoukaiIconManager>.Instance.GetArtistCardYoukaiSprite(YoukaiIconImages[i], path));
            YoukaiIcons[i].SetActive(false);
            DispOrders[i] = i;
            // The integer Random.Range returns min when min equals max, so every youkai gets an
            // attack quota of 4.
            AttackCntOrders[i] = UnityEngine.Random.Range(4, 4);
        }
        // Shuffles a copy of the display order, so the order stays fixed for the rest of the
        // session.
        DispOrders = this.ArrayShuffle(DispOrders);
    }

    internal void DispBalloon()
    {
        // Only the first display sets up the card and counter. Later calls just replay the appear
        // animation and sound.
        if(CurrentYoukaiIndex <= -1)
        {
            ChangeCardUI();
            UpdateAttackNumber();
        }

        BalloonAnimater.SetTrigger(AppearTriggerName);
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNameFavoriteBalloon);
    }

    internal void CloseBalloon()
    {
        BalloonAnimater.SetTrigger(ExitTriggerName);
    }

    internal bool GetIsFavorite(int charaIndex)
    {
        var index = AttackIndexStackList.IndexOf(charaIndex);
        if (index >= 0)
        {
            return true;
        }

        // CurrentSwitchCnt indexes the shuffled order, so this compares against the youkai
        // currently on display.
        return (charaIndex == DispOrders[CurrentSwitchCnt]);
    }
    
    internal void UpdateAttackOrderCnt(int charaIndex, bool isFailed)
    {
        if (!isFailed)
        {
            AttackIndexStackList.Add(charaIndex);
        }
        
        ++CurrentAttackCnt;
        // With a quota of 4, the fourth call switches the card and resets the count to 0.
        if(CurrentAttackCnt >= AttackCntOrders[CurrentSwitchCnt])
        {
            ++CurrentSwitchCnt;
            // The wrap point is fixed at five, matching the array sizes, whatever number of youkai
            // Init loaded.
            if(CurrentSwitchCnt >= 5)
            {
                CurrentSwitchCnt = 0;
            }
            CurrentAttackCnt = 0;
            ChangeCardUI();
        }
        
        UpdateAttackNumber();
    }

    internal void RemoveAttackIndex(int charaIndex)
    {
        var index = AttackIndexStackList.IndexOf(charaIndex);
        if (index >= 0)
        {
            AttackIndexStackList.RemoveAt(index);
        }
    }
    
    private void ChangeCardUI()
    {
        if (CurrentYoukaiIndex >= 0)
        {
            // Hides the previous icon before showing the next, so only one is visible.
            YoukaiIcons[CurrentYoukaiIndex].SetActive(false);
        }
        CurrentYoukaiIndex = DispOrders[CurrentSwitchCnt];
        YoukaiIcons[CurrentYoukaiIndex].SetActive(true);

        for (var i = 0; i < AttributeBgs.Length; ++i)
        {
            // An attribute value of v lights element v-1. Attribute 2 lights index 1, and a value
            // of 0 lights none.
            var isActive = (i + 1 == YoukaiAttributeValueList[CurrentYoukaiIndex]);
            AttributeBgs[i].SetActive(isActive);
            AttributeFrames[i].SetActive(isActive);
            AttributeIcons[i].SetActive(isActive);
        }

    }

    private void UpdateAttackNumber()
    {
        // The shown number is the remaining quota. For example, 4 - 1 = 3 after one attack.
        Singleton<GameManager>.Instance.SetNumber(
            TextNumber.GetNumbers(),
            AttackCntOrders[CurrentYoukaiIndex] - CurrentAttackCnt,
            SpriteTextCategory.White);
    }

    private T[] ArrayShuffle<T>(T[] array)
    {
        var len = array.Length;
        var shuffled = new T[len];
        System.Array.Copy(array, shuffled, len);
        var rand = new System.Random();
        // Runs a Fisher–Yates shuffle from the end. Each position i swaps with a random j in 0..i,
        // and arrays of length 0 or 1 come back unchanged.
        for (var i = len; 1 < i;)
        {
            --i;
            var j = rand.Next(i + 1);
            // 配列の入れ替え
            var tmp = shuffled[j];
            shuffled[j] = shuffled[i];
            shuffled[i] = tmp;
        }
        
        return shuffled;
    }
}
