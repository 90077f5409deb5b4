/*
 * Drives one artist youkai card, large or small, and an optional 3D model view that a camera
 * renders into a RawImage. Init takes either a user youkai or a master youkai ID plus a level and
 * looks up the master data. It builds a sprite resource path from the model path, the rarity tier
 * and the instrument, and hands that path to the icon manager's coroutine. It then resets all
 * icon, base and frame objects and turns on the array slot that matches the attribute, rarity or
 * instrument category. Start creates a render texture and OnDestroy releases it, while
 * CreateCharacter requests new models, places them and hands them to the touch controller. The
 * animator methods read the youkai data stored by the user-based Init, so they only work after
 * that call.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アーティストの共有妖怪カードContlloer
/// 大カードもこのControllerを使いますが、
/// GameObjectの名前は【小】で説明します。
/// </summary>
public class ArtistYoukaiCardController : MonoBehaviour
{
    #region 共通
    /// <summary>
    /// Objects in this region serve both card sizes. Every array is indexed by a value minus one,
    /// so attribute 1 uses slot 0 and attribute 3 uses slot 2.
    /// </summary>
    [Header("共通")]
    /// <summary>アーティスト妖怪画像</summary>
    [SerializeField] Image YoukaiImage;

    /// <summary>アーティスト妖怪のRawImage、予めシーン内のカメラからこのRawImageにTexutreを送ります。</summary>
    [SerializeField] RawImage YoukaiRenderTexture;

    /// <summary>アーティスト妖怪のRenderTextureに写すCamera</summary>
    [SerializeField] Camera YoukaiRenderCamera;
    /// <summary>
    /// Reads the id of the user youkai stored by the user-based Init. Before that call the field is
    /// null, so reading this property throws.
    /// </summary>
    public int UserYoukaiDataId{ get { return UserYoukaiData.id; } }

    /// <summary>妖怪属性アイコン</summary>
    [SerializeField] GameObject[] AttributeIconObjects;

    /// <summary>楽器アイコンのレアリティ背景、0がNからの順番</summary>
    [SerializeField] GameObject[] InstrumentIconRarityBgObjects;

    /// <summary>楽器の種類アイコン</summary>
    [SerializeField] GameObject[] InstrumentIconObjects;

    /// <summary>レベルの数値Controller</summary>
    [SerializeField] TextNumberObject LevelTextController;

    /// <summary>レベルの数値Controllerのリスト</summary>
    [SerializeField] TextNumberObject[] LevelTextControllerList;

    /// <summary>リズムスキルレベル</summary>
    [SerializeField] TextNumberObject RhythmSkillTextController;

    /// <summary>アピールスキルレベル</summary>
    [SerializeField] TextNumberObject AppealSkillTextController;
    #endregion

    #region 大カード用
    /// <summary>ハートカードの背景、レアリティ順</summary>
    [Header("大カード用")]
    [SerializeField] GameObject[] LovelyBaseObjcts;

    /// <summary>クールカードの背景、レアリティ順</summary>
    [SerializeField] GameObject[] CoolBaseObjects;

    /// <summary>ダンディカードの背景、レアリティ順</summary>
    [SerializeField] GameObject[] WildBaseObjects;

    /// <summary>属性ごとの効果アニメーション</summary>
    [SerializeField] GameObject[] SplashObjects;
    #endregion

    #region 小カード用
    /// <summary>アーティスト妖怪属性ごとの背景となるイメージ</summary>
    [Header("小カード用")]
    [SerializeField] GameObject[] AttributeBgObjects;

    /// <summary>アーティスト妖怪属性ごとのフレームイメージ</summary>
    [SerializeField] GameObject[] AttributeFrameObjects;

    /// <summary>小さいカードのフレームのレアリティイメージ</summary>
    [SerializeField] GameObject[] RarityFrameObjects;
    #endregion

    #region アーティスト妖怪シーン用
    [Header("アーティスト妖怪シーン用")]
    [SerializeField] TextNumberObject StatusTextController;
    /// <summary>周囲に◎UnitIconが表示、trueはSetActive</summary>
    [SerializeField] GameObject UnitIconObject;

    /// <summary>周囲に★FavoriteIconが表示、trueはSetActive</summary>
    [SerializeField] GameObject FavoriteIconObject;

    /// <summary>周囲にNEWIconが表示、trueはSetActive</summary>
    [SerializeField] GameObject NewIconObject;

    /// <summary>周囲の強調選択イメージが表示、trueはSetActive</summary>
    [SerializeField] GameObject SelectImageObject;

    /// <summary>周囲の効果エフェクト、trueはSetActive</summary>
    [SerializeField] GameObject UnitEffectObject;

    /// <summary> noImageを表示用のオブジェクトです。</summary>
    [SerializeField] GameObject SelectOffMaskObject;

    /// <summary>スキル詳細説明のテキストオブジェクト　詳細説明が表示したい場合のみセットアップしてください。</summary>
    [SerializeField] Text SkillDescriptionText;

    /// <summary>楽器属性を発動する時のアクティブにする音楽属性エフェクトオブジェクトです</summary>
    [SerializeField] GameObject[] MusicAttributeEffectObjectList;

    /// <summary>アーティスト妖怪の楽器属性を発動する時のアクティブにする妖怪の楽器専用属性効果エフェクトオブジェクトです</summary>
    [SerializeField] GameObject InstrumentAttributeEffectObject;

    /// <summary>アーティスト妖怪が好きな妖怪の火柱エフェクトオブジェクト</summary>
    [SerializeField] GameObject FavoritYoukaiEffectObject;

    /// <summary>グレイアウト表示用のイメージ</summary>
    [SerializeField] Image GrayOutFrameImage;
    /// <summary>
    /// Enabled and disabled together with GrayOutFrameImage by SetGrayOutEnable.
    /// </summary>
    [SerializeField] Image GrayOutPanelImage;
    
    /// <summary>アーティスト妖怪のモデルで再生可能動画を再生するテウチコントローラー</summary>
    [SerializeField] ArtistYoukaiTouchCtrl ArtistYoukaiTouchCntroller;
    #endregion

    /// <summary>
    /// These fields are written only by the user-based Init. The level-based Init works on locals,
    /// so the getters and animator methods keep reflecting the last user-based Init.
    /// </summary>
    UserYoukai UserYoukaiData; // 元ユーザーアーティスト妖怪情報
    MasterData.Youkai YoukaiData; // 元妖怪マスターデータ
    MasterData.YoukaiModel YoukaiModelData;    // 元妖怪モデルマスターデータ
    MasterData.InstrumentModel InstrumentData; // 元楽器モデルマスターデータ
    /// <summary>
    /// Created in Start only when a render camera is assigned; released and destroyed in OnDestroy.
    /// </summary>
    RenderTexture ArtistYoukaiRenderTexture;

    /// <summary> モデルを配置するカメラからのディスタンス</summary>
    readonly float YoukaiRenderCameraDistance = 100.0f;
    /// <summary>
    /// Models currently shown in the render view. CreateCharacter swaps them for newly created ones
    /// and DestroyModels removes them.
    /// </summary>
    GameObject YoukaiObj;
    GameObject InstrumentObj;
    /// <summary>
    /// Youkai IDs with special handling. The Jibanyan, Komasan and Usapyon IDs always take the SSR
    /// sprite, the fourth instrument slot and a FileKeyword-based path. The Enmadaio ID shows one
    /// rarity label higher on large cards.
    /// </summary>
    public static readonly int ArtistYoukaiIdForEnmadaio = 30;   // 炎魔大王のアーティスト妖怪ID
    public static readonly int ArtistYoukaiIdForJibanyan = 177;  // ジバニャンのアーティスト妖怪ID
    public static readonly int ArtistYoukaiIdForKomasan = 176;   // コマさんのアーティスト妖怪ID
    public static readonly int ArtistYoukaiIdForUsapyon = 210;   // ウサピョンのアーティスト妖怪ID

    /// <summary>
    /// Prefix of every small card sprite path. It is added after the special youkai path
    /// replacement, because that replacement overwrites the whole path.
    /// </summary>
    private static readonly string SmallCardPathCommonName = "YAListIcon_";
    public bool IsModelLoading => IsModelCreated;
    public bool IsModelCreated;

    /// <summary>
    /// Y rotation of the model being replaced. It is reapplied to the new model so a swap keeps the
    /// facing, unless the angle is exactly 0.
    /// </summary>
    float CharaRotYPre = 0;

    /// <summary>RenderTextureのサイズ</summary>
    readonly int RenderTextureSize = 1024;

    /// <summary>RenderTextureのDepth</summary>
    readonly int RenderTextureDepth = 8;

    /// <summary>
    /// Creates the render target only when a camera exists; cards without a model view skip it
    /// entirely.
    /// </summary>
    void Start()
    {
        // 描画先レンダーテクスチャを作成
        if (YoukaiRenderCamera != null)
        {
            // A square texture of 1024 by 1024 pixels with an 8-bit depth buffer and ARGB32 color.
            ArtistYoukaiRenderTexture = new RenderTexture(RenderTextureSize, RenderTextureSize, RenderTextureDepth, RenderTextureFormat.ARGB32);
            ArtistYoukaiRenderTexture.Create();
            // Binds the same texture to the camera target and the RawImage, so whatever the camera
            // draws appears in the UI.
            SetRenderTexture(ArtistYoukaiRenderTexture);
        }
    }

    void OnDestroy()
    {
        if (ArtistYoukaiRenderTexture != null)
        {
            // Release frees the texture memory and Destroy removes the object. Nulling the field
            // makes a repeated call skip this block.
            ArtistYoukaiRenderTexture.Release();
            Destroy(ArtistYoukaiRenderTexture);
            ArtistYoukaiRenderTexture = null;
        }
    }

    /// <summary>
    /// アーティスト妖怪カードを起動に必要のデータを渡します。初期化時も使います。
    /// </summary>
    /// <param name="userYoukaiID">ユーザーが持ってるのアーティスト妖怪のDsta.ID</param>
    /// <param name="isSmallCard">小さいカードを使いたいかどうか</param>
    /// <param name="isUnit">セット中かどうか</param>
    /// <param name="isFavorite">お気に入りかどうか</param>
    /// <param name="isNew">新しいかどうか</param>
    /// <param name="isSelect">選択中かどうか</param>
    internal void Init(int userYoukaiID, bool isSmallCard = false,
                     bool isUnit = false, bool isFavorite = false, bool isNew = false, bool isSelect = false, UserYoukai userYoukai = null, bool isUseLevelTextList = false)
    {
        if (StatusTextController != null) { }

        UserYoukai userYoukaiData = null;
        if (userYoukai == null)
        {
            // Without a passed object the ID is looked up. If nothing is found, the method returns
            // before touching the view, so the card keeps its previous contents.
            userYoukaiData = Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukaiID);
            if (userYoukaiData == null)
                return;
        }
        else
            userYoukaiData = userYoukai;


        // Card rarity follows the level, not the instrument: level 30 yields SR through
        // GetYoukaiBaseRarity.
        int cardRarity = (int)(userYoukaiData == null ? GetYoukaiBaseRarity(userYoukai.level) : GetYoukaiBaseRarity(userYoukaiData.level));
        UserYoukaiData = userYoukaiData;
        // The lookups chain: the user youkai's youkai_id gives the master youkai, and its model ID
        // gives the model data whose Path seeds the sprite path.
        YoukaiData = YoukaiDatabase.GetDataFromID(userYoukaiData.youkai_id);
        YoukaiModelData = Database<MasterData.YoukaiModel>.Get(YoukaiData.YoukaiModelId());

        //設定前、一旦アクティブFlagを全部設定を切る
        ResetView();
        //楽器属性アイコン
        string path = YoukaiModelData.Path().Replace("/", "_");
        // The user's instrument value is cast to InstrumentType and picks both the sprite tier and
        // the instrument model.
        InstrumentType instrumentType = (InstrumentType)(userYoukaiData == null ? 0 : userYoukaiData.instrument);
        // Special youkai get instrument slot 4 whatever instrumentType holds (see
        // GetInstrumentModel), which keeps them consistent with their SSR sprite.
        InstrumentData = GetInstrumentModel(YoukaiData, instrumentType);
        if (isSmallCard)
        {
            // 特定の妖怪の場合パス名が変更されるので変更する
            CheckAndSetSpecialYoukaiPath(YoukaiData, ref path);
            // Example: model path xx/yy becomes xx_yy, then YAListIcon_xx_yy, then
            // YAListIcon_xx_yyN for a non-special youkai on its first instrument. Small sprites
            // have only N and SSR variants and no instrument suffix.
            path = SmallCardPathCommonName + path;
            // SSRの妖怪は、アーティスト妖怪の種類が４の場合か、ジバニャン・コマさん・ウサピョンの場合
            if (instrumentType == InstrumentType.Fourth ||
                YoukaiData.Id() == ArtistYoukaiIdForJibanyan ||
                YoukaiData.Id() == ArtistYoukaiIdForKomasan ||
                YoukaiData.Id() == ArtistYoukaiIdForUsapyon)
                path += "SSR";
            else
                path += "N";
        }
        else
        {
            // 特定の妖怪の場合パス名が変更されるので変更する
            CheckAndSetSpecialYoukaiPath(YoukaiData, ref path);
            // A large card path is the model path, a tier label and the instrument model name. For
            // example, xx_yy with the Third instrument becomes xx_yySR_ followed by Model(). For
            // Enmadaio every non-fourth tier is shifted up one label.
            if (instrumentType == InstrumentType.Fourth || YoukaiData.Id() == ArtistYoukaiIdForJibanyan || YoukaiData.Id() == ArtistYoukaiIdForKomasan || YoukaiData.Id() == ArtistYoukaiIdForUsapyon)
                path += "SSR_";
            else if (instrumentType == InstrumentType.Third)
            {
                if (YoukaiData.Id() == ArtistYoukaiIdForEnmadaio)   // 炎魔大王だったら特別にSSRを表示する
                    path += "SSR_";
                else
                    path += "SR_";
            }
            else if (instrumentType == InstrumentType.Second)
            {
                if (YoukaiData.Id() == ArtistYoukaiIdForEnmadaio)   // 炎魔大王だったら特別にSRを表示する
                    path += "SR_";
                else
                    path += "R_";
            }
            else
            {
                if (YoukaiData.Id() == ArtistYoukaiIdForEnmadaio)   // 炎魔大王だったら特別にRを表示する
                    path += "R_";
                else
                    path += "N_";
            }
            path += InstrumentData.Model();
        }
        // The icon background rarity comes from the instrument master's Rarity and is independent
        // of the level-based card rarity.
        int instrumetnRarity = (int)GetInstrumentRarity(InstrumentData.Id());

        // 属性が１～３  // レアリティが1~4
        if (YoukaiImage != null)
            StartCoroutine(Singleton<ArtistYoukaiIconManager>.Instance.GetArtistCardYoukaiSprite(YoukaiImage, path, isSmallCard));
        // ResetView has just turned every slot off, so exactly one slot per array ends up lit.
        // Attribute 2 lights slot 1.
        AttributeIconObjects[YoukaiData.YoukaiAttribute() - 1].SetActive(true);
        InstrumentIconRarityBgObjects[instrumetnRarity - 1].SetActive(true);
        InstrumentIconObjects[InstrumentData.Category() - 1].SetActive(true);

        // There are two display modes: a single level text, or a list whose slots 0, 1 and 2 are
        // laid out for one-, two- and three-digit levels.
        if (!isUseLevelTextList)
        {
            if (LevelTextController != null)
                Singleton<GameManager>.Instance.SetNumber(LevelTextController.GetNumbers(), userYoukaiData.level, SpriteTextCategory.Page);
        }
        else
        {
            int level = userYoukaiData.level;
            // The digit count of the decimal string picks the slot: 7 uses slot 0, 42 uses slot 1
            // and 120 uses slot 2. A level with four or more digits matches no branch and leaves
            // the list unchanged.
            if (level.ToString().Length == 1)
            {
                //一桁のレベルの場合
                LevelTextControllerList[1].gameObject.SetActive(false);
                LevelTextControllerList[2].gameObject.SetActive(false);
                LevelTextControllerList[0].gameObject.SetActive(true);
                Singleton<GameManager>.Instance.SetNumber(LevelTextControllerList[0].GetNumbers(), level, SpriteTextCategory.Page);
            }
            else if (level.ToString().Length == 2)
            {
                //二桁のレベルの場合
                LevelTextControllerList[0].gameObject.SetActive(false);
                LevelTextControllerList[2].gameObject.SetActive(false);
                LevelTextControllerList[1].gameObject.SetActive(true);
                Singleton<GameManager>.Instance.SetNumber(LevelTextControllerList[1].GetNumbers(), level, SpriteTextCategory.Page);
            }
            else if (level.ToString().Length == 3)
            {
                //三桁のレベルの場合
                LevelTextControllerList[0].gameObject.SetActive(false);
                LevelTextControllerList[1].gameObject.SetActive(false);
                LevelTextControllerList[2].gameObject.SetActive(true);
                Singleton<GameManager>.Instance.SetNumber(LevelTextControllerList[2].GetNumbers(), level, SpriteTextCategory.Page);
            }
        }

        // Rhythm and appeal numbers come from skill_level and appeal_level. Each text is optional
        // and is skipped when unassigned.
        if (RhythmSkillTextController != null)
            Singleton<GameManager>.Instance.SetNumber(RhythmSkillTextController.GetNumbers(), userYoukaiData.skill_level, SpriteTextCategory.Page);
        if (AppealSkillTextController != null)
            Singleton<GameManager>.Instance.SetNumber(AppealSkillTextController.GetNumbers(), userYoukaiData.appeal_level, SpriteTextCategory.Page);

        // A large card picks its base by attribute and rarity. For example, attribute 2 at level
        // 30 lights the SR slot of CoolBaseObjects and splash slot 1.
        if (!isSmallCard)
        {
            int attribute = (int)YoukaiData.YoukaiAttribute();
            SetBase(attribute, cardRarity - 1);
        }
        else
        {
            //属性カラー付属（属性色背景、テキストフレーム）
            AttributeBgObjects[YoukaiData.YoukaiAttribute() - 1].SetActive(true);
            AttributeFrameObjects[YoukaiData.YoukaiAttribute() - 1].SetActive(true);
            // The small frame rarity also follows the level, so a level 20 card shows the R frame
            // whatever its instrument.
            RarityFrameObjects[cardRarity - 1].SetActive(true);
            // Status icons are set only on small cards; the large card path leaves them as they
            // were.
            if (UnitIconObject != null)
                UnitIconObject.SetActive(isUnit);
            if (FavoriteIconObject != null)
                FavoriteIconObject.SetActive(isFavorite);
            if (NewIconObject != null)
                NewIconObject.SetActive(isNew);
            if (SelectImageObject != null)
                SelectImageObject.SetActive(isSelect);
        }

        // Every user-based Init ends with the instrument and music effects hidden. Callers turn
        // them on afterwards with the effect setters.
        if (InstrumentAttributeEffectObject != null)
            InstrumentAttributeEffectObject.SetActive(false);
        if (MusicAttributeEffectObjectList != null)
            for (int i = 0; i < MusicAttributeEffectObjectList.Length; i++)
                if (MusicAttributeEffectObjectList[i] != null)
                    MusicAttributeEffectObjectList[i].SetActive(false);
    }

    /// <summary>
    /// アーティスト妖怪カードを起動に必要のデータを渡します。初期化時も使います。
    /// </summary>
    /// <param name="youkaiID">妖怪のDsta.ID。※必ずDsta.IDを渡して下さい</param>
    /// <param name="level">表示する楽器と妖怪の情報を入れたレベル</param>
    /// <param name="isSmallCard">小さいカードを使いたいかどうか</param>
    /// <param name="isImageOnly">画像だけ変更したいかどうか</param>
    internal void Init(int youkaiID, int level, bool isSmallCard = false, bool isImageOnly = false)
    {
        // Builds the card from a master youkai ID and a level alone, for cards not tied to a user
        // youkai. It reads no user data and writes none of the stored data fields.
        MasterData.Youkai youkaiData = YoukaiDatabase.GetDataFromID(youkaiID);
        // 指定した妖怪IDが間違っているので処理をやめる
        if (youkaiData == null)
        {
            // An unknown ID hides the whole card. Nothing in this method activates it again, so a
            // later valid call leaves it hidden unless other code shows it.
            gameObject.SetActive(false);
            return;
        }
        MasterData.YoukaiModel youkaiModelData = Database<MasterData.YoukaiModel>.Get(youkaiData.YoukaiModelId());
        // Chosen in the same branch as the path tier below, so the icon and the sprite always come
        // from the same instrument slot.
        MasterData.InstrumentModel instrumentData = null;
        // 属性が１～３  // レアリティが1~4
        string path = youkaiModelData.Path().Replace("/", "_");
        // Here the instrument slot is derived from the level by GameManager rather than read from
        // user data.
        InstrumentType instrumentType = Singleton<GameManager>.Instance.GetInstrumentTypeFromLevel(level);
        int cardRarity = (int)GetYoukaiBaseRarity(level);
        // 小カードの場合ファイルの名前が違う
        if (isSmallCard)
        {
            // 特定の妖怪の場合パス名が変更されるので変更する
            CheckAndSetSpecialYoukaiPath(youkaiData, ref path);
            // Small cards load only the slot 1 or slot 4 instrument, matching the N and SSR sprite
            // variants.
            path = SmallCardPathCommonName + path;
            if (instrumentType == InstrumentType.Fourth || youkaiData.Id() == ArtistYoukaiIdForJibanyan || youkaiData.Id() == ArtistYoukaiIdForKomasan || youkaiData.Id() == ArtistYoukaiIdForUsapyon)
            {
                path += "SSR";
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId4());
            }
            else
            {
                path += "N";
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId());
            }
        }
        // 大カードの場合
        else
        {
            // 特定の妖怪の場合パス名が変更されるので変更する
            CheckAndSetSpecialYoukaiPath(youkaiData, ref path);

            if (instrumentType == InstrumentType.Fourth || youkaiData.Id() == ArtistYoukaiIdForJibanyan || youkaiData.Id() == ArtistYoukaiIdForKomasan || youkaiData.Id() == ArtistYoukaiIdForUsapyon)
            {
                path += "SSR_";
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId4());
            }
            else if (instrumentType == InstrumentType.Third)
            {
                if (youkaiData.Id() == ArtistYoukaiIdForEnmadaio)  // 炎魔大王だったら特別にSSRを表示する
                    path += "SSR_";
                else
                    path += "SR_";
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId3());
            }
            else if (instrumentType == InstrumentType.Second)
            {
                if (youkaiData.Id() == ArtistYoukaiIdForEnmadaio)  // 炎魔大王だったら特別にSRを表示する
                    path += "SR_";
                else
                    path += "R_";
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId2());
            }
            else
            {
                if (youkaiData.Id() == 30)  // 炎魔大王だったら特別にRを表示する
                    path += "R_";
                else
                    path += "N_";
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId());
            }
            path += instrumentData.Model();
        }
        int instrumetnRarity = (int)GetInstrumentRarity(instrumentData.Id());

        // Started before the isImageOnly check, so both modes reload the sprite from the newly
        // built path.
        StartCoroutine(Singleton<ArtistYoukaiIconManager>.Instance.GetArtistCardYoukaiSprite(YoukaiImage, path, isSmallCard));

        // 画像だけを変更する場合はここで処理を終了する
        if (isImageOnly)
            return;
        //設定前、一旦アクティブFlagを全部設定を切る
        ResetView();
        // Not reached in image-only mode, so in that mode the icons, bases and frames from the
        // previous Init stay as they were.
        AttributeIconObjects[youkaiData.YoukaiAttribute() - 1].SetActive(true);
        InstrumentIconRarityBgObjects[instrumetnRarity - 1].SetActive(true);
        InstrumentIconObjects[instrumentData.Category() - 1].SetActive(true);

        // A level of zero or less leaves the level text unchanged. This overload has no
        // digit-count list handling and leaves status icons and effects alone.
        if (level > 0 && LevelTextController != null)
            Singleton<GameManager>.Instance.SetNumber(LevelTextController.GetNumbers(), level, SpriteTextCategory.Page);
        if (!isSmallCard)
        {
            //属性
            int attribute = (int)youkaiData.YoukaiAttribute();
            SetBase(attribute, cardRarity - 1);
        }
        else
        {
            //属性カラー付属（属性色背景、テキストフレーム）
            AttributeBgObjects[youkaiData.YoukaiAttribute() - 1].SetActive(true);
            AttributeFrameObjects[youkaiData.YoukaiAttribute() - 1].SetActive(true);
            RarityFrameObjects[cardRarity - 1].SetActive(true);
        }
    }
    internal void SetActiveNewIcon(bool isActive)
    {
        NewIconObject.SetActive(isActive);
    }
    internal void SetActiveUnitIcon(bool isActive)
    {
        if (UnitIconObject != null)
            UnitIconObject.SetActive(isActive);
    }

    /// <summary>
    /// 強調表示を許可結果を返します。 trueはactivie、falsはnonactivie
    /// </summary>
    internal bool GetActiveSelectImage()
    {
        // activeSelf is the object's own flag, so it can be true while a parent is inactive and
        // the highlight is not visible.
        return SelectImageObject.activeSelf;
    }
    /// <summary>
    /// 強調表示を許可設定します。 trueはactivie、falsはnonactivie
    /// </summary>
    /// <param name="isActive"></param>
    internal void SetActiveSelectImage(bool isActive)
    {
        SelectImageObject.SetActive(isActive);
    }
    internal void SetActiveUnitEffect(bool isActive)
    {
        if (UnitEffectObject != null)
            UnitEffectObject.SetActive(isActive);
    }
    /// <summary>
    /// The highlight is hidden first regardless of isActive, so the mask and the highlight never
    /// end up both on through this call.
    /// </summary>
    internal void SetOffMaskImage(bool isActive)
    {
        SelectImageObject.SetActive(false);
        SelectOffMaskObject.SetActive(isActive);
    }
    /// <summary>
    /// Activates the large card base and splash for an attribute; rarity arrives already zero-based
    /// from Init.
    /// </summary>
    private void SetBase(int attribute,int rarity)
    {
        // Attributes 1, 2 and 3 map to the lovely, cool and wild bases. Any other value activates
        // nothing, and the splash slot is attribute minus one.
        switch (attribute)
        {
            case 1:
                LovelyBaseObjcts[rarity].SetActive(true);
                SplashObjects[attribute - 1].SetActive(true);
                break;
            case 2:
                CoolBaseObjects[rarity].SetActive(true);
                SplashObjects[attribute - 1].SetActive(true);
                break;
            case 3:
                WildBaseObjects[rarity].SetActive(true);
                SplashObjects[attribute - 1].SetActive(true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Returns the user youkai stored by the user-based Init, or null before it.
    /// </summary>
    internal UserYoukai GetUserYoukaiData()
    {
        return UserYoukaiData;
    }
    internal MasterData.InstrumentModel GetInstrumentModelData()
    {
        return InstrumentData;
    }

    /// <summary> 楽器&レキ＆属性アイコンを消す </summary>
    public void ResetView()
    {
        // Turns off every slot that Init and SetBase may activate, so a reused card does not keep
        // the previous card's icons. Apart from the splash objects, every element is expected to
        // be assigned.
        foreach (GameObject g in AttributeIconObjects)
            g.SetActive(false);
        foreach (GameObject g in InstrumentIconRarityBgObjects)
            g.SetActive(false);
        foreach (GameObject g in InstrumentIconObjects)
            g.SetActive(false);

        foreach (GameObject g in LovelyBaseObjcts)
            g.SetActive(false);
        foreach (GameObject g in CoolBaseObjects)
            g.SetActive(false);
        foreach (GameObject g in WildBaseObjects)
            g.SetActive(false);
        // Splash elements may be unassigned, so each one is null-checked.
        if (SplashObjects.Length > 0)
            foreach (GameObject g in SplashObjects)
                if(g!=null)
                    g.SetActive(false);

        foreach (GameObject g in AttributeBgObjects)
            g.SetActive(false);
        foreach (GameObject g in AttributeFrameObjects)
            g.SetActive(false);
        foreach (GameObject g in RarityFrameObjects)
            g.SetActive(false);
    }

    /// <summary> 説明を表示させたい場合使います。 </summary>
    public void SetSkillDescriptionText(string description)
    {
        if (SkillDescriptionText != null)
            SkillDescriptionText.text = description;
    }

    /// <summary> アーティスト妖怪の楽器属性を発動する時のアクティブにする妖怪の楽器専用属性効果エフェクトを再生可能に変更するmethod </summary>
    public void SetInstrumentEffectActive(bool isActive)
    {
        if (InstrumentAttributeEffectObject != null)
            InstrumentAttributeEffectObject.SetActive(isActive);
    }

    /// <summary> アーティスト妖怪の楽器属性を発動する時のアクティブにする音楽属性エフェクトを再生可能に変更するmethod </summary>
    public void SetMusicAttributeEffectActive(int index, bool isActive)
    {
        // index is zero-based and must be within MusicAttributeEffectObjectList's length;
        // unassigned slots are skipped.
        if (MusicAttributeEffectObjectList[index] != null)
            MusicAttributeEffectObjectList[index].SetActive(isActive);
    }

    /// <summary> アーティスト妖怪が好きな妖怪の火柱エフェクトを再生可能に変更するmethod </summary>
    public void SetFavoritYoukaiEffectObjectActive(bool isActive)
    {
        if (FavoritYoukaiEffectObject != null)
            FavoritYoukaiEffectObject.SetActive(isActive);
    }

    /// <summary> グレイアウト表示を設定する</summary>
    public void SetGrayOutEnable(bool enable)
    {
        // Only Image.enabled changes and the GameObjects stay active. Each image is optional.
        if (GrayOutFrameImage != null)
            GrayOutFrameImage.enabled = enable;
        if (GrayOutPanelImage != null)
            GrayOutPanelImage.enabled = enable;
    }

    /// <summary>
    /// RenderTextureを設定する
    /// </summary>
    /// <param name="renderTexture"></param>
    public void SetRenderTexture(RenderTexture renderTexture)
    {
        // Both ends are optional. Passing another texture redirects the camera output and the
        // display together.
        if (YoukaiRenderTexture != null)
            YoukaiRenderTexture.texture = renderTexture;
        if (YoukaiRenderCamera != null)
            YoukaiRenderCamera.targetTexture = renderTexture;
    }

    /// <summary>
    /// Requests the youkai and instrument models for a youkai ID and instrument index, keeping the
    /// current models until the callback runs. With isFirst the created objects are destroyed at
    /// once and the current ones stay. Otherwise the new models are placed, scaled, given the old
    /// facing and handed to the touch controller, and then the old ones are destroyed.
    /// </summary>
    public void CreateCharacter(int youkaiID, int instrumentIndex, bool isFirst)
    {
        // The angle and the previous objects are captured now because the callback overwrites
        // YoukaiObj and InstrumentObj.
        CharaRotYPre = 0;
        GameObject youkaiObjPre = null;
        GameObject instrumentObjPre = null; 
        if(YoukaiObj != null){
            CharaRotYPre = YoukaiObj.transform.eulerAngles.y;
            youkaiObjPre = YoukaiObj;
        }
        if(InstrumentObj != null){
            instrumentObjPre = InstrumentObj;
        }
        MasterData.Youkai YoukaiData = Database<MasterData.Youkai>.Get(youkaiID);
        // The instrument model ID is resolved from the youkai ID and instrument index. It is
        // passed to SetReq and reused in the callback for the instrument category.
        int instrumentID = YoukaiDatabase.GetInstrumentModelIDFromYoukaiIDAndInstrument(youkaiID, instrumentIndex);

        // IsModelCreated stays true from the request until the callback has run, and
        // IsModelLoading reads the same flag, so callers can wait on it.
        IsModelCreated = true;
        CharacterCreateController.SetReq(
            youkaiID,
            ArtistYoukaiTouchCntroller.gameObject,
            (model, instrument, instAnimator) =>
            {
                if (!isFirst)
                {
                    //x y z すべて同じスケールを使うため一つ変数に設定
                    int YoukaiModelID = YoukaiDatabase.GetYoukaiModelIDFromYoukaiID(youkaiID);
                    // These locals shadow the fields of the same names, so the card's stored model
                    // and instrument data keep the values set by Init.
                    MasterData.YoukaiModel YoukaiModelData = Database<MasterData.YoukaiModel>.Get(YoukaiModelID);
                    MasterData.InstrumentModel InstrumentData = Database<MasterData.InstrumentModel>.Get(instrumentID);
                    // FixScale is applied uniformly on x, y and z.
                    Vector3 s = new Vector3(YoukaiModelData.FixScale(), YoukaiModelData.FixScale(), YoukaiModelData.FixScale());
                    
                    YoukaiObj = model;
                    // 位置、スケール修正
                    Vector3 pos = Vector3.zero;
                    // Y is the camera's y minus YoukaiRenderCameraDistance plus FixAddPosY. With
                    // camera y 100 and FixAddPosY 0.5, localPosition y is 0.5, while x and z stay
                    // 0.
                    pos.y += YoukaiRenderCamera.transform.position.y - YoukaiRenderCameraDistance;
                    pos.y += YoukaiModelData.FixAddPosY();
                    YoukaiObj.transform.localPosition = pos;
                    // A previous angle of exactly 0 looks the same as having no previous model, so
                    // it is not applied and the model keeps its own rotation.
                    if (CharaRotYPre != 0)
                    {
                        Vector3 angles = YoukaiObj.transform.eulerAngles;
                        angles.y = CharaRotYPre;
                        YoukaiObj.transform.eulerAngles = angles;
                    }
                    YoukaiObj.transform.localScale = s;
                    // The model needs a child named character_shadow. Find returns null without
                    // it, and reading gameObject then throws.
                    YoukaiObj.transform.Find("character_shadow").gameObject.SetActive(false);
                    YoukaiObj.SetActive(true);

                    InstrumentObj = instrument;
                    // With an animator, the instrument copies the youkai's position, scale and
                    // rotation, the rotation read as world angles and written as local ones.
                    // Without one, the instrument keeps its own transform.
                    if(instAnimator != null){
                        InstrumentObj.transform.localPosition= YoukaiObj.transform.localPosition;
                        InstrumentObj.transform.localScale = YoukaiObj.transform.localScale;
                        InstrumentObj.transform.localEulerAngles = YoukaiObj.transform.eulerAngles;
                    }

                    // Clears the loading flag before the handover, so waiting callers proceed once
                    // the new models are in place.
                    IsModelCreated = false;

                    // The touch controller receives both objects, the animator and the instrument
                    // category of the requested instrument.
                    ArtistYoukaiTouchCntroller.SetTargetObj(YoukaiObj, InstrumentObj, instAnimator, InstrumentData.Category());

                    // Old objects are destroyed only after the new ones are placed, so the view
                    // never shows an empty frame between them.
                    if(youkaiObjPre != null){
                        Destroy(youkaiObjPre);
                        youkaiObjPre = null;
                    }
                    if(instrumentObjPre != null){
                        Destroy(instrumentObjPre);
                        instrumentObjPre = null;
                    }
                }
                else
                {
                    // First-time request: the created objects are discarded, and any previous
                    // models remain shown.
                    if (model != null)
                    {
                        Destroy(model);
                        model = null;
                    }
                    if (instrument != null)
                    {
                        Destroy(instrument);
                        instrument = null;
                    }
                    instAnimator = null;
                    IsModelCreated = false;
                }
            },
            true,
            false,
            false,
            instrumentID,
            false
        );
    }

    /// <summary>
    /// Destroys the shown models and nulls both fields, so a following CreateCharacter finds no
    /// previous model to keep or destroy.
    /// </summary>
    public void DestroyModels()
    {
        if (YoukaiObj != null)
        {
            CharaRotYPre = YoukaiObj.transform.eulerAngles.y;
            Destroy(YoukaiObj);
            YoukaiObj = null;
        }
        if (InstrumentObj != null)
        {
            Destroy(InstrumentObj);
            InstrumentObj = null;
        }
    }

    /// <summary> アニメーターを呼出すmethodです。
    /// welcome = 出現, block = 楽器チェンジ
    /// </summary>
    public void PlayInstrumentIconAnimator(string key)
    {
        // Rereads the latest user data for the stored youkai, so the animated background follows a
        // changed instrument. YoukaiData must already be set by the user-based Init.
        MasterData.Youkai youkaiData = Database<MasterData.Youkai>.Get(YoukaiData.Id());
        UserYoukai userYoukaiData = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(youkaiData.Id());
        MasterData.InstrumentModel instrumentData = GetInstrumentModel(youkaiData, (InstrumentType)userYoukaiData.instrument);
        int instrumetnRarity = (int)GetInstrumentRarity(instrumentData.Id());

        Animator instrumentBG = InstrumentIconRarityBgObjects[instrumetnRarity - 1].GetComponent<Animator>();
        if (instrumentBG != null)
          instrumentBG.Play(key);
        // The icon slot comes from the InstrumentData field set by the user-based Init.
        Animator instrumentIcon = InstrumentIconObjects[InstrumentData.Category() - 1].GetComponent<Animator>();
        if (instrumentIcon != null)
          instrumentIcon.Play(key);
    }

    /// <summary> アニメーターを呼出すmethodです。 出現　 </summary>
    public void PlayAttributeIconAnimator(string key)
    {
        // Uses the attribute of the youkai from the last user-based Init; attribute 1 plays slot
        // 0.
        Animator attribute = AttributeIconObjects[YoukaiData.YoukaiAttribute() - 1].GetComponent<Animator>();
        if (attribute != null)
            attribute.Play(key);
    }

    /// <summary>
    /// For the three special youkai this overwrites the whole path with FileKeyword plus an
    /// underscore. Callers run it before the small card prefix is added, so the prefix still
    /// applies.
    /// </summary>
    public static void CheckAndSetSpecialYoukaiPath(MasterData.Youkai youkai, ref string path)
    {
        /// ジバンニャンだけ楽器の名前がパスに入ってるので、ジバをアーティスト妖怪にした時使う一時的な対策
        if (youkai.Id() == ArtistYoukaiIdForJibanyan ||
                youkai.Id() == ArtistYoukaiIdForKomasan ||
                youkai.Id() == ArtistYoukaiIdForUsapyon)
            path = youkai.FileKeyword() + "_";
    }

    /// <summary>
    /// Picks the instrument slot from the type, then appends a tier label and the instrument model
    /// name to path, setting both ref arguments.
    /// </summary>
    private void SetYoukaiResourcePath(InstrumentType instrumentType, MasterData.Youkai youkaiData, ref string path, ref MasterData.InstrumentModel instrumentData)
    {
        switch (instrumentType)
        {
            case InstrumentType.Fourth:
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId4());
                break;
            case InstrumentType.Third:
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId3());
                break;
            case InstrumentType.Second:
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId2());
                break;
            default:
                instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId());
                break;
        }

        // If the lookup fails, only a log is written and path is left unchanged.
        if (instrumentData == null)
        {
            Debug.Log("楽器のデータが取得失敗でした。");
            return;
        }

        // The tier comes from integer division of the instrument ID by 100000, so 312345 gives 3
        // and appends SR_. Any other quotient logs and appends no tier, though the model name is
        // still added.
        switch (instrumentData.Id() / 100000)
        {
            case 1:
                path = path + "N_";
                break;
            case 2:
                path = path + "R_";
                break;
            case 3:
                path = path + "SR_";
                break;
            case 4:
                path = path + "SSR_";
                break;
            default:
                Debug.Log("楽器のレアリティ取得する失敗,楽器IDをチェックしてお願い致します。" + instrumentData.Id());
                break;
        };
        path = path + instrumentData.Model();
    }

    /// <summary>
    /// Static form of Init's small card path. A non-special model path xx_yy with Fourth gives
    /// YAListIcon_xx_yySSR; a special youkai gives YAListIcon_ plus FileKeyword plus _SSR.
    /// </summary>
    public static string CreateSmallCardPath(MasterData.Youkai YoukaiData, string path, InstrumentType type)
    {
        /// ジバンニャンだけ楽器の名前がパスに入ってるので、ジバをアーティスト妖怪にした時使う一時的な対策
        if (IsSpecialYoukai(YoukaiData.Id()))
            path = YoukaiData.FileKeyword() + "_";

        path = SmallCardPathCommonName + path;

        // SSRの妖怪は、アーティスト妖怪の種類が４の場合か、ジバニャン・コマさん・ウサピョンの場合
        if (IsSSR(YoukaiData.Id(), type))
            path += "SSR";
        else
            path += "N";
        return path;
    }

    /// <summary>
    /// True for the fourth instrument or any special youkai, mirroring the SSR condition written
    /// out inline in both Init overloads.
    /// </summary>
    private static bool IsSSR(int youkaiID, InstrumentType type)
    {
        if (type == InstrumentType.Fourth || IsSpecialYoukai(youkaiID))
            return true;
        else
            return false;
    }

    /// <summary>
    /// True only for the Jibanyan, Komasan and Usapyon IDs.
    /// </summary>
    private static bool IsSpecialYoukai(int youkaiID)
    {
        if (youkaiID == ArtistYoukaiIdForJibanyan ||
                youkaiID == ArtistYoukaiIdForKomasan ||
                youkaiID == ArtistYoukaiIdForUsapyon)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 該当アーティストのレベルから取得すべき基本レアリティを取得します。
    /// </summary>
    /// <param name="level">アーティスト妖怪のレベル</param>
    /// <returns>ArtistRareはInt型です。</returns>
    internal ArtistRare GetYoukaiBaseRarity(int level)
    {
        // Thresholds: up to 10 is N, 11 to 25 is R, 26 to 35 is SR, and 36 and above is SSR. Zero
        // and negative levels also give N.
        ArtistRare rarity = ArtistRare.N;
        if (level <= 10)
            rarity = ArtistRare.N;
        else if (level <= 25)
            rarity = ArtistRare.R;
        else if (level <= 35)
            rarity = ArtistRare.SR;
        else
            rarity = ArtistRare.SSR;
        return rarity;

    }
    /// <summary>
    /// 楽器マスターiDから、楽器のレアリティを取得する。
    /// </summary>
    /// <param name="instrumentModelId"></param>
    /// <returns></returns>
    internal static ArtistRare GetInstrumentRarity(int instrumentModelId)
    {
        // Rarity() is cast straight to ArtistRare, so the master values must match the enum's
        // integers for the minus-one slot indexing in callers to line up.
        MasterData.InstrumentModel InstrumentData = Database<MasterData.InstrumentModel>.Get(instrumentModelId);
        return (ArtistRare)InstrumentData.Rarity();
    }

    /// <summary>
    /// 表示したい楽器マスター元情報を取得する。
    /// </summary>
    /// <param name="youkaiData"></param>
    /// <param name="instrumentType"></param>
    /// <returns></returns>
    internal static MasterData.InstrumentModel GetInstrumentModel(MasterData.Youkai youkaiData, InstrumentType instrumentType)
    {
        MasterData.InstrumentModel instrumentData = null;
        // Special youkai always take slot 4, matching their SSR sprites. Any type other than
        // Second, Third or Fourth falls back to slot 1.
        if (instrumentType == InstrumentType.Fourth ||
                youkaiData.Id() == ArtistYoukaiIdForJibanyan ||
                youkaiData.Id() == ArtistYoukaiIdForKomasan ||
                youkaiData.Id() == ArtistYoukaiIdForUsapyon)
            instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId4());
        else if (instrumentType == InstrumentType.Third)
            instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId3());
        else if (instrumentType == InstrumentType.Second)
            instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId2());
        else
            instrumentData = Database<MasterData.InstrumentModel>.Get(youkaiData.InstrumentModelId());

        return instrumentData;
    }

    /// <summary>
    /// 最新版ユーザ妖怪情報をUIに反映させます。
    /// 主に属性レアリティを更新するのに使用
    /// </summary>
    /// <param name="userYoukai"></param>
    internal void UpdateInstrumentRarity(UserYoukai userYoukai)
    {
        UserYoukai userYoukaiData = Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukai.id);
        MasterData.Youkai youkaiData = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
        // The instrument type is taken from the passed userYoukai.
        MasterData.InstrumentModel instrumentData = GetInstrumentModel(youkaiData, (InstrumentType)userYoukai.instrument);
        int instrumetnRarity = (int)GetInstrumentRarity(instrumentData.Id());

        // Only the matching background stays on, and the other icons are left untouched. Rarity 3
        // lights slot 2 and turns every other slot off.
        for (int i = 0; i < InstrumentIconRarityBgObjects.Length; i++)
            InstrumentIconRarityBgObjects[i].SetActive(instrumetnRarity - 1 == i);
    }
}
