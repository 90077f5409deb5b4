/*
 * Runs the area selection scene. On Awake it reads the delivery data left by the scene manager to
 * learn how the scene was entered, then starts the list's initialisation. Button handlers request
 * scene changes, and each is skipped while a scene is still loading. The decision handler forwards
 * the list's current area ID to stage selection. Each frame the back key becomes a tap on the back
 * button when no other input or dialog is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AreaSelectController : UseSceneBase {
    public bool IsInit { get; private set; }

    [SerializeField]
    AreaSelectListController ListController = null;

    [SerializeField]
    Button BackButton = null;

    AreaSelectDelivery ReceiveDeliveryData = null;

    AreaSelectDelivery.Type CurrentType;

    void GetDeliveryData()
    {
        // A missing or differently typed delivery object yields null through the as cast and falls
        // back to UnspecifiedScene.
        ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as AreaSelectDelivery;
        if(ReceiveDeliveryData != null)
        {
            CurrentType = ReceiveDeliveryData.DeliveryType;
        }
        else
        {
            CurrentType = AreaSelectDelivery.Type.UnspecifiedScene;
        }
    }

    public override IEnumerator RestartScene()
    {
        IsReadyScene = true;

        CreateSoundSourceBgmName(SoundDefine.BgmNameMainTheme);

        yield break;
    }

    protected override IEnumerator OnStart()
    {
        //このシーンはチュトリアル終わった時点で通ることはないが念のため。
        IsReadyScene = true;
        yield break;
    }

    // Use this for initialization
    void Awake()
    {
        IsInit = false;
        StartCoroutine(Init());
    }
    IEnumerator Init()
    {
        GetDeliveryData();

        IsInit = true;

        // This starts after IsInit is set, so IsInit turns true before the list has finished
        // waiting for its atlas.
        StartCoroutine(ListController.Init());

        yield break;
    }

    public void OnBackScene()
    {
        if (Singleton<GameSceneManager>.Instance.IsLoading())
        {
            return;
        }

        // When the scene was entered without a specific origin, back returns to the previous
        // scene; when it was entered from a stage, back goes to stage selection.
        if (CurrentType == AreaSelectDelivery.Type.UnspecifiedScene)
        {
            Singleton<GameSceneManager>.Instance.ChangeScene(Singleton<GameSceneManager>.Instance.GetPrevSceneName());
        }
        else
        {
            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.StageSelect);
        }
    }

    public void OnPracticeScene()
    {
        if (Singleton<GameSceneManager>.Instance.IsLoading())
        {
            return;
        }

		Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.StageSelect);

        return;
    }

    public void OnDecisionScene()
    {
        if (Singleton<GameSceneManager>.Instance.IsLoading())
        {
            return;
        }

        StageSelectDelivery deliveryData = new StageSelectDelivery();
        deliveryData.DeliveryType = StageSelectDelivery.Type.AreaSelect;
        // CurrentId starts as the user's current area and changes on each item tap, so this sends
        // the last tapped area or the starting one.
        deliveryData.SelectedAreaID = this.ListController.CurrentId;

		Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.StageSelect, deliveryData);
    }

    /// <summary>
    /// タップ禁止判定
    /// </summary>
    /// <returns>TRUE=押下禁止</returns>
    private bool IsTapBan() {
        // 2本指以上のタッチは無効
        if (Input.touchCount > 1) {
            return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        //バックキー判定
        if (cTouchUtil.IsBackKeyDown() == true &&
            Singleton<GameSceneManager>.Instance.IsChangingScene == false
            && IsTapBan() == false
            && Singleton<ScriptManager>.Instance.IsFinished() == true
            && Singleton<HeaderManager>.Instance.IsShowAchieveDialog() == false
        )
        {
            // This reuses the back button's own handler, so the back key and the on-screen button
            // take the same path.
            cTouchUtil.EmulateTapButton(BackButton);
        }
    }
}
