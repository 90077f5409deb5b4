/*
 * Fills the fixed ListItems slots from AccountDataManager's account list. It marks each slot as
 * used or empty and focuses the one matching the controller's selected save number. Taps on items
 * come back through OnClick, which selects a used slot and enables deletion, or starts a new game
 * in an empty one. An item's index in ListItems is treated as its save number: LoadList matches
 * index i against save_no, and DeleteUpdate and SetActivePanel index ListItems directly with a
 * save number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleSaveDataListController : MonoBehaviour
{
    internal const int InitSaveNo = 0;

    [SerializeField]
    private TitleSaveDataController SaveDataController;
    [SerializeField]
    public List<TitleSaveDataListItemUIController> ListItems = new List<TitleSaveDataListItemUIController>();

    private static readonly int WhisperID = 33;

    /// <summary>
    /// listの初期化をする
    /// </summary>
    internal void Init(int saveNo = InitSaveNo, bool isFirst = false)
    {
        // On first run no list is built, and creation of a new game in saveNo starts immediately.
        if (isFirst)
        {
            SaveDataController.StartNewGame(saveNo);
        }
        else
        {
            LoadList();
        }
    }

    internal void Change()
    {
        ChangeList();
    }

    internal void DeleteUpdate(int num)
    {
        // The slot is redrawn as empty with id and save number both set to num. The delete button
        // is then disabled, since no used slot is selected.
        TitleSaveDataListData data = new TitleSaveDataListData();
        data.Init(num,num, string.Empty, 0, 0, string.Empty, string.Empty, false);
        ListItems[num].Init(this, data, OnClick, false);
        SaveDataController.SetActiveDeleteButton(false);
    }

    /// <summary>
    /// パネルのOnNoOff
    /// </summary>
    /// <param name="saveNo"></param>
    /// <param name="isOn"></param>
    internal void SetPanelOn(int saveNo, bool isOn)
    {
        // This matches by each item's SaveNo rather than by index, and stops at the first match.
        for (int i = 0; i < ListItems.Count; i++)
        {
            if (ListItems[i].SaveNo == saveNo)
            {
                ListItems[i].SetPanelOn(isOn);
                break;
            }
        }
    }

    /// <summary>
    /// ポップの表示/非表示を行うよ
    /// </summary>
    /// <param name="saveData"></param>
    public void SetActivePanel(int saveData, bool isUse)
    {
        ListItems[saveData].SetActivePanel(isUse);
    }

    public void LoadList()
    {
        List<AccountUser> accountList = Singleton<AccountDataManager>.Instance.GetAccountUserList();

        // With a null or empty account list, no item is initialised and the items keep their
        // previous state.
        if (accountList != null && 0 < accountList.Count)
        {

            for (int i = 0; i < ListItems.Count; i++)
            {

                AccountUser accountUser = null;
                // The first account whose save_no equals this item's index fills the slot.
                for (int j = 0; j < accountList.Count; j++)
                {
                    if (i == accountList[j].save_no)
                    {
                        accountUser = accountList[j];
                        break;
                    }
                }

                var itemdata = new TitleSaveDataListData();

                bool isFocus = false;
                if (accountUser != null)
                {
                    // The stored Unix time is shown as a local date and time, for example
                    // "2020/01/31" and "09:05".
                    System.DateTime lastPlayTime = Utility.UnixTimeToDateTime(accountUser.last_played_at);

                    int youkaiID = 0;
                    int level = 0;
                    if (accountUser.user_youkai != null)
                    {
                        // Each slot's own user data is loaded by casting the index to a SaveType,
                        // and its tutorial flags are read from it.
                        Singleton<UserDataManager>.Instance.Load((GameDataManager.SaveType)i);
                        UserTutorial utorial = Singleton<UserDataManager>.Instance.GetUserTutorial();
                        bool isFeedComplete = utorial.IsExecuteds[2];
                        // Until the tutorial flag at index 2 is set, the slot shows WhisperID at
                        // level 1 instead of the account's own yokai and level.
                        if (isFeedComplete)
                        {
                            youkaiID = accountUser.user_youkai.youkai_id;
                            level = accountUser.user_youkai.level;
                        }
                        else
                        {
                            youkaiID = WhisperID;
                            level = 1;
                        }
                    }

                    itemdata.Init(i, accountUser.save_no, accountUser.nickname,
                        youkaiID,
                        level,
                        lastPlayTime.ToLocalTime().ToString("yyyy/MM/dd"),
                        lastPlayTime.ToLocalTime().ToString("HH:mm"),
                       true);

                    // Only a used slot whose save number equals the controller's selection starts
                    // focused.
                    isFocus = (SaveDataController.GetSaveNo() == accountUser.save_no);
                }
                else
                {
                    itemdata.Init(i,i, string.Empty, 0, 0, string.Empty, string.Empty, false);
                }
                ListItems[i].Init(this, itemdata, OnClick, isFocus);
            }
        }
    }

    private void LoadList(int saveNo)
    {
        List<AccountUser> accountList = Singleton<AccountDataManager>.Instance.GetAccountUserList();

        for (int i = 0; i < ListItems.Count; i++)
        {
            var itemdata = new TitleSaveDataListData();
            // Every item is initialised with the same account, the one whose save_no equals
            // saveNo, and shown focused. Items are left unchanged when no account matches.
            for (int j = 0; j < accountList.Count; j++)
            {
                if (accountList[j].save_no == saveNo)
                {
                    System.DateTime lastPlayTime = Utility.UnixTimeToDateTime(accountList[j].last_played_at);
                    itemdata.Init(j,accountList[j].save_no, accountList[j].nickname, accountList[j].user_youkai.id, accountList[j].user_youkai.level,
                        lastPlayTime.ToString("yyyy/MM/dd"),
                        lastPlayTime.ToString("HH:mm"),
                        true);
                    ListItems[i].Init(this, itemdata, OnClick, true);
                    break;
                }
            }
        }
    }

    private void ChangeList()
    {
        for (int i = 0; i < ListItems.Count; ++i)
        {
            if (ListItems[i].IsUse)
            {
                // Empty slots are skipped, and each used slot is lit only if it is the current
                // selection.
                ListItems[i].SetPanelOn(SaveDataController.GetSaveNo() == ListItems[i].SaveNo);
            }
        }
    }

    /// <summary>
    /// 一覧のセーブデータボタンのタップ許可フラグをセットする
    /// </summary>
    /// <param name="canTap"></param>
    public void SetCanTap(bool canTap)
    {
        if (ListItems != null)
        {
            for (int i = 0; i < ListItems.Count; ++i)
            {
                ListItems[i].SetCanTap(canTap);
            }
        }
    }

    /// <summary>
    /// セーブデータの各ボタンを押した時の処理
    /// </summary>
    /// <param name="saveNo"></param>
    private void OnClick(int id, int saveNo, bool isUse)
    {
        Debug.Log("TitleSaveDataListController.OnClick : saveNo=" + saveNo + ", isUse=" + isUse);
        // Used slots become the selection and enable deletion; empty slots start a new game in
        // that slot.
        if (isUse)
        {
            SaveDataController.ChangeSelectSaveData(saveNo);
            SaveDataController.SetActiveDeleteButton(true);
        }
        else
        {
            // データなしのボタンが押された
            SaveDataController.StartNewGame(saveNo);
        }
    }
}
