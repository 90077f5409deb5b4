/*
 * Runs the in-game UI for the abstract game base: attack-mode skill bookkeeping, loading ring and
 * button sprites from atlases, showing and hiding gauges, score and combo, and spawning tap, long,
 * many, flick, bar and score effects for notes. Sprite arrays are filled by coroutines that each
 * wait for their AtlasDataManager category to finish initializing, and the note factories later
 * read those arrays. Tap and tap-score effects come from a pool manager when one is set; otherwise
 * they, like the other note objects, are clones of templates stored in InstantiatedPrefabs,
 * reached through GetInstantiatedGoPrefabClass. Normal and attack-mode lives take separate
 * branches throughout, chosen by IsLiveNormal or IsLiveAttackMode, and guest-boss battles add a
 * further sprite set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/**************************************************

 MuiscGameBase

 ゲーム全体に関わる処理を記述してます。
 拡張MuiscGame,MuiscLessonの共通特化分は各child、User,NPCに対しては特化分child.child
 への仮想メソッド呼び出しを介して処理を実行する。collabo,newcard部分が必要になったら分けて記述

***************************************************/
public abstract partial class MusicGameBase : UseSceneBase
{
    /*
     * Skillを付加する処理
     */
    protected void SetSkillAttackMode(int charaNum, SkillType type, float time, float effectValue)
    {
        // Only ArtistStatusUp and AudienceParamDown are accepted here; any other type is logged as
        // a warning and nothing is added to SkillContentList.
        if (type != SkillType.ArtistStatusUp && type != SkillType.AudienceParamDown)
        {
            Debug.LogWarning("Invalid AttackMode SkillType = " + type);
            return;
        }

        // Removing first keeps at most one entry per type, so calling again with the same type
        // replaces the earlier charaNum, time and effect value instead of stacking them.
        RemoveSkillAttackMode(type);
        SkillContentList.Add(new SkillContent(charaNum, type, time, effectValue));

        // 画面更新
        if (type == SkillType.ArtistStatusUp)
        {
            // The screen cue matches the type: the attack-mode HP gauge opens its status-up
            // animation, while the audience gauge shows its para-down panel and plays its "Open"
            // message.
            HitPointGaugeAttackModeController.SetSkillStatusUpAnim(HitPointGaugeAttackModeController.SkillStatusUpAnimType.Open);
        }
        else if (type == SkillType.AudienceParamDown)
        {
            AudienceGaugeController.SetActiveParaDown(true);
            AudienceGaugeController.SetAnimParaDownMessage("Open");
        }
    }

    /**********************************************
     * Skill削除・返却系
     ***********************************************/
    /*
     * 攻撃モードで指定のSkillがあった場合削除する処理
     */
    private void RemoveSkillAttackMode(SkillType type)
    {
        // Walking from the end means a removal never shifts an index still to be visited, so
        // consecutive entries of the same type are all removed.
        for (int i = SkillContentList.Count - 1; i >= 0; --i)
        {
            if (SkillContentList[i].Type == type)
            {
                SkillContentList.Remove(SkillContentList[i]);
            }
        }
    }

    /*
     * Skillの効果値を取得する処理(ミュージック用)
     */
    private float GetSkillEffect()
    {
        float value = 1f;

        return value;
    }

    /*
     * Skillがあるかどうか
     */
    private bool IsSkill(SkillType type)
    {
        bool isExist = false;

        // IsSkill has a side effect: for the first entry whose type matches, it copies that
        // entry's EffectValue into the shared EffectValue field, which GetSkillEffect(type) reads
        // next. With no match the field is left as it was.
        for (int i = 0; i < SkillContentList.Count; ++i)
        {
            if (SkillContentList[i].Type == type)
            {
                isExist = true;
                EffectValue = SkillContentList[i].EffectValue;

                break;
            }
        }

        return isExist;
    }

    /*
     * Skillの追加値を返す処理
     */
    private float GetSkillEffect(SkillType type)
    {
        // Returns a multiplier from a percentage: an effect value of 30 gives 1 + 30 * 0.01 = 1.3,
        // and a type with no entry gives 1.
        float value = 1f;
        if (IsSkill(type))
        {
            value += EffectValue * 0.01f;
            // Clearing the shared field after use means the next lookup starts from 0 rather than
            // the value read here.
            EffectValue = 0f;
        }

        return value;
    }

    private void RestartUIAtlasLoad()
    {
        //アトラス更新
        StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameNormalRedRings, SpriteRedRings, NormalRedRingNames));
        // Each call starts its own coroutine, so the loads run side by side and each array is
        // filled when its category finishes initializing; anything reading an array before then
        // sees its previous contents.
        StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameNormalBlueRings, SpriteBlueRings, NormalBlueRingNames));
        StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameAppealRings, SpriteAppearRings, AppealRingNames));
        StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameNormalYellowRings, SpriteLongRings, LongRingNames));

        // Normal lives load flick and many-tap rings; attack mode loads its appeal and audience
        // rings and the button sprites instead, plus the boss ring sets only when IsGuestBoss is
        // true.
        if (!IsLiveAttackMode())
        {
            StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameNormalBlueRings, SpriteFlickRings, NormalBlueRingNames));
            StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameShotsRings, SpriteManyRings, ManyRingNames));
        }
        else
        {
            StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameAttackModeRings, SpriteAttackModeAppealRings, AttackModeAppealRingNames));
            StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameAttackModeRings, SpriteAttackModeAudienceRings, AttackModeAudienceRingNames));
            StartCoroutine(CoLoadAtlasButtons());
            if (IsGuestBoss)
            {
                //リング
                StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameAttackModeRings, SpriteBlueRingsBoss, AttackModeBossRingNames));
                // Several of these loads share IngameAttackModeRings; each coroutine calls Init
                // for that category and waits on IsInitEnd by itself.
                StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameAttackModeRings, SpriteBlueRingsBossSametime, AttackModeBossSameTimeRingNames));
                StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameAttackModeRings, SpriteAtkObjRings, AttackModeObjRingNames));
                StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameAttackModeRings, SpriteLongRingsBoss, AttackModeLongBossRingNames));
                StartCoroutine(CoLoadAtlasRings(AtlasDataManager.Category.IngameAttackModeRings, SpriteFlickRings, AttackModeFlickRingNames));
                // The long-tap zone sprite is not stored in an array but set on the LongTap
                // template; see CoLoadAtlasLongZone.
                StartCoroutine(CoLoadAtlasLongZone(AtlasDataManager.Category.IngameAttackModeRings, "attack_mode_long_zone"));

                //ゲストボス戦開始パネル
                StartCoroutine(CoLoadAtlasAlertStartPanel());
            }
        }
    }

    /*
     * 必要なリングの素材をアトラスから取得する処理
     */
    internal static IEnumerator CoLoadAtlasRings(AtlasDataManager.Category category, Sprite[] outSprites, string[] fileNames)
    {
        // Name i fills slot i, so both arrays must have the same length; on a mismatch the error
        // is logged and the output array is left untouched.
        if (outSprites.Length != fileNames.Length)
        {
            Debug.LogError("Invalid Length outSprite = " + outSprites.Length + ", fileNames = " + fileNames.Length);
            yield break;
        }

        Singleton<AtlasDataManager>.Instance.Init(category);

        // Polls once per frame until the category reports its initialization as finished;
        // GetSprite is only called after that.
        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(category))
        {
            yield return null;
        }

        for (int i = 0; i < fileNames.Length; ++i)
        {
            // Results are written into the caller's array in place, which is how a static
            // coroutine with no return value delivers them.
            outSprites[i] = Singleton<AtlasDataManager>.Instance.GetSprite(category, fileNames[i]);
        }
    }

    /*
     * 必要なリングの素材をアトラスから取得する処理 (ゾーンのアトラスが特殊なので別に実装)
     */
    private IEnumerator CoLoadAtlasLongZone(AtlasDataManager.Category category, string fileName)
    {
        Singleton<AtlasDataManager>.Instance.Init(category);

        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(category))
        {
            yield return null;
        }

        Sprite outSprite = Singleton<AtlasDataManager>.Instance.GetSprite(category, fileName);

        // Passing false returns the component on the stored LongTap template itself, not a new
        // clone, so the boss zone sprite is set on the template that CreateLongTap clones later.
        var longTap = GetInstantiatedGoPrefabClass<LongTapController>(PrefabsForCloneNum.LongTap, false);
        longTap.SetRingZoneSpriteBoss(outSprite);
    }


    /*
     * 必要なボタン素材をアトラスから取得する処理
     */
    private IEnumerator CoLoadAtlasButtons()
    {
        var category = AtlasDataManager.Category.IngameAttackModeButtons;
        Singleton<AtlasDataManager>.Instance.Init(category);

        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(category))
        {
            yield return null;
        }

        // AttackModeButtonsNames is consumed strictly in order through fileIndex: the first six
        // names are the simultaneous and boss on/off pairs, the next four the appeal and audience
        // on/off pairs, and the last two the flick on and off sprites, twelve in all; reordering
        // either the names or these assignments swaps sprites.
        int fileIndex = 0;

        // 同時押し
        SpriteAtkOnSameTime = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteAtkOffSameTime = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteAtkOnBoss = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteAtkOffBoss = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteAtkOnSameTimeBoss = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteAtkOffSameTimeBoss = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);

        SpriteAtkAppealOn = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteAtkAppealOff = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteAtkAudienceOn = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteAtkAudienceOff = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);

        // フリック
        SpriteFlickOns[0] = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteFlickOns[1] = SpriteFlickOns[0]; // フリックのみ二つ並べて背景にするため
        SpriteFlickOffs[0] = Singleton<AtlasDataManager>.Instance.GetSprite(category, AttackModeButtonsNames[fileIndex++]);
        SpriteFlickOffs[1] = SpriteFlickOffs[0]; // フリックのみ二つ並べて背景にするため
    }

    /*
     * ゲストボス戦開始パネルの素材をアトラスから取得する処理
     */
    private IEnumerator CoLoadAtlasAlertStartPanel()
    {
        var category = AtlasDataManager.Category.IngameAttackModeAlertStart;
        Singleton<AtlasDataManager>.Instance.Init(category);

        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(category))
        {
            yield return null;
        }

        Sprite[] sprites = new Sprite[7];
        // Sprites are stored in the order of AlertStartPanelFileNames and the whole array is
        // handed to AlertStartPanelController at once.
        for (int i = 0; i < AlertStartPanelFileNames.Length; i++)
        {
            sprites[i] = Singleton<AtlasDataManager>.Instance.GetSprite(category, AlertStartPanelFileNames[i]);
        }
        AlertStartPanelController.SetSprites(sprites);
    }

    /*
     * ゲージ関係に表示・非表示切り替えをする処理
     */
    protected void SetActiveGauges(bool isActive)
    {
        // GoScore and AudienceGaugeController are skipped when null; GoBgGauge and the
        // mode-specific controllers below are used without a check.
        GoBgGauge.SetActive(isActive);
        if (GoScore != null)
        {
            GoScore.SetActive(isActive);
        }

        if (AudienceGaugeController != null)
        {
            AudienceGaugeController.gameObject.SetActive(isActive);
        }

        // Normal lives toggle the clear, HP and combo gauges; attack mode toggles its own HP
        // gauge, the AttackModeGauges group and the attack-mode combo display instead.
        if (IsLiveNormal())
        {
            ClearGaugeController.gameObject.SetActive(isActive);
            HitPointGaugeController.gameObject.SetActive(isActive);
            ComboController.gameObject.SetActive(isActive);
        }
        else
        {
            // 攻撃モードのゲージ系
            HitPointGaugeAttackModeController.SetActive(isActive);

            AttackModeGauges.SetActive(isActive);
            ComboControllerAttackMode.gameObject.SetActive(isActive);

            // ComboScorePlus is hidden along with the rest but is not shown again when isActive is
            // true.
            if (!isActive)
            {
                ComboScorePlus.SetActive(isActive);
            }
        }
    }


    /*
     * 得点表示の初期設定
     */
    private void StartScoreAppearance()
    {
        // In a normal live this just shows the score and background gauge; in attack mode it
        // instead fills NeededSoulCounts, one entry per index from LiveDefineAppealWaza, and
        // passes the array to the Youki gauge.
        if (IsLiveNormal())
        {
            GoScore.SetActive(true);
            GoBgGauge.SetActive(true);
        }
        else
        {
            // 魂ゲージの必要数
            for (int i = 0; i < NeededSoulCounts.Length; ++i)
            {
                NeededSoulCounts[i] = LiveDefineAppealWaza.GetNeededSoulCount(i);
            }

            YoukiGaugeController.SetNeededSoulCounts(NeededSoulCounts);
        }
    }

    /*
     * スコア数の表示
     */
    protected void UpdateDspScoreSmall()
    {
        // スコア小数値更新
        if (!IsLiveAttackMode() && ImageScoreSmalls.Length > 0 && ImageScoreSmalls[0].gameObject.activeSelf)
        {
            // The displayed value is capped at ScorePointLimit, while ScorePoint itself keeps its
            // full value.
            int visualScorePoint = ScorePoint;
            if (visualScorePoint > ScorePointLimit)
            {
                visualScorePoint = ScorePointLimit;
            }

            string scoreStr = visualScorePoint.ToString();
            int scoreStrLength = scoreStr.Length;
            // Digits are placed from the right: for 1203, i = 0 reads '3' into ImageScoreSmalls[0]
            // and i = 3 reads '1' into ImageScoreSmalls[3], so slot 0 is the ones digit. Each
            // character is parsed back to 0-9 to index SpriteScoreNums, and slots beyond the digit
            // count keep their previous sprites.
            for (int i = 0; i < scoreStrLength; ++i)
            {
                ImageScoreSmalls[i].sprite = SpriteScoreNums[int.Parse(scoreStr[scoreStrLength - 1 - i].ToString())];
            }
        }
    }

    /*
     * スコアをひとつづつ増やす処理
     */

    protected void CreateScoreOnce(int scoreOnce , bool isSpike = false)
    {
        // Score pops spawn only while the score display exists and is active; when no template is
        // stored the controller is null and nothing is created.
        if (GoScore != null && GoScore.activeSelf)
        {
            var controller =
                GetInstantiatedGoPrefabClass<ScorePointOnceController>(PrefabsForCloneNum.ScorePointOnce);
            if (controller != null)
            {
                controller.transform.SetParent(GoScore.transform);
                // The normal path hands AddScorePoint to the controller as a callback; the spike
                // path passes no callback.
                if (!isSpike)
                {
                    controller.Create(scoreOnce, AddScorePoint);
                }
                else
                {
                    controller.CreateForSpike(scoreOnce);
                }
            }
        }
    }



    /*
     * コンボ表示の初期設定
     */
    private void StartComboAppearance()
    {
        // Preview mode shows no combo, so its start animation is skipped.
        if (IsPreviewMode)
        {
            return;
        }

        if (ComboController != null)
        {
            ComboController.StartAppearance();
        }
    }

    /*
     * コンボ描画処理
     */
    protected void UpdateDspCombo()
    {
        if (IsPreviewMode) return;
        if (IsLiveNormal())
        {
            // ComboCount and ComboCountPrev are passed by reference, so the controller can update
            // the counters directly.
            ComboController.UpdateDsp(ref ComboCount, ref ComboCountPrev);
        }
        else
        {
            if(ComboControllerAttackMode != null)
            { 
                ComboControllerAttackMode.UpdateDsp(ref ComboCount, ref ComboCountPrev);
                // In attack mode each update also refreshes the combo damage bonus from
                // GetComboHpDamageEffect and sets the Youki gauge from YoukiPoint.
                ComboScorePlus.UpdateDsp(GetComboHpDamageEffect());
                YoukiGaugeController.SetPoint(YoukiPoint);
            }
        }
    }
    //ゲージ表示更新

    protected void UpdateDspTutorialGauge()
    {
        if (IsPreviewMode) return;

        // Only attack mode does anything here: the Youki gauge and the audience gauge are
        // refreshed, and a normal live leaves both untouched.
        if (!IsLiveNormal()){
            if (ComboControllerAttackMode != null)
            {
                YoukiGaugeController.SetPoint(YoukiPoint);
            }
            UpdateAudienceGauge();
        }

    }

    /*
     * 技が取れる状態か
     */
    private bool IsWazaFireable(int charaNum)
    {
        bool value = false;
        // A technique is never fireable while the boss warning plays or when there is no Youki
        // gauge; otherwise the gauge decides for the given character.
        if (!IsBossWarningPlay()
            && YoukiGaugeController != null)
        {
            value = YoukiGaugeController.IsWazaFireable(charaNum);
        }

        return value;
    }

    /****************************
     * Image関係の操作
     ****************************/

    protected void SetActiveImages(ref Image[] images, bool isActive)
    {
        // Null entries are skipped; the array itself is not reassigned despite being passed by
        // ref.
        foreach (var image in images)
        {
            if (image != null)
            {
                image.gameObject.SetActive(isActive);
            }
        }
    }

    protected IEnumerator SetActiveTrueButton(Image image, bool IsStartActive = true)
    {
        // Only an inactive image grows, and only when IsStartActive is true: it is activated,
        // tweened from its current x scale to 1, and the coroutine waits ScaleInOutTime before
        // ending; otherwise it ends at once.
        if (!image.IsActive() && IsStartActive)
        {
            image.gameObject.SetActive(true);
            SetImageScaleTo(image, 1f, ScaleInOutTime);
            yield return new WaitForSeconds(ScaleInOutTime);
        }
    }

    private void SetActiveTrueButtonOnly(Image image)
    {
            // Activates without any scale tween, so the image keeps whatever scale it last had.
            image.gameObject.SetActive(true);
    }

    protected IEnumerator SetActiveFalseButton(Image image)
    {
        // Shrinks to 0 over ScaleInOutTime, waits out the tween and only then deactivates, so the
        // image is left hidden at scale 0, the starting point SetActiveTrueButton later tweens
        // back from.
        if (image.gameObject.activeSelf)
        {
            SetImageScaleTo(image, 0f, ScaleInOutTime);
            yield return new WaitForSeconds(ScaleInOutTime);
            image.gameObject.SetActive(false);
        }
    }

    /*
     * UIImageの 座標を設定する処理
     */
    protected void SetImageTrans(Image image, float Xpos, float Ypos, float Angle)
    {
        Vector3 pos = new Vector3();
        Vector3 angles = new Vector3();

        // UI座標系はzを0にしておかないと外周がクリッピングされる
        pos.Set(Xpos, Ypos, 0f);
        // Only the z angle is set, so any x or y rotation on the image is reset to 0.
        angles.z = Angle;

        image.transform.localPosition = pos;
        image.transform.localEulerAngles = angles;
    }

    /*
     * UIImageの scaleを設定する処理
     */
    protected void SetImageScale(Image image,float scale)
    {
        // Applies the same factor to x, y and z.
        image.gameObject.transform.localScale = Vector3.one * scale;
    }

    /*
     * UIImageの scaleの値を変化させながら別の値へ設定する処理 
     */
    protected void SetImageScaleTo(Image image, float scale, float time)
    {
        // ImageScaleiTween holds one image at a time, and every onUpdate from any running tween
        // scales whichever image was stored last. iTween tweens a plain float from the current x
        // scale to the target and calls SetImageScaleiTween by name on each update.
        ImageScaleiTween = image;
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", image.transform.localScale.x,
            "to", scale,
            "time", time,
            "onUpdate", "SetImageScaleiTween"
        ));
    }
    protected void SetImageScaleiTween(float scale)
    {
        // Does nothing until an image has been stored by SetImageScaleTo.
        if (ImageScaleiTween != null)
        {
            ImageScaleiTween.gameObject.transform.localScale = UnityEngine.Vector3.one * scale;
        }
    }

    /*
     * UiImageの transの色Alpha値を変更する処理 
     */
    protected void SetImageAlpha(Image image, float alpha)
    {
        // Keeps the red, green and blue channels and replaces only alpha.
        image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
    }

    /**************************** 
      * UIController初期化処理群
     ****************************/
    private void CreateTapScoreEffect(Image image, ScoreResult score, LiveDefine.TapSeCategory category, bool isWaza = false, float arrowRotZ = 0f , bool isAudienceYoukai = false)
    {
        // With a null image nothing happens at all, including the tap sound.
        if (image != null)
        {
            CreateTapScoreEffect(image.gameObject, score, category, isWaza, arrowRotZ ,isAudienceYoukai);
        }
    }

    private void CreateTapScoreEffect(GameObject obj, ScoreResult score, LiveDefine.TapSeCategory category, bool isWaza, float arrowRotZ , bool isAudienceYoukai)
    {
        // 音出す
        if (category != LiveDefine.TapSeCategory.None)
        {
            // The tap sound is played only when a category is given, chosen from the category and
            // the score, and SetSeReqEnd follows each play.
            PlaySeTapScore(score, GetTapSeSpecified(category, score));
            SetSeReqEnd();
        }


        if (obj != null)
        {
            TapScoreController controller;
            // A pooled controller is taken from TapScoreEffectsManager when it exists; otherwise
            // the TapScore template is cloned.
            if (TapScoreEffectsManager != null)
            {
                controller = TapScoreEffectsManager.GetTapScoreController<TapScoreController>();
            }
            else
            {
                controller = GetInstantiatedGoPrefabClass<TapScoreController>(PrefabsForCloneNum.TapScore);
            }
            controller.transform.SetParent(MainDrawCanvas.transform);

            GameObject sweat = null;
            // The sweat effect is cloned only in a normal live, using the appeal variant for
            // techniques; attack mode passes null instead.
            if (IsLiveNormal())
            {
                var number = !isWaza ? EffectsForCloneNum.TapScore : EffectsForCloneNum.TapScoreAppeal;
                sweat = Instantiate(GetInstantiateGoEffect(number));
            }
            controller.Create(obj, score, sweat, SpriteScores, isWaza , IsLiveAttackMode(), arrowRotZ , isAudienceYoukai , IsGuestBoss);
        }
    }

    private void CreateTapScoreManyPosEffect(string prefab, Image image, ScoreResult score, int count, LiveDefine.TapSeCategory category)
    {
        // 音出す
        PlaySeTapScore(score, GetTapSeSpecified(category, score));

        if (image != null)
        {
            // Unlike the other factories, this prefab is loaded from Resources by its path on
            // every call, and the sound above plays even when image is null.
            TapScoreManyPosController controller = Instantiate(Resources.Load<TapScoreManyPosController>(prefab));
            controller.transform.SetParent(MainDrawCanvas.transform);
            controller.Create(image, score, count);
        }
    }



    /*
     * リングの出現時間関係を楽曲ごとに決める処理
     */
    private void InitTapTimmingTime()
    {
        // リングの表示時間
        ButtonAppearTime = MusicDatabase.GetTapActiveIntervalFromID(CurrentBgmNumber);

        // リングが円の中に入ってくるまでの時間を決める,遅い楽曲に関しては少し300以下について足す(0.0002/msぐらい)
        float CircleInTimeAjust = CircleInTimePercentage;
        // Slow songs get a larger share of their appear time for the ring to move in. As an
        // example, if ButtonAppearTime were 1000, CircleInTimePercentageAdjust 300 and
        // CircleInTimePercentage 0.5, the factor becomes 0.5 + (1000 - 300) * 0.0002 = 0.64.
        if (CircleInTimePercentageAdjust < ButtonAppearTime)
        {
            CircleInTimeAjust = CircleInTimeAjust + (ButtonAppearTime - CircleInTimePercentageAdjust)*0.0002f;
        }

        // Continuing the example, CircleInTime = 1000 * 0.64 * 0.001 = 0.64.
        CircleInTime = ButtonAppearTime * CircleInTimeAjust * 0.001f;
        // Scaled back up by 1000 and by LongTapEventTimeAdjustArea, then truncated by the cast to
        // long; for the example with an area of 0.5 that is 320.
        LongTapEventTimeAdjust = (long)(CircleInTime * 1000f * LongTapEventTimeAdjustArea);

    }


    /*
     * タップ作成処理統合 
     */
    protected  GameObject CreateTapEffect(int tagNum , bool isSameTime ,bool isWaza = false,bool isAttackModeAppealWaza = false,bool isAudienceYoukai = false)
    {

        TapEffectController controller;
        if (TapEffectsManager != null)
        {
            // Taken from the pool manager when present, otherwise cloned; either way it is
            // registered under tagNum by SetTapEffectController before use.
            controller = TapEffectsManager.GetTapEffectController<TapEffectController>();
        }
        else
        {
            controller = GetInstantiatedGoPrefabClass<TapEffectController>(PrefabsForCloneNum.Tap);
        }
        SetTapEffectController(tagNum, controller);

        //UIControllerに渡す画面表示UIをまとめる
        controller.transform.SetParent(MainDrawCanvas.transform);
        Image imgBase = ImageTapBases[tagNum];
        // Later checks win: audience youkai rings override appeal-technique rings, which override
        // the default blue rings for a guest boss or red rings otherwise.
        Sprite[] sprRings = IsGuestBoss   ? SpriteBlueRings : SpriteRedRings ;
        if (isAttackModeAppealWaza)       sprRings = SpriteAttackModeAppealRings;
        if (isAudienceYoukai)             sprRings = SpriteAttackModeAudienceRings;

        //タップ一つ分の作成

        controller.Create(imgBase, sprRings, sprRings, SpriteAppearRings , null ,
           isSameTime, ButtonAppearTime,CircleInTime,
            Singleton<GameManager>.Instance.IsButtonStartScaling, isWaza);

        // Returns the controller's GameObject so the caller can track the note it created.
        return controller.gameObject;
    }

    /*
     * アタックObj作成処理　統合
     */
    protected  GameObject CreateTapEffectAtkObj(int tagNum) {

        TapEffectController controller;
        if (TapEffectsManager != null)
        {
            controller = TapEffectsManager.GetTapEffectController<TapEffectController>();
        }
        else
        {
            controller = GetInstantiatedGoPrefabClass<TapEffectController>(PrefabsForCloneNum.Tap);
        }
        SetTapEffectController(tagNum, controller);

        //UIControllerに渡す画面表示UIをまとめる
        controller.transform.SetParent(MainDrawCanvas.transform);
        Image imgBase = ImageTapBases[tagNum];
        // The attack-object rings fill all three ring slots, and the note is always created as
        // neither simultaneous nor a technique.
        Sprite[] sprRings = SpriteAtkObjRings;

        //タップ一つ分の作成

        controller.Create(imgBase, sprRings, sprRings, sprRings, null,
            false, ButtonAppearTime,CircleInTime,
            Singleton<GameManager>.Instance.IsButtonStartScaling, false);

        return controller.gameObject;
    }

     /*
     * Long作成処理統合 
     */
    protected  GameObject CreateLongTap(Image image, bool isSameTime, float tapTime = 0f)
    {

       GameObject go = null;

        // A null image yields null and no clone is made.
        if (image != null)
        {
            LongTapController longTap =
                GetInstantiatedGoPrefabClass<LongTapController>(PrefabsForCloneNum.LongTap);

            //UIControllerに渡す画面表示UIをまとめる
            longTap.gameObject.transform.SetParent(MainDrawCanvas.transform);
            // A guest boss gets the boss long-ring set, other lives the yellow long rings.
            longTap.Create(image, !IsGuestBoss ? SpriteLongRings : SpriteLongRingsBoss, SpriteBlueRings, CircleInTime, isSameTime, IsGuestBoss, tapTime);
            go = longTap.gameObject;
        }

        return go;
    }

    /*
     * Many作成処理統合 
     */
    protected  GameObject CreateManyTap(Image image,Image countImage, float tapTime = 0f)
    {
        GameObject go = null;

        if (image != null)
        {
            ManyTapController manyCreate =
                GetInstantiatedGoPrefabClass<ManyTapController>(PrefabsForCloneNum.ManyTap);

            //UIControllerに渡す画面表示UIをまとめる
            manyCreate.gameObject.transform.SetParent(MainDrawCanvas.transform);
            // Uses SpriteManyRings, which RestartUIAtlasLoad fills only outside attack mode.
            manyCreate.Create(image, countImage, SpriteManyRings, CircleInTime,tapTime);
            go = manyCreate.gameObject;
        }

        return go;
    }

    /*
     * Flick作成処理統合 
     */
    protected  GameObject CreateFlick(Image image, Image baseCircle, Sprite[] spriteNumbers, Sprite spriteNavi, bool isSameTime, float tapTime = 0f)
    {
        GameObject go = null;

        if (image != null)
        {
            FlickController flick =
                GetInstantiatedGoPrefabClass<FlickController>(PrefabsForCloneNum.Flick);

            //UIControllerに渡す画面表示UIをまとめる
            flick.gameObject.transform.SetParent(MainDrawCanvas.transform);
            // SpriteFlickRings comes from the normal blue atlas outside attack mode and from the
            // attack-mode flick rings for a guest boss.
            flick.Create(image, baseCircle, spriteNumbers, spriteNavi, SpriteFlickRings, SpriteBlueRings,CircleInTime, Singleton<GameManager>.Instance.IsButtonStartScaling, isSameTime, IsLiveAttackMode(), tapTime);
            go = flick.gameObject;
        }

        return go;
    }

    /*
     * バー作成処理統合 
     */
    private GameObject CreateButtonBar(Vector3 pos1, Vector3 pos2, long inTime, long outTime, float radius)
    {

        GameObject go = null;

        float distance = Vector3.Distance(pos1, pos2);
        // No bar is made when the two rings are too close: with radius 50 and
        // ButtonBarInvalidDistance 20 the centres must be at least 120 apart, and null is returned
        // otherwise.
        if (distance >= (radius * 2 + ButtonBarInvalidDistance))
        {
            ButtonBarController controller =
                GetInstantiatedGoPrefabClass<ButtonBarController>(PrefabsForCloneNum.ButtonBarBase);
            controller.transform.SetParent(NoteUIRootObj.transform);

            //ゲームObjが重なった時に拡大表示に映るので一番下にもってっておく
            controller.gameObject.transform.SetSiblingIndex(0);

            // GetAim gives the angle in degrees, converted to radians below for Math.Sin and
            // Math.Cos.
            float aim = GetAim(pos1, pos2);

            //半径分 pos1,pos2を内側に近付ける
            double kakudo = ((aim) * Math.PI) / 180;
            double sinTheta = Math.Sin(kakudo);
            double cosTheta = Math.Cos(kakudo);

            double sinRadius = sinTheta * radius;
            double cosRadius = cosTheta * radius;

            Vector3 radiusTouchPos = new Vector3((float)cosRadius, (float)sinRadius, 0);
            // Moves pos1 one radius forward and pos2 one radius back along that angle, so when the
            // angle points from pos1 to pos2 the bar starts and ends at the ring edges rather than
            // the centres.
            pos1 += radiusTouchPos;
            pos2 -= radiusTouchPos;

            // The length is measured again after the shift; for centres 300 apart with radius 50
            // along that direction it becomes 200.
            distance = Vector3.Distance(pos1, pos2);
            controller.Create(pos1 ,distance,aim, inTime , outTime);
            go = controller.gameObject;
        }
        return go;
    }

    /*
     * タップがフリックだった時のボタンバー用中心位置を取得 
     */
    private Vector3 GetButtonBarPos(int tag)
    {
        Vector3 middlePos = ImageTapBases[tag].transform.localPosition;
        // For a flick note the bar targets a point FlickRingDistance away from the base along its
        // z rotation, not the base's own position.
        if (IsTagFlick(tag))
        {
            float offsetX = 0f;
            float offsetY = 0f;

            Vector3 angle = ImageTapBases[tag].transform.localEulerAngles;
            float aimRad = angle.z * Mathf.Deg2Rad;
            offsetX = Mathf.Cos(aimRad) * FlickRingDistance;
            offsetY = Mathf.Sin(aimRad) * FlickRingDistance;

            middlePos.x += offsetX;
            middlePos.y += offsetY;
        }
        return middlePos;
    }

    /*
     * エフェクトクローン処理統合 (汗)
     */
    protected GameObject CreateEffectClone(GameObject cloneGo, GameObject parent, Vector3 pos, bool isClone, float addPosZ = 0f)
    {
        GameObject go;

        // With isClone false the passed object itself is reparented and moved instead of a copy.
        if (isClone)
        {
            go = Instantiate(cloneGo);
        }
        else
        {
            go = cloneGo;
        }

        //UIControllerに渡す画面表示UIをまとめる
        go.transform.parent = parent.transform;
        // Setting the parent through the transform.parent property keeps the world transform, so
        // scale, position and rotation are reset to local values right after.
        go.transform.localScale = Vector3.one;

        Vector3 wpos = go.transform.localPosition;
        // The given pos replaces the current local position, with addPosZ added only to z.
        wpos = pos;
        wpos.z += addPosZ;

        go.transform.localPosition = wpos;
        go.transform.localRotation = Quaternion.identity;

        return go;
    }

    protected GameObject CreateEffectClone(GameObject cloneGo, Transform parent)
    {
        GameObject go;

        go = Instantiate(cloneGo);
        // This overload leaves the clone unparented and gives it the parent's local position as
        // its own.
        go.transform.localPosition = parent.transform.localPosition;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(1f, 1f, 1f);

        return go;
    }

    protected T GetInstantiatedGoPrefabClass<T>(PrefabsForCloneNum number, bool isClone = true)
    {
        var tClass = default(T); ;

        // A null template slot returns default(T), null for a component type, so callers such as
        // CreateScoreOnce check the result.
        if (InstantiatedPrefabs[(int) number] != null)
        {
            GameObject go;
            if (!isClone)
            {
                go = InstantiatedPrefabs[(int)number];
            }
            else
            {
                go = Instantiate(InstantiatedPrefabs[(int)number]);
            }
            tClass = go.GetComponent<T>();

        }

        return tClass;
    }

    protected GameObject GetInstantiateGoEffect(EffectsForCloneNum number)
    {
        // Returns the stored effect object itself; callers such as CreateTapScoreEffect clone it
        // with Instantiate.
        return InstantiatedEffects[(int) number];
    }


    /**
    * 初回の変身が5秒以上のフリーズが出るので先に一度クローンした物を表示する処理
    */
    private void PlayRestartInstantiatedPrefabs()
    {
        // Templates and effects are deactivated first, so clones made from them afterwards start
        // inactive, since Instantiate copies the template's active state.
        for (int i = 0; i < InstantiatedPrefabs.Count; ++i)
        {
            if (InstantiatedPrefabs[i] != null)
            {
                InstantiatedPrefabs[i].SetActive(false);
            }
        }

        for (int i = 0; i < InstantiatedEffects.Count; ++i)
        {
            if (InstantiatedEffects[i] != null)
            {
                InstantiatedEffects[i].SetActive(false);
            }
        }

        StartCoroutine(CoDrawOnceInstantiatedPrefab());
    }

    /*
     *  一度クローンを表示するコルーチン
     */
    private IEnumerator CoDrawOnceInstantiatedPrefab()
    {
        // A Tap clone is shown for exactly one frame and then hidden again, so it has been drawn
        // once before real notes appear.
        var controller = GetInstantiatedGoPrefabClass<TapEffectController>(PrefabsForCloneNum.Tap);
        controller.SetActive(true);
        yield return null;
        controller.SetActive(false);
    }

    /*
     *  指定したクローンを削除する処理
    */
    private void DestoryInstantiatedPrefabNumber(PrefabsForCloneNum prefabsForCloneNum)
    {
        int num = (int)prefabsForCloneNum;
        // Clearing the slot makes later GetInstantiatedGoPrefabClass calls for this number return
        // default(T) instead of cloning a destroyed object.
        if (InstantiatedPrefabs[num] != null)
        {
            Destroy(InstantiatedPrefabs[num]);
            InstantiatedPrefabs[num] = null;
        }
    }

    /*
     *  指定のtapBaseを一番上の表示にする処理
     */
    private void SetTapBaseAsFirstSibling(int tag)
    {
        //最初にくっつけなおしてる
        ImageTapBases[tag].gameObject.transform.SetAsFirstSibling();
    }

    /*
     *  指定のtapBaseを一番下の表示にする処理
     */
    private void SetTapBaseAsLastSibling(int tag)
    {
        //最後にくっつけなおしてる
        ImageTapBases[tag].gameObject.transform.SetAsLastSibling();
    }
}
