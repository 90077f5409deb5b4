/*
 * Fills the mission list for the tab that MissionController currently shows. When no list is
 * supplied, LoadList fetches the user's missions, turns each into a MissionListData with title
 * text, sorts them and groups them per category. It also sets the all-get button and the tab hint
 * marks. It then binds rows of the current category, reusing the serialized pool first and
 * instantiating extra rows beyond it, and IsChange turns true once binding is done. OnClick opens
 * a description dialog for missions in progress or received, or asks MissionController to receive
 * the reward of a completed one.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MasterData;


public class MissionListController : MonoBehaviour
{
    /// <summary>
    /// PreActiveListCount starts at the pool size so the first load hides every pooled row it does
    /// not fill.
    /// </summary>
    internal void Init()
    {
        IsChange = false;
        PreActiveListCount = MissionItemUIList.Count;
        StartCoroutine(LoadList(null));
    }

    internal void Change()
    {
        IsChange = false;
        StartCoroutine(LoadList(null));
    }

    /// <summary>
    /// The supplied list only stops the fetch; rows are rebuilt from the categorized data of the
    /// previous load.
    /// </summary>
    internal void Change(List<UserMission> UserMissions)
    {
        IsChange = false;
        StartCoroutine(LoadList(UserMissions));
    }

    [SerializeField]
    private MissionItemUIController PrefabMissionListItem;

    [SerializeField]
    private MissionController CurrentMissionController;

    [SerializeField]
    private RectTransform ScrollContent;

    [SerializeField]
    private Transform PanelPosTransform;

    [SerializeField]
    private Transform PanelHidePosTransform;

    [SerializeField]
    private GameObject[] HintMarkList;

    /// <summary>
    /// True from the moment a description dialog is opened until its close animation finishes; read
    /// through IsDialogOpen.
    /// </summary>
    private bool DialogOpen;

    private List<GameObject> SnapItems = new List<GameObject>();
    /// <summary>
    /// Rows instantiated past the pool; they are destroyed at the start of every LoadList rather
    /// than reused.
    /// </summary>
    private List<GameObject> AddItems = new List<GameObject>();

    private List<MissionListData> ListData = new List<MissionListData>();
    private Dictionary<int, List<MissionListData>> CategoryListData = new Dictionary<int, List<MissionListData>>();

    /// <summary>
    /// Pre-built rows that are bound first; CreateItem never adds to this list, so its size is the
    /// fixed pool size.
    /// </summary>
    [SerializeField]
    private List<MissionItemUIController> MissionItemUIList = new List<MissionItemUIController>();

    private readonly float HintMarkOffPosY = 15f;
    private readonly float HintMarkOnPosY = 30f;
    private int PreActiveListCount = -1;
    private readonly int VisibleItemCount = 12;

    private enum ConditionalType
    {
        Clear = 101,
        FullCombo = 102,
        HpFull = 103,
        YoukaiSelect = 104,
        Time = 201,
        AppealCount = 202,
        StageClear = 203,
        Leveling = 301,
        DesignateYoukai = 302,
        EarnedCount = 303,
        AppealLevel = 304,
        RhythmSkillLevel = 305,
        DesignateItem = 401,
        UseItemCount = 402,
        UseGeraPoint = 403,
    }

    /// <summary>
    /// False while LoadList runs and true once every row for the current tab is bound or hidden.
    /// </summary>
    public bool IsChange
    {
        get;
        private set;
    }
    private const int UseLargeDialogMissionCondition = 17;

    private void CreateItem(MissionListData listData)
    {
        var item = Instantiate(PrefabMissionListItem);
        item.gameObject.transform.SetParent(ScrollContent, false);
        item.Init(this, listData, OnClick);

        AddItems.Add(item.gameObject);
    }

    private IEnumerator LoadList(List<UserMission> UserMissions) {
        var isUpdate = false;
        // Extra rows from the previous load are destroyed first; pooled rows are kept and rebound
        // below.
        foreach (var item in AddItems)
        {
            Destroy(item);
        }

        var userMissions = UserMissions;
        // Without a supplied list, missions are fetched through MissionController's coroutine and
        // the cached lists are cleared for a full rebuild.
        if (userMissions == null)
        {
            yield return CurrentMissionController.RunGetUserMissions();
            userMissions = CurrentMissionController.GetUserMissions();
            isUpdate = true;
            ListData.Clear();
            CategoryListData.Clear();
        }
        // コレクション単位かタブ切り替えなら更新する
        // mission.state : 0=未達成、1=達成、2=達成＆未受取、3=未達成＆破棄済み
        if (isUpdate)
        {
            // Each mission with a master record becomes a MissionListData titled by the
            // description helper; the list is then sorted with progress as an integer percentage
            // truncated toward zero, so 3 of 4 conditions gives 75.
            var details = new MissionDescriptionController();

            if (userMissions != null)
            {
                for (int i = 0; i < userMissions.Count; i++)
                {
                    var missions = Database<Mission>.Get(userMissions[i].mission_id);
                    if (missions != null)
                    {
                        var item = new MissionListData();

                        details.SetDescriptionText(missions);
                        item.Init(userMissions[i].mission_id,
                            missions.Category(),
                            details.Title,
                            missions.ItemId1(),
                            missions.ItemCount1(),
                            userMissions[i].conditional_max,
                            userMissions[i].state,
                            userMissions[i].conditional_count,
                            userMissions[i].achieved_times);
                        ListData.Add(item);
                    }
                }
            }

            // ListDataをソート
            ListData.Sort((a, b) =>
                  SortManager.CompositeSort((int)((float)a.ConditionalCount / (float)a.ConditionalNum * 100), (int)((float)b.ConditionalCount / (float)b.ConditionalNum * 100), a.ID, b.ID, a.State, b.State, 3,
                  SortManager.SortedBy.Descending, SortManager.SortedBy.Ascending));

            // The all-get button is on only if at least one entry has state 2 with a reward item
            // of category 2; the loop stops at the first such entry.
            CurrentMissionController.SetAllGetButton(false);
            foreach (var item in ListData)
            {
                var itemData = Database<Item>.Get(item.RewardItemID);
                if(item.State == 2 && itemData.Category() == 2)
                {
                    CurrentMissionController.SetAllGetButton(true);
                    break;
                }
            }

            // All four category lists are recreated even when empty, so the lookup of any of these
            // categories finds a list; entries with another category value appear in no tab.
            CategoryListData[(int)MissionCategory.ArtistYoukai] = new List<MissionListData>();
            CategoryListData[(int)MissionCategory.LiveRhythm] = new List<MissionListData>();
            CategoryListData[(int)MissionCategory.LiveBattle] = new List<MissionListData>();
            CategoryListData[(int)MissionCategory.Other] = new List<MissionListData>();

            foreach (var item in ListData)
            {
                switch (item.Category)
                {
                    case (int)MissionCategory.ArtistYoukai:
                        CategoryListData[(int)MissionCategory.ArtistYoukai].Add(item);
                        break;
                    case (int)MissionCategory.LiveRhythm:
                        CategoryListData[(int)MissionCategory.LiveRhythm].Add(item);
                        break;
                    case (int)MissionCategory.LiveBattle:
                        CategoryListData[(int)MissionCategory.LiveBattle].Add(item);
                        break;
                    case (int)MissionCategory.Other:
                        CategoryListData[(int)MissionCategory.Other].Add(item);
                        break;
                }
            }

            UpdateTabHintMark(CategoryListData[(int)MissionCategory.ArtistYoukai], HintMarkList[(int)MissionCategory.ArtistYoukai]);
            UpdateTabHintMark(CategoryListData[(int)MissionCategory.LiveRhythm], HintMarkList[(int)MissionCategory.LiveRhythm]);
            UpdateTabHintMark(CategoryListData[(int)MissionCategory.LiveBattle], HintMarkList[(int)MissionCategory.LiveBattle]);
            UpdateTabHintMark(CategoryListData[(int)MissionCategory.Other], HintMarkList[(int)MissionCategory.Other]);

        }

        // When a list was supplied, this relies on CategoryListData from an earlier load; before
        // any load the lookup throws.
        var currentCategoryList = CategoryListData[(int)CurrentMissionController.CurrentCategory];
        CurrentMissionController.ReSetScrollBar(currentCategoryList.Count);

        // リストの生成
        for (var i = 0; i < currentCategoryList.Count; ++i)
        {
            // Rows inside the pool are reactivated and rebound; only indices past the pool get new
            // instances.
            if (i < MissionItemUIList.Count)
            {
                MissionItemUIList[i].gameObject.SetActive(true);
                MissionItemUIList[i].Init(this, currentCategoryList[i], OnClick);
            }
            else
            {
                CreateItem(currentCategoryList[i]);
            }
            // The coroutine yields after index 0 and then after every twelfth row, so 30 rows are
            // bound over three yields, at indices 0, 12 and 24.
            if(i % VisibleItemCount == 0)
            {
                yield return null;
            }
        }

        // Clamping to the pool size keeps the hide loop in range, because instantiated rows are
        // not in MissionItemUIList. For example, if 10 rows were active and the tab now has 4,
        // pooled rows 4 to 9 are hidden.
        PreActiveListCount = Mathf.Min(PreActiveListCount, MissionItemUIList.Count);
        for (var i = currentCategoryList.Count; i < PreActiveListCount; ++i)
        {
            MissionItemUIList[i].gameObject.SetActive(false);
            if(i % VisibleItemCount == 0)
            {
                yield return null;
            }
        }
        PreActiveListCount = currentCategoryList.Count;
        IsChange = true;
    }

    public Sprite GetSprite(int itemID)
    {
        return CurrentMissionController.GetSprite(itemID);
    }

    /**
	 * アイテム押した時の処理
	 */
    private void OnClick(int id)
    {
        Debug.Log("MissionListController.OnClick : id=" + id);

        if (Input.touchCount > 1)
        {
            // マルチタッチ無視。
            return;
        }
        // The clicked id is matched against the cached missions by mission_id, and the first match
        // is used.
        var userMissions = CurrentMissionController.GetUserMissions();
        if (userMissions != null)
        {
            UserMission userMission = null;
            for (int i = 0; i < userMissions.Count; i++)
            {
                if (id == userMissions[i].mission_id)
                {
                    userMission = userMissions[i];
                    break;
                }
            }

            var missionData = MissionDatabase.GetMissionData(userMission.mission_id);
            var mission = Database<Mission>.Get(missionData.Id);
            // Missions in progress or already received open a description dialog; a completed
            // mission instead sends its single id for reward receipt.
            if ((missionData != null && userMission.state == (int)MissionState.Progress) || userMission.state == (int)MissionState.Received)
            {
                DialogController dialog = null;

                var item = Database<Item>.Get(missionData.RewardItemID1);
                // System-category rewards use the regular dialog unless the mission condition
                // equals UseLargeDialogMissionCondition; all other cases use the Pro dialog.
                if (item.Category() == (int)ItemCategory.System && missionData.Condition != UseLargeDialogMissionCondition)
                {
                    DialogOpen = true;

                    dialog = DialogController.StartMissionDialog(DialogController.Mission.Description,
                    (MissionState)userMission.state,
                    userMission.conditional_count,
                    userMission.conditional_max,
                    mission,
                    () =>
                    {
                        // The callback runs on a later user action, by which time dialog holds the
                        // returned controller; DialogOpen drops only after the close animation
                        // finishes.
                        dialog.CloseDialog(() =>
                        {
                            DialogOpen = false;
                        });
                    });
                }
                else
                {
                    DialogOpen = true;

                    dialog = DialogController.StartMissionProDialog(DialogController.Mission.Description,
                    (MissionState)userMission.state,
                    userMission.conditional_count,
                    userMission.conditional_max,
                    mission,
                    () =>
                    {
                        dialog.CloseDialog(() =>
                        {
                            DialogOpen = false;
                        });
                    });
                }
            }
            else if (userMission.state == (int)MissionState.Complete)
            {
                var array = new int[] { id };
                StartCoroutine(CurrentMissionController.CoReceiveMissionReward(array));
            }
        }
    }

    public bool IsDialogOpen()
    {
        return DialogOpen;
    }


    private void UpdateTabHintMark(List<MissionListData> listData, GameObject markObj)
    {
        // The mark shows when at least one mission in the category has state Complete; an empty
        // list hides it.
        var hintActive = false;
        for (var i = 0; i < listData.Count; i++)
        {
            if (listData[i].State == (int)MissionState.Complete)
            {
                hintActive = true;
                break;
            }
        }

        markObj.SetActive(hintActive);
    }

    internal void SetHintMarkPos(MissionCategory currentCategory)
    {
        for (var i = 0; i < HintMarkList.Length; i++)
        {
            // The tab being shown gets its mark at y 30 and the others at y 15, with x and z kept.
            var posY = i == (int)currentCategory ? HintMarkOnPosY : HintMarkOffPosY;
            HintMarkList[i].transform.localPosition =
                new Vector3(HintMarkList[i].transform.localPosition.x, posY, HintMarkList[i].transform.localPosition.z);
        }
    }
}
