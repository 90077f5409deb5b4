/*
 * Shows one medal-catalog entry: when an entry is selected it destroys the previous model, checks
 * whether the player owns the medal, and then either builds the 3D model with its name image or
 * shows an "unknown" placeholder. Building runs as a coroutine. IsCreatingYoukaiView stays true
 * from the start of model creation until the name sprite's load callback finishes, and it blocks
 * the info dialog meanwhile. After the model is built, it is handed to MedalYoukaiTouchCtrl for
 * drag-rotation and tap animations. The description of the last built medal feeds the info dialog,
 * which MedalYoukaiCatalogYoukaiInfoController opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MedalYoukaiCatalogView : MonoBehaviour
{
    /// <summary>
    /// Parent position used when the medal shows a pedestal; ParentObjectFixPos sits 0.3 lower in y
    /// and is used without one.
    /// </summary>
    private readonly Vector3 ParentObjectNormalPos = new Vector3(0.0f, 99.55f, -7.95f);
    private readonly Vector3 ParentObjectFixPos = new Vector3(0.0f, 99.25f, -7.95f);
    /// <summary>
    /// Description text passed to the info dialog; it is assigned only when an owned medal's model
    /// is built.
    /// </summary>
    private string MedalYoukaiInfo = string.Empty;
    /// <summary>
    /// Prefix of the name sprite key; CoSetSelectYoukai appends the medal path with every '/'
    /// removed, e.g. path "abc/def" gives "GuestName_abcdef".
    /// </summary>
    private readonly string YoukaiNameCommonName = "GuestName_";

    [SerializeField] private MedalYoukaiCatalogController MainController;
    [SerializeField] private Image YoukaiNameImage;
    [SerializeField] private GameObject YoukaiNameBar;
    [SerializeField] private GameObject UnknownYoukai;
    [SerializeField] private GameObject UnknownYoukaiName;
    [SerializeField] private Image[] TribeImages;
    [SerializeField] private Image[] RankImages;
    [SerializeField] private GameObject RankTextObj;
    [SerializeField] private TextNumberObject TextNo;
    [SerializeField] private GameObject AudienceYoukaiParentObjct;
    [SerializeField] private MedalYoukaiTouchCtrl TouchObjController;
    [SerializeField] private GameObject YoukaiInfoHideObj;
    [SerializeField] private GameObject YoukaiInfoTouchDisableMask;
    [SerializeField] private GameObject PedestalObj;

    private GameObject YoukaiObj;

    /// <summary>
    /// True from the start of model creation until the name sprite callback runs;
    /// OnYoukaiInfoDialog refuses to open while it is set.
    /// </summary>
    private bool IsCreatingYoukaiView = false;
    private MedalYoukaiCatalogYoukaiInfoController MedalInfoController;
    private bool IsOpeningMedalInfo = false;

    /// <summary>
    /// 選択中の妖怪にする.
    /// </summary>
    /// <param name="userMedal">メダル情報</param>
    /// <returns>IEnumerator</returns>
    internal IEnumerator CoSetSelectYoukai(UserMedal userMedal)
    {
        // Only one model is kept at a time, so the previous selection's model is removed before
        // anything else.
        if (this.YoukaiObj != null)
        {
            Destroy(this.YoukaiObj);
        }

        bool isHave = false;

        // プレイヤーが所持している妖怪か.
        List<UserMedal> userMedalList = Singleton<UserDataManager>.Instance.GetUserMedalList();
        // Linear scan of the player's medals; the first matching medal_id marks the entry as
        // owned.
        for (int i = 0; i < userMedalList.Count; i++)
        {
            // Ownership compares the player's medal_id values against this entry's medal_id.
            if (userMedalList[i].medal_id == userMedal.medal_id) { isHave = true; break; }
        }

        // メダルがあれば.
        if(userMedal.medal_id > 0)
        { 
            MasterData.Medal medalData = Database<MasterData.Medal>.Get(userMedal.medal_id);
            if (isHave)
            {
                // Set before the model coroutine starts and cleared only inside the sprite-load
                // callback below, which the wait loop at the end depends on.
                this.IsCreatingYoukaiView = true;
                // Tribe type 9 selects the boss variant of the name sprite; the boss clip set for
                // touch animations is chosen separately, by whether the animator path contains
                // "Boss".
                bool isBoss = (medalData.TribeType() == 9);
                bool isAnimBoss = medalData.Animator().Contains("Boss");

                this.MedalYoukaiInfo = medalData.Description();

                // The parent stays hidden while the model is created and positioned, and it is
                // shown again only after the pedestal position is set.
                this.AudienceYoukaiParentObjct.SetActive(false);
 
                // モデル作成.
                yield return this.StartCoroutine(this.CoCreateMedalYoukai(medalData.ModelType(), medalData.Path(), medalData.Model(), medalData.Animator(), medalData.FixScale()));

                // ローカルポジション調整.
                Vector3 pos = this.YoukaiObj.transform.localPosition;
                // CoCreateMedalYoukai has already reset the local position to zero, so these
                // per-medal offsets are applied from the origin.
                pos.x += medalData.FixAddPosX();
                pos.y += medalData.FixAddPosY();
                this.YoukaiObj.transform.localPosition = pos;

                this.TouchObjController.SetTargetObj(this.YoukaiObj, isAnimBoss);

                if (medalData.IsEnablePedestal() == 1)
                {
                    this.AudienceYoukaiParentObjct.transform.localPosition = this.ParentObjectNormalPos;
                    this.PedestalObj.SetActive(true);
                }
                else
                {
                    this.AudienceYoukaiParentObjct.transform.localPosition = this.ParentObjectFixPos;
                    this.PedestalObj.SetActive(false);
                }

                this.AudienceYoukaiParentObjct.SetActive(true);

                // 名前を出す.
                string spriteName = this.YoukaiNameCommonName + medalData.Path().Replace("/", string.Empty);
                if (isBoss) { spriteName += "_MedalCatalog"; }
                // The load is asynchronous; the callback fills the name image, refreshes tribe,
                // rank and number, removes the hide cover, and ends the creating state.
                Singleton<ImageDataManager>.Instance.Load(
                        ImageDataManager.Category.GuestName, 
                        spriteName,
                        (Sprite sprite) =>
                        {
                            this.YoukaiNameImage.sprite = sprite;
                            this.YoukaiNameImage.SetNativeSize();
                            this.ChangeMedalInfo(false, medalData);

                            this.SetHideObjActive(false);
                            this.IsCreatingYoukaiView = false;
                        }
                        );

                // Keeps this coroutine alive until the name sprite callback has run, so callers
                // that yield on it resume only once the view is complete.
                while (this.IsCreatingYoukaiView)
                {
                    yield return null;
                }
            }
            else
            {
                // ChangeMedalInfo(false) still shows the real tribe, rank and number, but it turns
                // the unknown objects off and the name image on, so the next lines reverse that to
                // show the silhouette and unknown name.
                this.ChangeMedalInfo(false, medalData);
                this.YoukaiNameImage.gameObject.SetActive(false);
                this.SetHideObjActive(true);
                this.UnknownYoukaiName.SetActive(true);
                this.UnknownYoukai.SetActive(true);
            }
        }
        else
        {
            // A medal_id of 0 or less means no medal: every detail is hidden and the number shows
            // 0, while the pedestal stays visible.
            this.ChangeMedalInfo(true);
            this.SetHideObjActive(true);
            this.PedestalObj.SetActive(true);
        }
    }

    /// <summary>
    /// モデルを作成する.
    /// </summary>
    /// <param name="modelType">モデルの種類</param>
    /// <param name="modelPath">モデル格納ディレクトリ名</param>
    /// <param name="modelName">モデル名</param>
    /// <param name="animatorPath">アニメータークリップ格納ディレクトリ名</param>
    /// <param name="modelScale">モデルの大きさ</param>
    /// <returns>IEnumerator</returns>
    protected IEnumerator CoCreateMedalYoukai(int modelType, string modelPath, string modelName, string animatorPath, float modelScale)
    {
        // Set by the creation callback; the loop at the end waits on it, so the model exists once
        // this coroutine finishes.
        bool isCreated = false;
        // The object kept is CharacterCreateController.CreatedGameObject rather than the
        // callback's model argument; its shadow child is hidden and it is placed at the parent's
        // origin.
        CharacterCreateController.SetReqMedalModel(
            modelType, modelPath, modelName, animatorPath, modelScale, this.AudienceYoukaiParentObjct, 
            (GameObject model, GameObject instrument, Animator animator) =>
            {
                // Set gameObjectField.
                this.YoukaiObj = CharacterCreateController.CreatedGameObject;
                this.YoukaiObj.transform.localPosition = Vector3.zero;
                this.YoukaiObj.transform.Find("character_shadow").gameObject.SetActive(false);
                this.YoukaiObj.SetActive(true);
                isCreated = true;
            }
        );

        while (!isCreated)
        {
            yield return null;
        }
    }

    /// <summary>
    /// メダル説明を切り替える.
    /// </summary>
    /// <param name="isUnknown">未知か.</param>
    /// <param name="medal">メダルデータ.</param>
    private void ChangeMedalInfo(bool isUnknown, MasterData.Medal medal = null)
    {
        // Unknown objects and the name image are always opposite, so exactly one of them is
        // visible after this call.
        this.UnknownYoukai.SetActive(isUnknown);
        this.UnknownYoukaiName.SetActive(isUnknown);
        this.YoukaiNameImage.gameObject.SetActive(!isUnknown);

        // Every tribe and rank image is hidden first, so that at most one of each is shown
        // afterwards.
        for (int i = 0; i < this.TribeImages.Length; i++)
        {
            this.TribeImages[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < this.RankImages.Length; i++)
        {
            this.RankImages[i].gameObject.SetActive(false);
        }

        if (!isUnknown)
        {
            // TribeType is 1-based: tribe type 3 lights TribeImages[2].
            this.TribeImages[medal.TribeType() - 1].gameObject.SetActive(true);
            
            // Rank 0 means no rank, which hides the rank label; rank 2, for example, shows the
            // label and RankImages[1].
            if(medal.MedalRank() > 0)
            {
                this.RankTextObj.SetActive(true);
                this.RankImages[medal.MedalRank() - 1].gameObject.SetActive(true);
            }
            else
            {
                this.RankTextObj.SetActive(false);
            }

            // Writes the medal's catalog number into the sprite digits of TextNo; unknown entries
            // show 0 instead.
            Singleton<GameManager>.Instance.SetNumber(this.TextNo.GetNumbers(), medal.Number(), SpriteTextCategory.Page);
        }
        else
        {
            Singleton<GameManager>.Instance.SetNumber(this.TextNo.GetNumbers(), 0, SpriteTextCategory.Page);
        }
    }

    internal bool GetIsCreatingYoukaiView()
    {
        return this.IsCreatingYoukaiView;
    }

    internal bool GetIsOpeingMedalInfo()
    {
        return this.IsOpeningMedalInfo;
    }

    /// <summary>
    /// メダル説明.
    /// </summary>
    public void OnYoukaiInfoDialog()
    {
        // The dialog is not opened while the main controller bans taps or while a model is still
        // being built.
        if (this.MainController.IsTapBan())
        {
            return;
        }

        if (this.IsCreatingYoukaiView)
        {
            return;
        }

        // A non-null MedalInfoController means a dialog already exists. After the dialog destroys
        // itself on close, Unity's overloaded null check treats the reference as null, which
        // allows the dialog to open again.
        if (this.MedalInfoController == null)
        {
            this.IsOpeningMedalInfo = true;
            // The close callback removes the cover and clears the opening flag; the cover is
            // raised right after the dialog is created so that the catalog underneath cannot be
            // touched.
            this.MedalInfoController = 
                MedalYoukaiCatalogYoukaiInfoController.StartDialog(() =>
                    {
                        this.SetHideObjActive(false);
                        this.IsOpeningMedalInfo = false;
                    });
            this.MedalInfoController.Init(this.MedalYoukaiInfo);

            this.SetHideObjActive(true);
        }
    }

    public bool IsInfoDialogOpen()
    {
        // Relies on Unity's destroyed-object null comparison, so this becomes false once the
        // dialog has closed and destroyed itself.
        return this.MedalInfoController != null;
    }

    public void SetHideObjActive(bool isActive)
    {
        // The info cover and its touch-blocking mask are always switched together.
        this.YoukaiInfoHideObj.SetActive(isActive);
        this.YoukaiInfoTouchDisableMask.SetActive(isActive);
    }
}
