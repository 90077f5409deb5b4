/*
 * Forwards calls from the music list to the MusicCollectionListItemUIView on the same GameObject.
 * Init fetches that view with GetComponent and caches it. Init must run before the other methods,
 * which dereference View directly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MusicCollectionListItemUIController
/// </summary>
public class MusicCollectionListItemUIController : MonoBehaviour
{
    MusicCollectionListItemUIView View;

    public MusicCollectionListItemUIView ThisView
    {
        get{
            return View;
        }
    }
    internal void Init(MusicCollectionListData listData)
    {
        if (View == null)
        {
            View = gameObject.GetComponent<MusicCollectionListItemUIView>();
        }
        // With null data the view is still cached but left uninitialised.
        if (listData != null) {
            View.Init(listData);
        }
    }

    internal void SetMusicData(MusicCollectionListData listData)
    {
        View.UpdateContent(listData);
    }

    internal bool GetIsSelectPanel()
    {
        return View.GetIsSelectPanel();
    }

    internal void ChangeMusicPanelHeight(bool isOpen, bool isForceClose = false)
    {
        View.ChangeMusicPanelSize(isOpen, isForceClose);
    }

    internal void ChangeMask(bool isActive)
    {
        View.ChangeMask(isActive);
    }

    internal void TitleImageSetNative()
    {
        View.TitleImageSetNative();
    }
}
