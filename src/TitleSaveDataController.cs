/*
 * Runs the title screen's save-slot dialog. StartDialog either opens the dialog and asks the list
 * to show existing slots, or, on first run, keeps the dialog hidden, blocks taps and has the list
 * start a new game in slot 0. The list reports selections back through ChangeSelectSaveData and
 * StartNewGame, and the chosen slot lives in CurrentSaveNo until OnDecision passes it to the yes
 * callback. New-game and delete requests run as coroutines that send a server message, store the
 * returned account data in AccountDataManager and then report back. IsTapBan gates every tap,
 * combining multi-touch, the decision and close latches, and CanTap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleSaveDataController : MonoBehaviour
{
    /// <summary>
    /// Receives the save number of the slot that was chosen or created.
    /// </summary>
    public delegate void OnItemSelectedEvent(int saveNo);

    private OnItemSelectedEvent PressYesCallback;
    private System.Action PressNoCallback;

    [SerializeField]
    private TitleSaveDataListController SaveDataListController;

    [SerializeField]
    private Text SaveDataTitleText;
    [SerializeField]
    private DialogBase SaveDataDialogBase;
    [SerializeField]
    private GameObject CloseButtonObject;
    /// <summary> ダイアログ上の画像とか用意されてから使うため Canvas には予めカメラを設定しておいてください </summary>
    [SerializeField]
    private Canvas CameraCanvas;

    /// <summary>
    /// Selected slot. StartDialog, ChangeSelectSaveData and a confirmed delete set it, and
    /// OnDecision hands it to the yes callback.
    /// </summary>
    private int CurrentSaveNo;
    /// <summary>
    /// Re-entry guard: while a create request is in flight, a second RunCreateUser returns at once.
    /// </summary>
    private bool IsCreateUser;
    private bool IsDeleteSaveData;
    private bool IsFocused = false;
    private bool IsActiveCodeEdit = false;
    private readonly string CodeEditAnnounce = @"<color=GREY>ここに入力</color>";
    /// <summary>
    /// False during the first-run flow and while the delete confirmation is open. IsTapBan then
    /// rejects taps.
    /// </summary>
    private bool CanTap = true;

    [SerializeField]
    private Button DeleteButton;

    [SerializeField]
    private Image DeleteButtonTextImage;

    [SerializeField]
    private Button BackButton;

    /// <summary>
    /// Set by OnDecision and kept until the next StartDialog, so only the first decision tap is
    /// accepted.
    /// </summary>
    private bool IsDecision = false;
    /// <summary> ユーザー選択の同期処理中はクローズボタンなどを押せないようにする </summary>
    private bool IsClose = false;

    /// <summary>
    /// データロード処理
    /// </summary>
    public void StartDialog(string title, OnItemSelectedEvent callbackOnClickYes, System.Action callbackOnClickNo, bool isFirst = false)
    {
        // On first run the dialog stays hidden, because the list goes straight to creating a new
        // game.
        SaveDataDialogBase.gameObject.SetActive(!isFirst);
        // 初期出力でいるか分からない
        IsDecision = false;
        IsClose = false;
        if (isFirst)
        {
            // 初回のみ強制的に進める
            CanTap = false;
            CurrentSaveNo = 0;
            // Init with isFirst calls StartNewGame(0) directly instead of building the list.
            SaveDataListController.Init(CurrentSaveNo, true);
        }
        else
        {
            CanTap = true;
            StartCoroutine(SaveDataDialogBase.Open(false, null));
            // When reopening, the default selection is the most recently played slot.
            CurrentSaveNo = GetLastSaveDataNo();
            SaveDataListController.Init();
        }

        SaveDataTitleText.text = title;
        // On first run the new-game coroutine is already running by now. It reads PressYesCallback
        // only after the create request finishes, so this assignment still reaches it as long as
        // msg.Send yields before completing.
        PressYesCallback = callbackOnClickYes;
        PressNoCallback = callbackOnClickNo;
    }

    /// <summary>
    /// 決定ボタンを押した時
    /// </summary>
    public void OnDecision()
    {
        // Once a decision or close has been accepted, further taps are ignored until StartDialog
        // resets the latches.
        if (IsTapBan()) { return; }

        IsDecision = true;
        if (PressYesCallback != null)
        {
            PressYesCallback(CurrentSaveNo);
        }
    }

    /// <summary>
    /// バツ用
    /// </summary>
    public void OnClose()
    {
        if (IsTapBan()) { return; }

        IsClose = true;
        if (PressNoCallback != null)
        {
            PressNoCallback();
        }
    }

    /// <summary>
    /// サーバに記録されている中で最新のプレイセーブNoを返す
    /// </summary>
    /// <returns></returns>
    private int GetLastSaveDataNo()
    {
        // Picks the save_no with the largest last_played_at, and ties keep the earlier entry. For
        // example, times 100, 250 and 250 for slots 0, 1 and 2 give 1. A null or empty list, or
        // all times at 0 or below, gives 0.
        List<AccountUser> accountList = Singleton<AccountDataManager>.Instance.GetAccountUserList();
        int lastSaveNo = 0;
        if (accountList != null)
        {
            long lastTime = 0;
            for (int i = 0; i < accountList.Count; ++i)
            {
                if (accountList[i].last_played_at > lastTime)
                {
                    lastTime = accountList[i].last_played_at;
                    lastSaveNo = accountList[i].save_no;
                }
            }
        }
        return lastSaveNo;

    }

    /// <summary>
    /// ニューゲーム開始
    /// </summary>
    /// <param name="saveNo"></param>
    public void StartNewGame(int saveNo)
    {
        StartCoroutine(CoStartNewGame(saveNo));
    }

    private IEnumerator CoStartNewGame(int saveNo)
    {
        int accountID = Singleton<AccountDataManager>.Instance.GetAccountID();

        string uuid = null;
        // uuidセーブデータの方には極力アクセスしない
        uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1);

        // uuidがnullならGuid作る
        if (string.IsNullOrEmpty(uuid))
        {
            uuid = System.Guid.NewGuid().ToString();
            UserSaveData.Set(UserSaveData.SaveNumber.UUID, uuid, GameDataManager.SaveType.Number1);
        }

        // A stored value of 0 is replaced with 1 and written back before the request is sent.
        int honorificID = UserSaveData.GetInt(UserSaveData.SaveNumber.Profile, 0, GameDataManager.SaveType.Number1);
        if (honorificID == 0)
        {
            // なんかLastがなくなったので1を設定するように一応変更
            honorificID = 1;
            UserSaveData.Set(UserSaveData.SaveNumber.Profile, honorificID, GameDataManager.SaveType.Number1);
        }

        // The new user's nickname is a single full-width space.
        string nickname = "　";
        // 新規ユーザー作成
        yield return StartCoroutine(RunCreateUser(uuid, accountID, nickname, honorificID, saveNo));
        // The slot passed on is recomputed from the account list refreshed by RunCreateUser, not
        // taken from saveNo. Control reaches here even after a failed or skipped create.
        int saveNoMax = GetLastSaveDataNo();

        if (PressYesCallback != null)
        {
            PressYesCallback(saveNoMax);
        }
        yield break;
    }

    /// <summary>
    /// セーブデータの削除を実行
    /// </summary>
    /// <param name="accountUser"></param>
    /// <returns></returns>
    private IEnumerator CoDeleteSaveData(AccountUser accountUser,System.Action callback)
    {
        int accountID = Singleton<AccountDataManager>.Instance.GetAccountID();

        string uuid = null;
        // uuidセーブデータの方には極力アクセスしない
        uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1);

        // uuidがnullならGuid作る
        if (string.IsNullOrEmpty(uuid))
        {
            uuid = System.Guid.NewGuid().ToString();
            UserSaveData.Set(UserSaveData.SaveNumber.UUID, uuid, GameDataManager.SaveType.Number1);
            // Unlike the new-game path, a UUID created here is also written out with
            // UserSaveData.Save.
            UserSaveData.Save();
        }
        yield return StartCoroutine(RunDeleteSaveData(accountID, uuid, 
        accountUser.save_no, accountUser.user_id,accountUser.identification_key));
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 新規ユーザーを作成する
    /// </summary>
    /// <returns>The create user.</returns>
    private IEnumerator RunCreateUser(string uuid, int accountID, string nickname, int honorificID, int saveNo)
    {
        if (IsCreateUser)
        {
            yield break;
        }
        IsCreateUser = true;
        MessageAccountCreateUser msg = new MessageAccountCreateUser(
            new MessageAccountCreateUser.MessageSendData()
            {
                uuid = uuid,
                account_id = accountID,
                nickname = nickname,
                honorific_id = honorificID,
                save_no = saveNo
            });
        msg.IsRetryWithConnectionError = true;
        yield return StartCoroutine(msg.Send());

        // On failure the error is reported and the guard cleared, so a later call can try again.
        if (!msg.IsSuccess)
        {
            FatalError.ReportBreak(GameErrorCode.GetAccountDataFailed, "新規ユーザー作成失敗");
            IsCreateUser = false;
            yield break;
        }

        MessageAccountCreateUser.MessageReceiveData result = msg.ReceiveData as MessageAccountCreateUser.MessageReceiveData;
        Singleton<AccountDataManager>.Instance.SetAccountData(result.account_data);
        // The account ID returned by the server is stored in slot Number1 next to the UUID.
        UserSaveData.Set(UserSaveData.SaveNumber.AccountID, result.account_data.account_id, GameDataManager.SaveType.Number1);

        IsCreateUser = false;
    }

    private IEnumerator RunDeleteSaveData(int accountID, string uuid, int saveNo, int userID, string identificationKey)
    {
        if (IsDeleteSaveData)
        {
            yield break;
        }
        // A delete already in flight makes later calls return immediately without sending.
        IsDeleteSaveData = true;

        MessageAccountDeleteSaveData msg = new MessageAccountDeleteSaveData(new MessageAccountDeleteSaveData.MessageSendData()
        {
            account_id = accountID,
            uuid = uuid,
            save_no = saveNo,
            user_id = userID,
            identification_key = identificationKey
        });
        msg.IsRetryWithConnectionError = true;
        yield return StartCoroutine(msg.Send());

        if (!msg.IsSuccess)
        {
            FatalError.ReportBreak(GameErrorCode.GetAccountDataFailed, "セーブデータ削除失敗");
            IsDeleteSaveData = false;
            yield break;
        }

        MessageAccountDeleteSaveData.MessageReceiveData result = msg.ReceiveData as MessageAccountDeleteSaveData.MessageReceiveData;
        // The server's reply replaces the cached account data, which LoadList and
        // GetLastSaveDataNo read.
        Singleton<AccountDataManager>.Instance.SetAccountData(result.account_data);

        IsDeleteSaveData = false;
    }

    /// <summary>
    /// データ削除ボタンのアクティブをセット
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveDeleteButton(bool isActive)
    {
        DeleteButton.enabled = isActive;
        // The delete button must carry both support components, because they are disabled together
        // with it.
        DeleteButton.GetComponent<UIButtonClickMotion>().enabled = isActive;
        DeleteButton.GetComponent<UIButtonClickSound>().enabled = isActive;
        ColorManager.GrayOutImage(DeleteButton.image, !isActive);
        ColorManager.GrayOutImage(DeleteButtonTextImage, !isActive);
    }

    public void CloseDialog()
    {
        // The dialog object is deactivated only after the close coroutine invokes its callback,
        // which lets IsAliveDialog turn false.
        StartCoroutine(SaveDataDialogBase.Close(() =>
        {
            SaveDataDialogBase.gameObject.SetActive(false);
        }));
    }

    public void ChangeSelectSaveData(int saveNo)
    {
        CurrentSaveNo = saveNo;
        // Only the focus highlight of used slots is refreshed; the list is not rebuilt.
        SaveDataListController.Change();
    }

    public int GetSaveNo()
    {
        return CurrentSaveNo;
    }

    private bool IsTapBan()
    {
        // More than one simultaneous touch always blocks a tap.
        if (Input.touchCount > 1)
        {
            return true;
        }
        if (IsDecision || IsClose) { return true; }
        return !CanTap;
    }

    public bool IsAliveDialog()
    {
        return SaveDataDialogBase != null && SaveDataDialogBase.isActiveAndEnabled;
    }

    void Update()
    {
        // The hardware back key acts as a tap on BackButton only when no scene change is under
        // way, taps are allowed, the script manager has finished and the dialog is active.
        if (cTouchUtil.IsBackKeyDown()
            && !Singleton<GameSceneManager>.Instance.IsChangingScene
            && !IsTapBan()
            && Singleton<ScriptManager>.Instance.IsFinished()
            && IsAliveDialog())
        {
            cTouchUtil.EmulateTapButton(BackButton);
        }
    }

    /// <summary>
    /// データ削除処理
    /// </summary>
    public void OnDelete()
    {
        if (IsTapBan())
        {
            return;
        }
        // Taps are blocked on this controller and on every list item while the confirmation dialog
        // is open.
        CanTap = false;
        SaveDataListController.SetCanTap(CanTap);
        var deleteDialog = SaveDeleteDialogController.StartDialog(SaveDeleteDialogController.DialogType.Check);

        // After a delete, the selection moves to the returned slot, which the server deletes and the
        // list redraws as empty.
        deleteDialog.Init(CurrentSaveNo, (num) =>
        {
            CurrentSaveNo = num;
            StartCoroutine(CoDeleteSaveData(Singleton<AccountDataManager>.Instance.GetAccountUser(num), () =>
            {
                SaveDataListController.DeleteUpdate(num);
            }));
        }, () =>
        {
            // This second callback restores tapping on both the controller and the list.
            CanTap = true;
            SaveDataListController.SetCanTap(CanTap);
        });
    }
}
