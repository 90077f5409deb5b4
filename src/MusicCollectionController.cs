/*
 * Runs the music collection screen. Awake starts a coroutine that waits for two sprite atlases,
 * sets up sound, builds the list and may open a preview dialog for a song passed on from the
 * rhythm scene. The sort handlers do nothing until that coroutine sets IsInit. IsOpenDetail is set
 * when the detail dialog opens and cleared by its close callback; together with the list's dialog
 * flags it keeps the Android back key inactive while any dialog is open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 楽曲コレクションコントローラー.
/// </summary>
public class MusicCollectionController : UseSceneBase
{
    [SerializeField]
    private MusicCollectionListController ListController;

    [SerializeField]
    private Button CancelButton;

    /// <summary>
    /// Read through IsOpenDialog so that Update ignores the back key while the detail dialog is
    /// open.
    /// </summary>
    private bool IsOpenDetail = false;

    public bool IsInit { get; private set; }

    /// <summary>
    /// Marks the scene ready at once; the loading work runs in Init, started from Awake, so
    /// readiness does not wait for it.
    /// </summary>
    public override IEnumerator RestartScene()
    {
        IsReadyScene = true;
        yield break;
    }

    protected override IEnumerator OnStart()
    {
        IsReadyScene = true;
        yield break;
    }

    private void Awake()
    {
        IsInit = false;

        StartCoroutine(Init());
    }
    
    private IEnumerator Init()
    {
        // アトラス読み込み
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.CDJaket);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MusicTitle);

        // 読み込み完了待ち
        while (true)
        {
            // Polled once per frame. The loop has no timeout, so if either atlas never reports
            // completion, Init never moves on and IsInit stays false.
            if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.CDJaket) == true && Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MusicTitle) == true)
            {
                break;
            }
            yield return null;
        }

        // CueSheetの設定（BGM流すのに必要だそうです）
        CreateSoundSource();

        // リストの初期化
        if (Singleton<GameSceneManager>.Instance.GetPrevSceneName(false) == GameSceneName.LiveRhythm)
        {
            ListController.Init(true);

            //プレビューが送られてたら開く
            int musicNo = Singleton<UserDataManager>.Instance.GetCurrentPreviewMusicNo();
            // Only a positive number opens the preview. Its difficulty comes from the stored
            // preview difficulty, whereas OnDetail passes 0.
            if(musicNo > 0)
            {
                //スクロールして表示位置を楽曲にする
                ListController.ForcedScrollFromMusicID(musicNo);

                //プレビューダイアログの表示
                MusicDetailController dialog = null;
                dialog = MusicDetailController.StartDialog(() =>
                {
                });
                //埋めるデータを取得
                MusicCollectionListData mData = ListController.GetMusicData(musicNo);

                dialog.Init(musicNo, Singleton<UserDataManager>.Instance.GetCurrentPreviewDifficulty(), mData.Status, false, mData.IsEnableDifficulties);

                //phpの変数リセット
                Singleton<UserDataManager>.Instance.SetCurrentPreviewMusicNo(0);
                // Both values go back to 0 so that a later entry from the rhythm scene does not
                // reopen the same preview.
                Singleton<UserDataManager>.Instance.SetCurrentPreviewDifficulty(0);
            }
        }
        else
        {
            ListController.Init(false);
        }

        IsInit = true;

        var list = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();

        //ここに来た時点でNEW状態を解除する
        foreach (UserMusicScore score in list)
        {
            // Only state 1 becomes 2; every other state is left as it is.
            if (score.possession_state == 1)
            {
                score.possession_state = 2;
            }
        }
    }

    /// <summary>
    /// Does nothing while loading. When the previous scene was music select, it returns there and
    /// hands back MusicSelectDeliveryData; otherwise it uses ChangePreSceneAndOpenMenu.
    /// </summary>
    public void OnBackScene()
    {
        //ローディング中だったら、ボタン側でうまくいくかどうか分からないので、ここでもケア
        if (Singleton<GameSceneManager>.Instance.IsLoading() == false)
        {
            //楽曲選択画面から飛んできた場合は、楽曲選択画面に戻る
            if(Singleton<GameSceneManager>.Instance.GetPrevSceneName(true) == GameSceneName.MusicSelect)
            {
                //引き継ぎデータを渡して戻る
                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, Singleton<GameSceneManager>.Instance.MusicSelectDeliveryData, false, true, true, false, false);
            }
            else
            {
                Singleton<GameSceneManager>.Instance.ChangePreSceneAndOpenMenu();
            }
        }
    }

    /// <summary>
    /// 詳細をタップした時の処理
    /// </summary>
    public void OnDetail()
    {
        //リストが動いている最中か、ダイアログが開かれている最中か、スクロール中は弾く
        if (ListController.IsTapBan() == true)
        {
            return;
        }

        // Set before the dialog opens so that the back-key check in Update sees it for as long as
        // the dialog is open.
        IsOpenDetail = true;

        MusicDetailController dialog = null;
       
        dialog = MusicDetailController.StartDialog(() =>
        {
            IsOpenDetail = false;
        });

        // Opens at difficulty 0 for the focused list entry, reading its ID, status and enabled
        // difficulties from GetCurrentMusicData.
        dialog.Init(ListController.GetCurrentMusicData().ID, 0, ListController.GetCurrentMusicData().Status, false, ListController.GetCurrentMusicData().IsEnableDifficulties);
    }

    /// <summary>
    /// スクロールバーに関するスクロール中か否か
    /// </summary>
    /// <param name="isScroll"></param>
    public void OnScrollbar(bool isScroll)
    {
        ListController.SetScrollbarMove(isScroll);
    }

    //ここからソート

    public void OnSort()
    {
        //初期化完了待ち
        if (IsInit == false)
            return;

        // Unlike the other sort handlers, this one sets no sort status and only calls
        // ChangeSortFillAmount.
        ListController.ChangeSortFillAmount();
    }

    public void OnDateSort()
    {
        //初期化完了待ち
        if (IsInit == false)
            return;

        // Each sort handler sets its status with false as the second argument and then calls
        // ChangeSortFillAmount.
        ListController.ChangeSort(MusicCollectionListController.SortStatus.Date, false);
        ListController.ChangeSortFillAmount();
    }

    public void OnAlphabeticalSort()
    {
        //初期化完了待ち
        if (IsInit == false)
            return;

        ListController.ChangeSort(MusicCollectionListController.SortStatus.Alphabetical, false);
        ListController.ChangeSortFillAmount();
    }

    public void OnDifficultySort()
    {
        //初期化完了待ち
        if (IsInit == false)
            return;

        ListController.ChangeSort(MusicCollectionListController.SortStatus.Difficulty, false);
        ListController.ChangeSortFillAmount();
    }

    internal void StartBgm(string cueName)
    {
        // Calls the two-argument base overload with 0 as its second argument.
        StartBgm(cueName, 0);
    }

    internal void StopBgm()
    {
        // The base prefix is required because this method has the same signature, so an
        // unqualified call would call itself.
        base.StopBgm();
    }

    //androidのバックキー用にタップボタン疑似的に押して楽曲リストに戻る処理
    void Update()
    {
        //バックキーの入力や状況によって遷移の処理
        if (cTouchUtil.IsBackKeyDown() && !Singleton<GameSceneManager>.Instance.IsChangingScene && ListController.IsTapBan() == false && IsOpenDialog() == false && Singleton<Loading>.Instance.IsLoading == false)
        {
            // Tapping CancelButton through cTouchUtil runs whatever handler is wired to the
            // button, so the back key takes the same path as a real tap.
            cTouchUtil.EmulateTapButton(CancelButton);
        }
    }

    /// <summary>詳細ダイアログに加え、リスト側の各ダイアログが開いているかみる</summary>
    bool IsOpenDialog()
    {
        return IsOpenDetail || ListController.IsOpenDLCDialog || ListController.IsOpenDownloadDialog || ListController.IsOpenMusicCollectionDialog || ListController.IsOpenDownloadFaildDialog;
    }
}
