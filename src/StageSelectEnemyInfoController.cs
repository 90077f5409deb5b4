/*
 * Fills an enemy-info panel for one audience youkai from master data: which favorite instrument is
 * shown, up to three favorite youkai cards, and whether the medal registration marker is visible.
 * The glass button forwards to the callback passed to Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectEnemyInfoController : MonoBehaviour
{
    [SerializeField]
    private List<Image> FavoriteInstrumentList;

    [SerializeField]
    GameObject MedalRegistrationObj;

    [SerializeField]
    List<EnemyInfoArtistYoukaiCardController> FavoriteArtistYoukaiList;

    public delegate void OnClickGlassButtonEvent(int i);
    OnClickGlassButtonEvent OnClickGlass;

    public UIButtonClickMotion GlassButtonMotion;

    /// <summary>
    /// The values index FavoriteArtistYoukaiList in the order of the master data's favorite youkai
    /// fields.
    /// </summary>
    enum FavoriteYoukai
    {
        First,
        Second,
        Third,
    }

    public void Init(int audienceYoukaiID, OnClickGlassButtonEvent onClickGlassButtonEvent)
    {
        MasterData.AudienceYoukai audience = Database<MasterData.AudienceYoukai>.Get(audienceYoukaiID);
        SetFavoriteInstrument(audience, FavoriteInstrumentList);

        //好きな妖怪1は必ずいる
        FavoriteArtistYoukaiList[(int)FavoriteYoukai.First].Init(audience.FavoriteYoukai1());
        //好きな妖怪2,3がいるかはマスタデータで
        if (audience.FavoriteYoukai2() > 0)
        {
            // Slots 2 and 3 are filled only for IDs above 0. Otherwise they are hidden, and
            // nothing here makes them visible again.
            FavoriteArtistYoukaiList[(int)FavoriteYoukai.Second].Init(audience.FavoriteYoukai2());
        }
        else
        {
            FavoriteArtistYoukaiList[(int)FavoriteYoukai.Second].gameObject.SetActive(false);
        }
        if (audience.FavoriteYoukai3() > 0)
        {
            FavoriteArtistYoukaiList[(int)FavoriteYoukai.Third].Init(audience.FavoriteYoukai3());
        }
        else
        {
            FavoriteArtistYoukaiList[(int)FavoriteYoukai.Third].gameObject.SetActive(false);
        }

        OnClickGlass = onClickGlassButtonEvent;

        //メダルを所有しているなら表示
        List<UserMedal> medalList = Singleton<UserDataManager>.Instance.GetUserMedalList();
        bool isMedalHas = false;
        // The marker shows when any owned medal's ID equals the medal ID of the audience's medal
        // item. An empty medal list leaves it hidden.
        foreach (UserMedal medal in medalList)
        {
            int itemId = audience.MedalItemId();
            int registerMedalId = Database<MasterData.Item>.Get(itemId).MedalId();
            if (registerMedalId == medal.medal_id)
            {
                isMedalHas = true;
                break;
            }
        }
        MedalRegistrationObj.SetActive(isMedalHas);
    }

    private void SetFavoriteInstrument(MasterData.AudienceYoukai audience, List<UnityEngine.UI.Image> favoriteInstrumentList)
    {
        for (int i = 0; i < favoriteInstrumentList.Count; i++)
        {
            // Only the image at index FavoriteInstrument1 - 1 is active; for example, 3 shows
            // index 2, and 0 hides all of them.
            favoriteInstrumentList[i].gameObject.SetActive(i == audience.FavoriteInstrument1() - 1);
        }
    }

    public void OnClickGlassButton()
    {
        // Always passes 0, and does nothing until Init has stored a callback.
        if (OnClickGlass != null)
        {
             OnClickGlass(0);
        }
    }
}
