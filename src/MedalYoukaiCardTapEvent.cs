/*
 * Handles a tap on one medal card. It ignores multi-touch, taps while the catalog is busy, and
 * taps on a card that is already selected. Otherwise it moves the selection to this card, passes
 * the medal to the controller's callback and clears a new badge. Init must run before a tap is
 * handled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MedalYoukaiCardTapEvent : MonoBehaviour
{
    [SerializeField]
    private MedalYoukaiCatalogMedalUIView MedalYoukaiView;

    private MedalYoukaiCatalogController MedalCatalog;
    /// <summary>
    /// Starts as an empty lambda, so invoking it before Init is never a null call.
    /// </summary>
    private OnTapEvent TapEventCallBack = userMedal => { };

    internal void Init(MedalYoukaiCatalogController controller, OnTapEvent tapCallback)
    {
        MedalCatalog = controller;
        TapEventCallBack = tapCallback;
    }

    public void OnTapYoukaiCard()
    {
        if(Input.touchCount > 1)
        {
            return;
        }

        // Once this card's mask is active, further taps on it skip the callback until another card
        // takes the selection.
        if(MedalYoukaiView != null && MedalYoukaiView.GetIsInit() && !MedalCatalog.GetIsCreatingYoukaiView() && !MedalCatalog.GetIsOpeingMedalInfo() && !MedalYoukaiView.GetActiveSelectImage())
        {
            MedalCatalog.ResetSelectedPanel();
            MedalYoukaiView.SetActiveSelectImage(true);
            TapEventCallBack(MedalYoukaiView.GetUserMedalData());
            // Only new medals update their album section. The badge is hidden right after, so
            // later taps on this card skip this branch.
            if (MedalYoukaiView.GetIsNewMedal())
            {
                List<UserMedal> userList = new List<UserMedal>();
                userList.Add(MedalYoukaiView.GetUserMedalData());
                Singleton<UserDataManager>.Instance.UpdateUserMedalAlbumSection(userList, true);
                MedalYoukaiView.SetActiveNewIcon(false);
            }
        }
    }

    internal delegate void OnTapEvent(UserMedal userMedal);
}
