/*
 * Fills the youkai unit strip on the song-select screen. It loads the small artist-card atlas,
 * marks the current unit number, initialises one card per filled slot, and lights the appeal
 * effect on each youkai whose id appears in the activation list. It also shows one appeal-count
 * image. It runs as a coroutine started by the list UI, and in live battle it returns at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MusicSelectUnitController : MonoBehaviour
{

    [Header("リズムゲーム")]
    [SerializeField]
    Image[] LiveRhythmUnitNumberImageList;

    [SerializeField]
    ArtistYoukaiCardController[] LiveRhythmYoukaiCardList;

    [SerializeField]
    GameObject[] LiveRhythmYoukaiEffectList;

    [Header("ライブバトル")]
    [SerializeField]
    Image[] LiveBattleUnitNumberImageList;

    [SerializeField]
    ArtistYoukaiCardController[] LiveBattleYoukaiCardList;

    bool IsLiveBattle;

    [SerializeField]
    Image[] youkaiAppealCountTextList;

    /// <summary>
    /// youkaiAppealActivations holds user youkai ids that are compared against UserYoukai.id; zero
    /// or negative entries are not counted as appeals.
    /// </summary>
    internal IEnumerator Init(bool isLiveBattle, int[] youkaiAppealActivations)
    {
        if (isLiveBattle)
        {
            yield break;
        }

        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ArtistCardS);

        IsLiveBattle = isLiveBattle;

        int unitNum = Singleton<UserDataManager>.Instance.MyCurrentUnitNo;

        // Unit numbers are 1-based, so unit 2 enables image index 1 and hides the others.
        for (int i = 0; i < GetCurrentUnitNumber().Length; i++)
        {
            GetCurrentUnitNumber()[i].enabled = i == (unitNum - 1);
        }

        UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnit(unitNum);

        var unitIds = userUnit.user_youkai_ids;

        // The coroutine checks once per frame until the atlas is ready, so the cards can take
        // their sprites from it.
        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS))
        {
            yield return 0;
        }

        if (unitIds.Length >= 0)
        {
            for (int i = 0; i < unitIds.Length; i++)
            {
                // Ids of zero or below mark empty slots, and those cards are left as they are.
                if (unitIds[i] <= 0)
                {
                    continue;
                }

                UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unitIds[i]);
                MasterData.Youkai masterYoukai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
                if (GetCurrentYoukai()[i] != null)
                {
                    GetCurrentYoukai()[i].Init(userYoukai.youkai_id, true, false, false, false, false, userYoukai, false);
                }

                if (!isLiveBattle)
                {
                    if (GetCurrentYoukaiEffect()[i] != null)
                    {
                        bool isYoukaiAppeal = false;

                        for (int j = 0; j < youkaiAppealActivations.Length; j++)
                        {
                            if (userYoukai.id == youkaiAppealActivations[j])
                            {
                                isYoukaiAppeal = true;
                                break;
                            }
                        }

                        // Deactivating first means an effect that was already showing is
                        // reactivated, which runs its enable handlers again.
                        GetCurrentYoukaiEffect()[i].SetActive(false);
                        GetCurrentYoukaiEffect()[i].SetActive(isYoukaiAppeal);
                    }
                }
            }
        }

        // Example: activations of {5, 0, 9} count as 2, so only youkaiAppealCountTextList[2] is
        // shown; a count past the end of the list leaves every image hidden.
        int youkaiAppealCount = 0;
        foreach (var youkaiAppealActivation in youkaiAppealActivations)
        {
            if (youkaiAppealActivation > 0)
            {
                youkaiAppealCount++;
            }
        }

        for (int i = 0; i < youkaiAppealCountTextList.Length; i++)
        {
            youkaiAppealCountTextList[i].gameObject.SetActive(i == youkaiAppealCount);
        }
    }

    /// <summary>
    /// These getters choose between the rhythm and battle arrays using the IsLiveBattle value
    /// stored by Init.
    /// </summary>
    ArtistYoukaiCardController[] GetCurrentYoukai()
    {
        if (!IsLiveBattle)
        {
            return LiveRhythmYoukaiCardList;
        }
        return LiveBattleYoukaiCardList;
    }

    Image[] GetCurrentUnitNumber()
    {
        if (!IsLiveBattle)
        {
            return LiveRhythmUnitNumberImageList;
        }
        return LiveBattleUnitNumberImageList;
    }

    GameObject[] GetCurrentYoukaiEffect()
    {
        if (!IsLiveBattle)
        {
            return LiveRhythmYoukaiEffectList;
        }
        return null;
    }
}
