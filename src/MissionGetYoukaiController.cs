/*
 * Plays the reward presentation for an artist youkai. Init creates the 3D model, loads the card
 * atlas, and fills in a small card image, the attribute, rarity and instrument icons and the level
 * number. StartShow then waits for the smoke effect and the model, poses the model and instrument,
 * and ShowSerif shows the youkai's line and the get-item window. After OnCloseWindow's callback
 * sets IsEndSystemMessage, StartFade darkens FadeImage, hides Root and destroys the model while
 * the screen is covered. It then runs the fade-out callback and fades back before the object
 * deactivates. ResetView turns the icon entries off again; Init never does.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using MasterData;
public class MissionGetYoukaiController : MonoBehaviour
{
    private const int OneLineYoukaiNameLength = 7;
    [SerializeField]
    private GameObject Root;
    [SerializeField]
    private MissionYokaiGetEffectController EffectController;
    [SerializeField]
    private GameObject YoukaiCardBase;
    [SerializeField]
    private GameObject YoukaiCardEffectBase;
    [SerializeField]
    private Image YoukaiImage;
    [SerializeField] private GameObject[] AttributeIconObjects;
    [SerializeField] private GameObject[] InstrumentIconRarityBgObjects;
    [SerializeField] private GameObject[] InstrumentIconObjects;
    [SerializeField] private GameObject[] AttributeBgObjects;
    [SerializeField] private GameObject[] AttributeFrameObjects;
    [SerializeField] private GameObject[] RarityFrameObjects;
    [SerializeField] private TextNumberObject LevelText;
    private Youkai YoukaiData;
    private YoukaiModel YoukaiModelData;
    private InstrumentModel InstrumentModelData;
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
    private ScenarioGetItemWindowController GetItemWindow;
    private bool IsEndSystemMessage;
    private bool IsCloseWindows;
    [SerializeField]
    private Image FadeImage;
    private bool IsFadeOut;
    private Action WindowCloseCallBack;
    [SerializeField]
    private GameObject CloseButton;
    private Action FadeOutCallBack;


    private readonly string SmallCardPathCommonName = "YAListIcon_";
    private readonly float SerifStandByTime = 1f;
    private readonly float WatiSerifTime = 0.05f;

    private bool IsFadeIn = true;
    private readonly float FadeSpeed = 0.05f;

    private static Animator CharaAnim = null;
    internal IEnumerator Init(int youkaiId, int level = 1, Action closeCallBack = null, Action fadeOutCallBack = null)
    {
        IsEndSystemMessage = false;
        IsCloseWindows = false;
        // IsFadeIn must be true again on each run; StartFade clears it and would otherwise skip
        // the darkening phase.
        IsFadeIn = true;

        yield return StartCoroutine(CreateModel(youkaiId));

        // アトラス読み込み
        AtlasDataManager.Instance.Init(AtlasDataManager.Category.ArtistCardS);
        while (!AtlasDataManager.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS))
        {
            yield return 0;
        }

        YoukaiData = YoukaiDatabase.GetDataFromID(youkaiId);
        YoukaiModelData = Database<YoukaiModel>.Get(YoukaiData.YoukaiModelId());
        InstrumentModelData = Database<InstrumentModel>.Get(YoukaiData.InstrumentModelId());
        ArtistRare rarity = (ArtistRare)YoukaiData.Rarity();

        // The sprite name is built from the model path: slashes become underscores,
        // CheckAndSetSpecialYoukaiPath may change it through its ref parameter, the common prefix
        // is added and a rarity suffix appended. For a path a/b at a non-Fourth level with no
        // change from that call, the result is YAListIcon_a_bN.
        var path = YoukaiModelData.Path().Replace("/", "_");
        ArtistYoukaiCardController.CheckAndSetSpecialYoukaiPath(YoukaiData, ref path);

        path = SmallCardPathCommonName + path;

        var type = GameManager.Instance.GetInstrumentTypeFromLevel(level);

        // The SSR card is used when the level maps to InstrumentType.Fourth, or for any of the
        // three listed youkai ids whatever the level.
        if (type == InstrumentType.Fourth ||
            YoukaiData.Id() == ArtistYoukaiCardController.ArtistYoukaiIdForJibanyan ||
            YoukaiData.Id() == ArtistYoukaiCardController.ArtistYoukaiIdForKomasan ||
            YoukaiData.Id() == ArtistYoukaiCardController.ArtistYoukaiIdForUsapyon)
        {
            path += "SSR";
        }
        else
        {
            path += "N";
        }
        // Started without waiting, so the image may fill in after the presentation has begun.
        StartCoroutine(ArtistYoukaiIconManager.Instance.GetArtistCardYoukaiSprite(
          YoukaiImage, path, true));
        // Master values are one-based while the arrays are zero-based: an attribute of 1 lights
        // element 0. Entries are only switched on here, so icons from an earlier run stay visible
        // unless ResetView ran first.
        AttributeIconObjects[YoukaiData.YoukaiAttribute() - 1].SetActive(true);
        InstrumentIconRarityBgObjects[YoukaiData.Rarity() - 1].SetActive(true);
        InstrumentIconObjects[InstrumentModelData.Category() - 1].SetActive(true);
        AttributeBgObjects[YoukaiData.YoukaiAttribute() - 1].SetActive(true);
        AttributeFrameObjects[YoukaiData.YoukaiAttribute() - 1].SetActive(true);
        RarityFrameObjects[YoukaiData.Rarity() - 1].SetActive(true);
        GameManager.Instance.SetNumber(LevelText.GetNumbers(), level, SpriteTextCategory.Page, null);

        // Null arguments keep callbacks stored by an earlier Init.
        if (closeCallBack != null)
        {
            WindowCloseCallBack = closeCallBack;
        }
        if (fadeOutCallBack != null)
        {
            FadeOutCallBack = fadeOutCallBack;
        }

        yield return StartCoroutine(StartShow(youkaiId));
    }

    public void ResetView()
    {
        foreach (var go in AttributeIconObjects)
        {
            go.SetActive(false);
        }
        foreach (var go in InstrumentIconRarityBgObjects)
        {
            go.SetActive(false);
        }
        foreach (var go in InstrumentIconObjects)
        {
            go.SetActive(false);
        }
        foreach (var go in AttributeBgObjects)
        {
            go.SetActive(false);
        }
        foreach (var go in AttributeFrameObjects)
        {
            go.SetActive(false);
        }
        foreach (var go in RarityFrameObjects)
        {
            go.SetActive(false);
        }
    }

    private IEnumerator StartShow(int youkaiId)
    {
        EffectController.gameObject.SetActive(true);
        EffectController.ResetTimer();
        SoundManager.Instance.PlaySe(SoundDefine.SeNumber.NewStageSmoke);
        while (!EffectController.IsPlayEnd())
        {
            yield return 0;
        }

        // 万が一作成出来てなかったら待つ
        while (Chara == null) {
            yield return 0;
        }

        // Both objects stay inactive while they are reparented and posed, so they become visible
        // together in their final placement; the scale is uniform, GetScale on every axis.
        Chara.SetActive(false);
        Instrument.SetActive(false);

        Chara.transform.SetParent(CharaParent.transform);
        Chara.transform.localPosition = CharaTransform.localPosition;
        Chara.transform.localEulerAngles = CharaTransform.localEulerAngles;
        Chara.transform.localScale = Vector3.one * YoukaiModelData.GetScale();

        // With an instrument animator, the instrument is moved under the same parent and copies
        // the model's local pose; without one it stays under its current parent at local zero.
        if (InstrumentAnim != null)
        {
            Instrument.transform.parent = CharaParent.transform;
            Instrument.transform.localScale = Chara.transform.localScale;
            Instrument.transform.localPosition = Chara.transform.localPosition;
            Instrument.transform.localEulerAngles = Chara.transform.localEulerAngles;
        }
        else
        {
            Instrument.transform.localPosition = Vector3.zero;
        }

        Chara.SetActive(true);
        Instrument.SetActive(true);

        var youkaiData = Database<Youkai>.Get(youkaiId);

        yield return StartCoroutine(ShowSerif(youkaiId, youkaiData.Name(), youkaiData.GetSerif()));
    }

    private IEnumerator CreateModel(int youkaiId)
    {
        CharacterCreateController.SetReqFromResourcesLoad(
            youkaiId,
            CharaCreateParent,
            (model, instrument, animator) =>
            {
                Chara = model;
                CharaAnim = Chara.GetComponent<Animator>();
                Instrument = instrument;
                InstrumentAnim = animator;

                IsCreateModel = false;
            },
            true);

        while (IsCreateModel)
        {
            yield return 0;
        }
    }

    private IEnumerator ShowSerif(int youkaiId, string name, string serif)
    {
        SerifText.OpenWindow(serif, name);

        while (!SerifText.IsEndMessage())
        {
            yield return 0;
        }

        SerifText.CloseWindow(null);

        yield return new WaitForSeconds(SerifStandByTime);
        // Names shorter than OneLineYoukaiNameLength (7) use the first text format and longer ones
        // use the second: a six-character name takes SERIF1, a seven-character one SERIF2.
        if (name.Length < OneLineYoukaiNameLength)
        {
            serif = string.Format(TextDatabase.Get("GET_YOUKAI_ANIMATION_SYSTEM_SERIF1"), name);
        }
        else
        {
            serif = string.Format(TextDatabase.Get("GET_YOUKAI_ANIMATION_SYSTEM_SERIF2"), name);
        }
        ShowGetItemWindow(serif);

        // A 0.05-second delay separates the get-item window from the card and its effect.
        yield return new WaitForSeconds(WatiSerifTime);

        YoukaiCardBase.SetActive(true);
        YoukaiCardEffectBase.SetActive(true);
        SoundManager.Instance.PlaySe(SoundDefine.SeNameMedalEffect);

        while (IsEndSystemMessage == false)
        {
            yield return 0;
        }
        // The fade runs before deactivation so the model is removed while the screen is fully
        // covered.
        yield return StartCoroutine(StartFade());
        gameObject.SetActive(false);
    }

    private void ShowGetItemWindow(string message)
    {
        GetItemWindow.StartDialogScenario(message, null, null);
        SoundManager.Instance.PlaySe(SoundDefine.SeNumber.GetYoukai);
        CloseButton.SetActive(true);
    }

    public void OnCloseWindow()
    {
        // A second press is ignored until Init resets the flag.
        if (IsCloseWindows)
        {
            return;
        }
        IsCloseWindows = true;

        // The effect sound started in ShowSerif is stopped once the window has closed, before the
        // external callback runs.
        GetItemWindow.CloseWindow(() =>
        {
            IsEndSystemMessage = true;
            SoundManager.Instance.StopSe(SoundDefine.SeNameMedalEffect);
            if (WindowCloseCallBack != null)
            {
                WindowCloseCallBack();
            }
        });
    }

    private IEnumerator StartFade()
    {
        FadeImage.gameObject.SetActive(true);

        // Each frame adds FadeSpeed (0.05) to alpha, so from fully transparent it reaches opaque
        // in about 20 frames. At that point Root is hidden and the model and instrument are
        // destroyed behind the cover.
        while (IsFadeIn)
        {
            FadeImage.color += new Color(0.0f, 0.0f, 0.0f, FadeSpeed);
            if (FadeImage.color.a >= 1f)
            {
                IsFadeIn = false;
                IsFadeOut = true;
                Root.SetActive(false);
                Destroy(Chara);
                Destroy(Instrument);
                Chara = null;
                Instrument = null;
            }
            yield return 0;
        }

        // Runs while the screen is still opaque, between the two fade phases.
        if (FadeOutCallBack != null)
        {
            FadeOutCallBack();
        }

        // The reverse phase subtracts 0.05 per frame and turns the image off once alpha reaches
        // zero or below.
        while (IsFadeOut)
        {
            FadeImage.color += new Color(0.0f, 0.0f, 0.0f, -FadeSpeed);
            if (FadeImage.color.a <= 0f)
            {
                IsFadeOut = false;
                FadeImage.gameObject.SetActive(false);
            }
            yield return 0;
        }
    }
}
