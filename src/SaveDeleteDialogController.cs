/*
 * Shows a prefab-based dialog for deleting one save slot. It moves through a confirm panel, a
 * panel where the user types a fixed word, and an error panel. Every panel switch closes and
 * destroys the current instance and spawns a new one through StartDialog. The slot index, the
 * callbacks and the edit flag are static, so they carry over to these new instances, which never
 * receive Init. On a match it removes the profile, the music index and the save data, and also the
 * account ID when no slot still holds a user ID.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SaveDeleteDialogController : MonoBehaviour
{
    private static readonly string PrefabPath = "Prefabs/CommonUI/SaveDeleteDialog";
    private static readonly string NoEditText = "ここに入力";
    private static readonly Color GrayColor = new Color(169f / 255f, 169f / 255f, 169f / 255f);

    public enum DialogType
    {
        Check,
        Input,
        MissInput
    }

    [SerializeField]
    private DialogBase Dialog;
    [SerializeField]
    private GameObject CheckDialog;
    [SerializeField]
    private GameObject InputDialog;
    [SerializeField]
    private GameObject MissInputDialog;
    [SerializeField]
    private InputField InputFieldText;
    [SerializeField]
    private Text InputText;
    [SerializeField]
    private GameObject TempText;
    [SerializeField]
    private Button CheckBackButton;
    [SerializeField]
    private Button InputBackButton;
    [SerializeField]
    private Button MissBackButton;

    private DialogType CurrentDialogType;
    private string CurrentText = string.Empty;
    private readonly string DeleteWord = "さくじょ";

    public delegate void DeleteEvent(int a);
    public delegate void CloseEvent();
    /// <summary>
    /// Static so that instances spawned by ReOpenDialog, which skip Init, still reach the callbacks
    /// and the slot index that Init set on the first instance.
    /// </summary>
    private static DeleteEvent DeleteCallBack;
    private static CloseEvent CloseCallBack;
    /// <summary>
    /// Stays true until the next Init, so the placeholder is cleared and the text turned black only
    /// on the first edit after Init.
    /// </summary>
    private static bool IsEdit = false;
    /// <summary>
    /// Per instance, so each reopened dialog starts with both flags false and accepts taps again.
    /// </summary>
    private bool IsYes;
    private bool IsClose;
    private static int DeleteSaveData = 0;

    public static SaveDeleteDialogController StartDialog(DialogType type = DialogType.Check)
    {
        // コントローラー & ダイアログ起動
        var pref = Resources.Load(PrefabPath);
        GameObject obj = Instantiate(pref) as GameObject;
        var controller = obj.GetComponent<SaveDeleteDialogController>();
        // Starts the open animation, then activates the panel chosen by type.
        controller.StartCoroutine(controller.Dialog.Open(false));
        controller.SetDialog(type);
        return controller;
    }

    public void Init(int saveType, DeleteEvent deleteCallback, CloseEvent closeCallBack)
    {
        DeleteSaveData = saveType;
        DeleteCallBack = deleteCallback;
        CloseCallBack = closeCallBack;
        IsEdit = false;
        IsYes = false;
        IsClose = false;
    }

    public void SetDialog(DialogType type)
    {
        CurrentDialogType = type;
        CheckDialog.SetActive(type == DialogType.Check);
        InputDialog.SetActive(type == DialogType.Input);
        MissInputDialog.SetActive(type == DialogType.MissInput);
    }

    public void OnEdit()
    {
        if (!IsEdit)
        {
            IsEdit = true;
            TempText.SetActive(false);
            InputText.text = string.Empty;
            InputText.color = Color.black;
        }
        StartCoroutine(CoEdit());
    }

    private IEnumerator CoEdit()
    {
        // Seeds the keyboard with CurrentText, which starts empty on every newly spawned instance.
        SoftwareKeyboard.Start(CurrentText, TouchScreenKeyboardType.Default);

        while (!SoftwareKeyboard.IsEnd())
        {
            yield return null;
        }

        // A cancelled keyboard leaves the displayed text unchanged.
        if (SoftwareKeyboard.GetResult() == SoftwareKeyboard.Result.Done)
        {
            CurrentText = SoftwareKeyboard.GetText();
            // An empty result shows NoEditText in gray, and that text cannot equal DeleteWord.
            var tempText = string.IsNullOrEmpty(CurrentText) ? NoEditText : CurrentText;
            InputFieldText.text = tempText;
            InputText.text = tempText;
            InputText.color = string.IsNullOrEmpty(CurrentText) ? GrayColor : Color.black;
        }

        yield break;
    }

    public void OnCloseDialog()
    {
        // タッチ禁止期間
        if (IsTapBan())
        {
            return;
        }

        IsClose = true;
        // The callback and the destroy run only after the close coroutine invokes this lambda.
        StartCoroutine(Dialog.Close(() =>
        {
            if (CloseCallBack != null)
            {
                CloseCallBack();
            }
            Destroy(gameObject);
            return;
        }));
    }

    public void OnTapYes()
    {
        // タッチ禁止期間
        if (IsTapBan())
        {
            return;
        }

        IsYes = true;
        ReOpenDialog(DialogType.Input);
    }

    public void OnTapInputButton()
    {
        // Compares the displayed text rather than CurrentText, so whatever CoEdit last wrote into
        // InputText decides the match.
        if (InputText.text == DeleteWord)
        {
            // プロフィール情報を消す
            UserSaveData.Remove(UserSaveData.SaveNumber.Profile, 0, (GameDataManager.SaveType)DeleteSaveData);
            // 現在選択しているミュージックIDData
            UserSaveData.Remove(UserSaveData.SaveNumber.CurrentMusicReleaseIndex, 0, (GameDataManager.SaveType)DeleteSaveData);
            // データを消す
            UserDataManager.Instance.DeleteSaveData((GameDataManager.SaveType)DeleteSaveData);

            // 他のセーブデータにユーザーIDが残っているか
            bool isDeleteAccountID = false;
            // Checks save types 0 to 2. The flag turns true as soon as one slot still holds a
            // nonzero UserID, and in that case AccountID is kept.
            for (int i = 0; i < 3; i++)
            {
                if (UserSaveData.GetInt(UserSaveData.SaveNumber.UserID, 0, (GameDataManager.SaveType)i) != 0)
                {
                    isDeleteAccountID = true;
                    break;
                }
            }

            if (!isDeleteAccountID)
            {
                // AccountID is removed only from the Number1 slot.
                UserSaveData.Remove(UserSaveData.SaveNumber.AccountID, 0, GameDataManager.SaveType.Number1);
            }

            // Passes back the same slot index that was given to Init.
            DeleteCallBack(DeleteSaveData);

            OnCloseDialog();
        }
        else
        {
            ReOpenDialog(DialogType.MissInput);
        }

    }

    public void ReOpenDialog(DialogType type)
    {
        // After the close animation, spawns a fresh dialog of the new type and destroys this one.
        // State that is not static is lost.
        StartCoroutine(Dialog.Close(() =>
        {
            StartDialog(type);
            Destroy(gameObject);
            return;
        }));
    }

    public bool IsTapBan()
    {
        // Input is blocked while more than one finger touches the screen, and after this instance
        // has begun closing or moving on, which stops repeated taps.
        bool isOver = Input.touchCount > 1;
        if (isOver || IsClose || IsYes)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        // Treats the back key as a tap on the active panel's back button, but not during a scene
        // change or while taps are blocked.
        if (cTouchUtil.IsBackKeyDown() && !GameSceneManager.Instance.IsChangingScene && !IsTapBan())
        {
            switch (CurrentDialogType)
            {
                case DialogType.Check:
                    cTouchUtil.EmulateTapButton(CheckBackButton);
                    break;
                case DialogType.Input:
                    cTouchUtil.EmulateTapButton(InputBackButton);
                    break;
                case DialogType.MissInput:
                    cTouchUtil.EmulateTapButton(MissBackButton);
                    break;

            }
        }
    }
}
