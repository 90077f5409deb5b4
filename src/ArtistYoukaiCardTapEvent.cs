/*
 * Turns pointer input on an artist youkai card into selection. A tap clears the catalog's selected
 * panels, highlights this card, passes its user data to the tap callback and to UserDataManager,
 * and hides the new icon. Init supplies the catalog and callbacks, and the setters add custom
 * hooks. IsTachCard gates selection and pointer handling, and multi-touch blocks taps entirely.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ArtistYoukaiCardTapEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    internal delegate void OnTapEvent(UserYoukai userYoukai);

    [SerializeField]
    private ArtistYoukaiCardController ArtistCard;

    /// <summary>
    /// Seconds the pointer must stay held before ButtonLongTap fires.
    /// </summary>
    private static readonly float LongTapTime = 1.0f;

    private ArtistYoukaiCatalogController ArtistCatalog;

    /// <summary>
    /// Empty lambdas by default, so invoking a callback before Init or a setter runs does nothing.
    /// </summary>
    private OnTapEvent TapEventCallBack = a => {};
    private System.Action LongTapEventCallBack = () => {};
    private System.Action SwipeRightEventCallBack = () => { };
    private System.Action SwipeLeftEventCallBack = () => { };
    private System.Action<GameObject> CustomTapCallBack = a => { };
    private System.Action<ArtistYoukaiCardController> CustomLongTapEventCallBack = a => { };

    private bool IsLongTap = false;
    /// <summary>
    /// When false, OnTapYoukaiCard still runs the custom tap hook but skips the selection steps.
    /// </summary>
    private bool IsTachCard = true;

    internal void Init(ArtistYoukaiCatalogController controller,OnTapEvent tapCallback,System.Action longTapCallback, System.Action swipeRightEventCallBack,System.Action swipeLeftEventCallBack)
    {
        ArtistCatalog = controller;
        TapEventCallBack = tapCallback;
        LongTapEventCallBack = longTapCallback;
        SwipeRightEventCallBack = swipeRightEventCallBack;
        SwipeLeftEventCallBack = swipeLeftEventCallBack;
    }

    public void OnTapYoukaiCard()
    {
        if (IsTapBan())
        {
            return;
        }

        // Runs before the IsTachCard check, so custom hooks see taps even on cards that cannot be
        // selected.
        if (CustomTapCallBack != null)
        {
            CustomTapCallBack(gameObject);
        }

        if (!IsTachCard)
        {
            return;
        }

        if (ArtistCard != null)
        {
            if(ArtistCatalog != null)
            {
                // Other panels are cleared before this card is highlighted, which leaves one
                // selection visible.
                ArtistCatalog.ResetSelectedPanel();
                ArtistCatalog.ShowStatusBasePanel(true);
            }

            ArtistCard.SetActiveSelectImage(true);
            
            if(TapEventCallBack != null)
            {
                TapEventCallBack(ArtistCard.GetUserYoukaiData());
            }
            Singleton<UserDataManager>.Instance.UpdateUserYoukai(ArtistCard.GetUserYoukaiData(), true);
            ArtistCard.SetActiveNewIcon(false);
        }
    }

    public void SetCustomTapCallback(Action<GameObject> callback)
    {
        CustomTapCallBack = callback;
    }

    public void OnPointerDown(PointerEventData _eventData)
    {
        if (!IsTachCard)
        {
            return;
        }
    }

    public void OnPointerUp(PointerEventData _eventData)
    {
        if (!IsTachCard)
        {
            return;
        }

         // Clearing IsLongTap on release ends the ButtonLongTap loop on its next frame.
         IsLongTap = false;
    }

    private IEnumerator ButtonLongTap()
    {
        var time = 0f;
        // Adds Time.deltaTime each frame until the total passes LongTapTime. It then performs a
        // normal tap, runs the long-tap hooks, and breaks so they fire only once per hold.
        while (IsLongTap)
        {
            if (time > LongTapTime)
            {
                OnTapYoukaiCard();
                if(LongTapEventCallBack != null)
                {
                    // The confirm sound plays only when LongTapEventCallBack is non-null, which
                    // holds for the default empty lambda.
                    Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Ok);
                    LongTapEventCallBack();
                }
                if (CustomLongTapEventCallBack != null)
                {
                    CustomLongTapEventCallBack(ArtistCard);
                }
                break;
            }

            time += Time.deltaTime;
            yield return null;
        }
    }

    public void SetIsTachCard(bool flag)
    {
        IsTachCard = flag;
    }

    public void SetCustomLongTapCallback(Action<ArtistYoukaiCardController> longTapCallback)
    {
        CustomLongTapEventCallBack = longTapCallback;
    }

    private bool IsTapBan()
    {
        // More than one finger on the screen counts as a banned tap.
        if(Input.touchCount > 1)
        {
            return true;
        };
        return false;
    }
}
