/*
 * Links one mission list row to its data and its parent list. Init stores the
 * MissionListController, the MissionListData and a selection callback, then calls View.Init. The
 * view reads every value back through the read-only properties here, each of which forwards to
 * ListData. Clicking the row passes the mission ID to the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionItemUIController : MonoBehaviour {
    public delegate void OnItemSelectedEvent(int id);

    OnItemSelectedEvent CallBackFunction;

    /// <summary>
    /// 上位のコントローラー
    /// </summary>
    MissionListController ListController;

    /// <summary>
    /// 上位のコントローラー
    /// </summary>
    public MissionListController Controller {
        // The parent list controller, available once Init has stored it.
        get { return ListController; }
    }

    /// <summary>
    /// 描画用データ
    /// </summary>
    MissionListData ListData;

    public MissionListData Data {
        get { return ListData; }
    }

    public int ID {
        get { return ListData.ID; }
    }

    public string Title {
        get { return ListData.Title; }
    }

    public int RewardItemID {
        get { return ListData.RewardItemID; }
    }

    public int RewardItemNum {
        get { return ListData.RewardItemNum; }
    }

    public int ConditionalNum {
        get { return ListData.ConditionalNum; }
    }

    public int State {
        get { return ListData.State; }
    }

    public int ConditionalCount {
        get { return ListData.ConditionalCount; }
    }

    public int AchievedTimes {
        get { return ListData.AchievedTimes; }
    }


    [SerializeField]
    MissionItemUIView View;

    public MissionItemUIView ThisView {
        get { return View; }
    }

    /// <summary>
    /// The controller and data must be stored before View.Init, because the view immediately reads
    /// State, Title and the other properties through this object.
    /// </summary>
    public void Init(MissionListController controller, MissionListData listData, OnItemSelectedEvent callbackFunction) {
        ListController = controller;
        ListData = listData;
        CallBackFunction = callbackFunction;

        View.Init(this);
    }

    /// <summary>
    /// Sprite lookup is passed on to the parent list controller.
    /// </summary>
    public Sprite GetSprite(int itemID) {
        return ListController.GetSprite(itemID);
    }

    /// <summary>
    /// With no callback registered, the click is ignored.
    /// </summary>
    public void OnClick() {
        if (CallBackFunction != null) {
            CallBackFunction(ID);
        }
    }
}
