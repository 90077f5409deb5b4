/*
 * Binds one area list item to its data and its owner list. Init stores the data and the tap
 * callback, finds the item's view, and shows the on sprite when the item's ID equals the list's
 * CurrentId. Taps go through the callback to the list, which then calls SetOnButton or
 * SetOffButton to switch the view.
 */
using UnityEngine;

public class AreaSelectListItemUIController : MonoBehaviour
{
    public delegate void OnItemSelectedEvent(int categoryID);

    OnItemSelectedEvent CallBackFunction;
    AreaSelectListController ListController;
    AreaSelectListData ListData;
    AreaSelectListItemUIView View;

    public AreaSelectListController Controller
    {
        get { return ListController; }
    }
    public AreaSelectListData Data
    {
        get { return this.ListData; }
    }
    public int ID
    {
        get { return this.ListData.ID; }
    }
    public string StageName
    {
        get { return this.ListData.StageName; }
    }
    public string AreaDescription
    {
        get { return this.ListData.AreaDescription; }
    }

    public string SpriteOnName
    {
        get { return this.ListData.SpriteOnName; }
    }

    public string SpriteOffName
    {
        get { return this.ListData.SpriteOffName; }
    }
    public string SpriteStageImage
    {
        get { return this.ListData.SpriteStageImage; }
    }

    public AreaSelectListItemUIView ThisView
    {
        get { return View; }
    }

    public void Init(AreaSelectListController controller, AreaSelectListData listData, OnItemSelectedEvent callbackFunction)
    {
        ListController = controller;
        this.ListData = listData;
        CallBackFunction = callbackFunction;

        // The view is looked up only on the first Init and reused on later calls.
        if (View == null)
        {
            View = gameObject.GetComponent<AreaSelectListItemUIView>();
        }

        View.Init(this, listData.ID == controller.CurrentId);
    }

    public void OnClick()
    {
        // With no callback set, a tap does nothing.
        if (CallBackFunction != null)
        {
            CallBackFunction(ID);
        }
    }

    public void SetOnButton()
    {
        View.UpdateContent(true);
    }

    public void SetOffButton()
    {
        View.UpdateContent(false);
    }
}
