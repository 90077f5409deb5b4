/*
 * Fills one achievement row of the detail UI. SetItemUI writes the high score and, for each of the
 * four rank tiers, the threshold text with a unit suffix chosen by ScoreType, the reward icon and
 * count, and the on and off objects for tiers up to rankValue. It then sizes the gauge. Icons load
 * asynchronously, one coroutine per tier, each waiting for the item-icon atlas to finish
 * initializing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MusicDetailListItemUIView : MonoBehaviour
{
    [SerializeField] Text HighScoreCounterText;
    [SerializeField] Text[] RankScoreCounterTextList;
    [SerializeField] GameObject[] RankOffItemList;
    [SerializeField] GameObject[] RankOnItemList;
    [SerializeField] Image[] RewardItemImageList;
    [SerializeField] Text[] RewardItemCounterList;
    [SerializeField] RectTransform GageTransform;
    /// <summary>
    /// Gauge width at fill 1; for example, a fill of 0.625 gives a width of 405.
    /// </summary>
    readonly float GageFullValue = 648;
    /// <summary>
    /// Set per row in the inspector to choose the threshold suffix and the high-score color;
    /// defaults to ClearCount.
    /// </summary>
    [SerializeField] RankScoreType ScoreType = RankScoreType.ClearCount;
    readonly Color RewardOnColor = new Color32(255,255,255,255);
    readonly Color ScoreTextColor = new Color32(251,216,102,255);
    readonly Color CombeScoreTextColor = new Color32(128, 229, 253, 255);
    readonly Color ClearScoreTextColor = new Color32(252, 136, 194, 255);

    internal enum RankScoreType
    {
        Score,
        Combe,
        ClearCount
    }

    internal void SetItemUI(int currentScore,int[] rankScoreList, int[] itemIDList,
                                   int[] itemCountList ,float gageFillAmount ,int rankValue)
    {
        HighScoreCounterText.text = "High " + currentScore.ToString();
        for (int i = 0; i < (int)MusicDetailController.Rank.Max; ++i)
        {
            switch (ScoreType)
            {
                case RankScoreType.Score:
                    RankScoreCounterTextList[i].text = rankScoreList[i].ToString() + "点";
                    break;
                case RankScoreType.Combe:
                    RankScoreCounterTextList[i].text = rankScoreList[i].ToString() + "コンボ";
                    break;
                case RankScoreType.ClearCount:
                    RankScoreCounterTextList[i].text = rankScoreList[i].ToString() + "回";
                    break;
                default:
                    break;
            }
            var masterItemData = Database<MasterData.Item>.Get(itemIDList[i]);
            var spriteName = masterItemData.ItemIcon();
            StartCoroutine(SetItemIcon(i, spriteName));
            RewardItemCounterList[i].text = itemCountList[i].ToString();
            // A tier counts as reached when i <= rankValue, so a rankValue of -1 leaves all four
            // tiers off.
            SetRankUIMask(i, i <= rankValue);
            RankOnItemList[i].SetActive(i <= rankValue);
            RankOffItemList[i].SetActive(!(i <= rankValue));
        }
        GageTransform.sizeDelta = new Vector2(GageFullValue * gageFillAmount, GageTransform.sizeDelta.y);
    }

    private void SetRankUIMask(int index, bool isClear)
    {
        Color RewardUIColor = new Color();
        // The high-score text takes this row's content color as soon as any tier is reached.
        if (isClear)
        {
            RewardUIColor = RewardOnColor;
            switch (ScoreType)
            {
                case RankScoreType.Score:
                    HighScoreCounterText.color = ScoreTextColor;
                    break;
                case RankScoreType.Combe:
                    HighScoreCounterText.color = CombeScoreTextColor;
                    break;
                case RankScoreType.ClearCount:
                    HighScoreCounterText.color = ClearScoreTextColor;
                    break;
                default:
                    break;
            }

        }

        RewardItemImageList[index].color = RewardOnColor;
        RewardItemCounterList[index].color = RewardOnColor;
    }

    IEnumerator SetItemIcon(int index, string spriteName)
    {
        // Init is called for every icon. Each coroutine yields once per frame until the ItemIcon
        // atlas reports ready, then sets its own sprite.
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ItemIcon);
        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ItemIcon))
            yield return 0;

        RewardItemImageList[index].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
            AtlasDataManager.Category.ItemIcon, spriteName
        );
    }
}
