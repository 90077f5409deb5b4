/*
 * Plays the reward presentation for a medal item. Init finds the medal record through the item's
 * medal id, waits for the model to be created and the medal atlas to load, and then runs
 * StartShow. StartShow waits out the smoke effect and places the model, then ShowSerif shows the
 * speech window followed by the get-item window. The coroutine chain then idles until
 * OnCloseWindow closes that window and its callback sets IsEndSystemMessage. Only then are the
 * model and instrument destroyed and this object deactivated, and IsCloseWindows makes repeated
 * presses close the window once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using MasterData;

public class MissionGetMedalController : MonoBehaviour
{
    [SerializeField]
    private MissionYokaiGetEffectController EffectController;
    [SerializeField]
    private GameObject MedalBase;
    [SerializeField]
    private GameObject MedalEffectBase;
    [SerializeField]
    private YoukaiMedalIconController MedalIcon;
    [SerializeField]
    private GameObject CharaCreateParent;
    [SerializeField]
    private GameObject CharaParent;
    private GameObject Chara;
    [SerializeField]
    private Transform CharaTransform;
    private GameObject Instrument;
    private static Animator InstrumentAnim;
    private bool IsCreateModel;
    [SerializeField]
    private SerifWindowController SerifText;
    [SerializeField]
    private Text SystemMessageText;
    [SerializeField]
    private ScenarioGetItemWindowController GetItemWindow;
    private bool IsEndSystemMessage;
    private bool IsCloseWindows;
    private Action WindowCloseCallBack;
    [SerializeField]
    private GameObject CloseButton;

    private readonly float OneCharacterWaitTime = 0.2f;
    private readonly float SerifStandByTime = 2f;

    private readonly string AnimationPrefabPath = "Prefabs/Mission/Canvas_GetItem";

    private static Animator CharaAnim = null;
    internal IEnumerator Init(int itemId, Action closeCallBack = null)
    {
        // Both flags are cleared on every run so a controller that finished an earlier
        // presentation can be started again; otherwise OnCloseWindow would ignore the press.
        IsEndSystemMessage = false;
        IsCloseWindows = false;

        var medalData = Database<MasterData.Medal>.Get(
            Database<MasterData.Item>.Get(itemId).MedalId());

        yield return StartCoroutine(CreateModel(medalData));

        // アトラス読み込み
        AtlasDataManager.Instance.Init(AtlasDataManager.Category.AudienceMedal);
        while(!AtlasDataManager.Instance.IsInitEnd(AtlasDataManager.Category.AudienceMedal))
        {
            yield return 0;
        }

        // A null argument leaves any callback stored by an earlier Init in place.
        if(closeCallBack != null)
        {
            WindowCloseCallBack = closeCallBack;
        }

        yield return StartCoroutine(MedalIcon.Init(itemId));

        yield return StartCoroutine(StartShow(medalData));
    }

    private IEnumerator StartShow(Medal medalData)
    {
        EffectController.gameObject.SetActive(true);
        EffectController.ResetTimer();
        SoundManager.Instance.PlaySe(SoundDefine.SeNumber.NewStageSmoke);
        while(!EffectController.IsPlayEnd())
        {
            yield return 0;
        }

        // The model is kept inactive while it is reparented and posed, so it appears only with its
        // final placement. Its scale is the reference scale multiplied by the medal's FixScale, so
        // a FixScale of 2 doubles it.
        Chara.SetActive(false);
        Chara.transform.SetParent(CharaParent.transform);
        Chara.transform.localPosition = CharaTransform.localPosition;
        Chara.transform.localEulerAngles = CharaTransform.localEulerAngles;
        Chara.transform.localScale = CharaTransform.localScale * (float)medalData.FixScale();
        Chara.SetActive(true);

        yield return StartCoroutine(ShowSerif(medalData));
    }

    /// <summary>
    /// Waits until the creation callback clears IsCreateModel. The flag is set to true before the
    /// request, so the loop waits until the model exists.
    /// </summary>
    private IEnumerator CreateModel(Medal medalData)
    {
        IsCreateModel = true;
        CharacterCreateController.SetReqMedalModel(
            medalData.ModelType(),
            medalData.Path(),
            medalData.Model(),
            medalData.Animator(),
            1f,
            CharaCreateParent,
            (model, instrument, animator) =>
            {
                Chara = model;
                CharaAnim = Chara.GetComponent<Animator>();
                Instrument = instrument;
                InstrumentAnim = animator;

                IsCreateModel = false;
            });

        while (IsCreateModel)
        {
            yield return 0;
        }
    }

    private IEnumerator ShowSerif(Medal medalData)
    {
        var serif = TextDatabase.Get(medalData.Serif());

        SerifText.OpenWindow(serif, string.Empty);

        while (!SerifText.IsEndMessage())
        {
            yield return 0;
        }

        SerifText.CloseWindow(null);

        // Pause of SerifStandByTime (2 seconds) between the speech window closing and the get-item
        // window opening.
        yield return new WaitForSeconds(SerifStandByTime);

        var youkaiName = medalData.YoukaiName();
        serif = youkaiName + "が\nファンになった。";

        ShowGetItemWindow(serif);

        MedalBase.SetActive(true);
        MedalEffectBase.SetActive(true);
        SoundManager.Instance.PlaySe(SoundDefine.SeNameMedalEffect);

        // Released by the close callback in OnCloseWindow; until the window is closed the model
        // stays alive.
        while (IsEndSystemMessage == false)
        {
            yield return 0;
        }

        Destroy(Chara);
        Destroy(Instrument);
        Chara = null;
        Instrument = null;

        gameObject.SetActive(false);
    }

    private void ShowGetItemWindow(string message)
    {
        GetItemWindow.StartDialogScenario(message, null, null);
        CloseButton.SetActive(true);
    }

    public void OnCloseWindow()
    {

        // Ignores a second press while the first close is running; only Init resets the flag.
        if (IsCloseWindows)
        {
            return;
        }
        IsCloseWindows = true;

        // IsEndSystemMessage is set only after the window has finished closing, so ShowSerif tears
        // down the model after the window is gone.
        GetItemWindow.CloseWindow(() =>
        {
            IsEndSystemMessage = true;
            if(WindowCloseCallBack != null)
            {
                WindowCloseCallBack();
                SoundManager.Instance.StopSe(SoundDefine.SeNameMedalEffect);
            }
        });
    }

}
