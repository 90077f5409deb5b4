/*
 * Drives a Unity panel that shows a youkai's level, max level and five stats, its experience
 * gauge, predicted values, and counts of stocked and selected experience balls. Init reads the
 * current and predicted youkai and the stock counts from ItemCatalogExpController and fills every
 * display. SetExpGauge with an added amount draws a preview gauge and stores the target bar rate
 * in NextExpBarValueRate. ExpCountUp is a coroutine that moves the gauge frame by frame from the
 * old youkai to the new one, passing through each gained level, and stops at that stored rate.
 * SetSkipExpCountUp raises a flag that the coroutine checks every frame so it can jump to the
 * final values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemCatalogExpView : MonoBehaviour
{

    /// <summary>
    /// Values are used as indexes into ParamterCountList and the two prediction lists, so the
    /// elements of those serialized arrays must follow this order.
    /// </summary>
    private enum ParamterType
    {
        Level,
        Technique,
        Performance,
        Hp,
        Agility,
        Def,
        /// <summary>
        /// Max equals six, the number of parameters before it.
        /// </summary>
        Max
    }
    /// <summary>
    /// Every entry is given the same max level value.
    /// </summary>
    [SerializeField]
    private TextNumberObject[] MaxLevelNumberList;
    [SerializeField]
    private TextNumberObject[] ParamterCountList;
    /// <summary>
    /// Entries are indexed by ParamterType and get the same value as the matching entry in
    /// PredictionParamterCountList.
    /// </summary>
    [SerializeField]
    private TextNumberObject[] PredictionParamterCountBaseList;
    [SerializeField]
    private TextNumberObject[] PredictionParamterCountList;
    [SerializeField]
    private Slider ExpGaugeSlider;
    /// <summary>
    /// Shows where the gauge will end after the pending experience is added, as a rate from 0 to 1
    /// within the predicted level.
    /// </summary>
    [SerializeField]
    private Slider PredictionExpGaugeSlider;
    [SerializeField]
    private TextNumberObject[] StockExpBallCountTextList;
    [SerializeField]
    private TextNumberObject[] SelectedExpBallCountTextList;
    /// <summary>
    /// Shown when a level-up is previewed or reached during the count-up, and hidden again by
    /// ExpCountUp.
    /// </summary>
    [SerializeField]
    private GameObject LevelUpMessageObj;

    /// <summary>
    /// 現在のレベル
    /// </summary>
    private int CurrentYoukaiLevel;

    /// <summary>
    /// 変化前の経験値バー値の割合
    /// </summary>
    private float PreExpBarValueRate = 0f;

    /// <summary>
    /// 変化付きの経験値バー値の割合
    /// </summary>
    private float NextExpBarValueRate = 0f;

    /// <summary>
    /// 経験値ゲージ+レベルで扱う各パラメタの数値の加算速度
    /// </summary>
    private readonly float ExpBarAddSpeed = 0.02f;

    /// <summary>
    /// 経験値数値カウント速度
    /// </summary>
    private float ExpBarAddSpeedScale = 1.0f;

    /// <summary>
    /// レベル変化で扱うメッセージの描画切り替え割合
    /// </summary>
    private readonly float FadeLevelUpIconRate = 0.3f;

    /// <summary>
    /// 経験値の増減前の待機時間
    /// </summary>
    private readonly float WaitExpBarMotionTime = 0.8f;

    /// <summary>
    /// このいょうかいの表示に使用するコントローラ
    /// </summary>
    private ItemCatalogExpController ItemCatalogExpController;

    /// <summary>
    /// マスク
    /// </summary>
    [SerializeField]
    private GameObject Mask;

    /// <summary>
    /// 画面スキップ時有効フラグ
    /// </summary>
    private bool IsSkipCountUpExp = false;

    /// <summary>
    /// スキップできる画面を覆うマスクオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject SkipExpCountUpTriggerObj;

    /// <summary>
    /// 経験値カウンタリング中フラグ
    /// </summary>
    public bool IsExpCountUp = false;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="itemCatalogExpController">このビューで利用するコントローラ</param>
    internal void Init(ItemCatalogExpController itemCatalogExpController)
    {
        // The controller must be stored first, because the calls below read its youkai and stock
        // counts.
        ItemCatalogExpController = itemCatalogExpController;
        SetSelectedYoukai(ItemCatalogExpController.CurrentYoukai, ItemCatalogExpController.PredictionYoukai);

        SetExpGauge(ItemCatalogExpController.CurrentYoukai, ItemCatalogExpController.PredictionYoukai);

        SetStockBallCount(ItemCatalogExpController.GetStockExpBallCountList());
        // Four zeros are passed, so SelectedExpBallCountTextList must hold no more than four
        // entries.
        SetSelectedExpBallCount(new int[4]);
        LevelUpMessageObj.SetActive(false);
    }

    /// <summary>
    /// 選択中ようかいステータス設定
    /// </summary>
    /// <param name="currentYoukai">現在ステータス値</param>
    /// <param name="predictionYoukai"> 変化後ステータス値</param>
    internal void SetSelectedYoukai(UserYoukai currentYoukai, UserYoukai predictionYoukai)
    {
        //最大レベル
        var master = Database<MasterData.Youkai>.Get(currentYoukai.youkai_id);
        // The max level comes from the parameter database for this youkai id, not from the user
        // data.
        int maxLevel = YoukaiParameterDatabase.GetLevelMax(currentYoukai.youkai_id);
        foreach (var imageObj in MaxLevelNumberList)
        {
            GameManager.Instance.SetNumber(imageObj.GetNumbers(), maxLevel, SpriteTextCategory.Exp);
            SetImageNativeSize(imageObj.GetNumbers());
        }

        //レベル
        GameManager.Instance.SetNumber(ParamterCountList[(int)ParamterType.Level].GetNumbers(), currentYoukai.level, SpriteTextCategory.Exp);
        // The native size is reset after each SetNumber so every digit image matches its new
        // sprite width.
        SetImageNativeSize(ParamterCountList[(int)ParamterType.Level].GetNumbers());

        //技
        GameManager.Instance.SetNumber(ParamterCountList[(int)ParamterType.Technique].GetNumbers(), currentYoukai.technique, SpriteTextCategory.Exp);
        SetImageNativeSize(ParamterCountList[(int)ParamterType.Technique].GetNumbers());

        //妖
        GameManager.Instance.SetNumber(ParamterCountList[(int)ParamterType.Performance].GetNumbers(), currentYoukai.performance, SpriteTextCategory.Exp);
        SetImageNativeSize(ParamterCountList[(int)ParamterType.Performance].GetNumbers());

        //体
        GameManager.Instance.SetNumber(ParamterCountList[(int)ParamterType.Hp].GetNumbers(), currentYoukai.hp, SpriteTextCategory.Exp);
        SetImageNativeSize(ParamterCountList[(int)ParamterType.Hp].GetNumbers());

        //速
        GameManager.Instance.SetNumber(ParamterCountList[(int)ParamterType.Agility].GetNumbers(), currentYoukai.agility, SpriteTextCategory.Exp);
        SetImageNativeSize(ParamterCountList[(int)ParamterType.Agility].GetNumbers());

        //防
        GameManager.Instance.SetNumber(ParamterCountList[(int)ParamterType.Def].GetNumbers(), currentYoukai.defense, SpriteTextCategory.Exp);
        SetImageNativeSize(ParamterCountList[(int)ParamterType.Def].GetNumbers());

        // 増加予想
        if (predictionYoukai != null)
        {
            // A null prediction, which ExpCountUp passes during level-ups, leaves the prediction
            // digits with their earlier values.
            SetPredictionStatusNum((int)ParamterType.Level, predictionYoukai.level);
            SetPredictionStatusNum((int)ParamterType.Technique, predictionYoukai.technique);
            SetPredictionStatusNum((int)ParamterType.Performance, predictionYoukai.performance);
            SetPredictionStatusNum((int)ParamterType.Hp, predictionYoukai.hp);
            SetPredictionStatusNum((int)ParamterType.Agility, predictionYoukai.agility);
            SetPredictionStatusNum((int)ParamterType.Def, predictionYoukai.defense);
        }
    }

    /// <summary>
    /// 増加予想ステータス数値設定
    /// </summary>
    /// <param name="index">パラメタの位置</param>
    /// <param name="value">表示する数値</param>
    private void SetPredictionStatusNum(int index, int value)
    {
        // Both prediction lists get the same number; only the layouts tied to them differ.
        GameManager.Instance.SetNumber(PredictionParamterCountBaseList[index].GetNumbers(), value, SpriteTextCategory.Exp);
        SetImageNativeSize(PredictionParamterCountBaseList[index].GetNumbers());
        GameManager.Instance.SetNumber(PredictionParamterCountList[index].GetNumbers(), value, SpriteTextCategory.Exp);
        SetImageNativeSize(PredictionParamterCountList[index].GetNumbers());
    }

    /// <summary>
    /// 経験値ゲージ設定
    /// </summary>
    /// <param name="userYoukai">ステータス値</param>
    /// <param name="predictionYoukai"> 変化後ステータス値</param>
    /// <param name="addExp">追加経験値</param>
    internal void SetExpGauge(UserYoukai userYoukai, UserYoukai predictionYoukai, int addExp = 0)
    {
        LevelUpMessageObj.SetActive(false);
        // Stays 0 when the youkai is at max level, so a maxed gauge is drawn empty.
        float gaugeValue = 0;
        PredictionExpGaugeSlider.value = 0;
        var master = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
        var nowStatus = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, userYoukai.level);
        // The current level's row and the next level's row give the experience range that fills
        // the bar.
        var nextStatus = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, userYoukai.level + 1);
        int levelMax = YoukaiParameterDatabase.GetLevelMax(userYoukai.youkai_id);

        // ゲージ長率;次LvのEXP - 現在のLvのEXP = ゲージ全体
        if (levelMax > userYoukai.level)
        {
            // The rate is exp within the level divided by the level's span. For example, if level
            // 5 starts at 100, level 6 starts at 200 and exp is 150, the rate is
            // (150-100)/(200-100) = 0.5.
            gaugeValue = ((float)(userYoukai.exp - nowStatus.Exp())) / ((float)(nextStatus.Exp() - nowStatus.Exp()));
        }
        ExpGaugeSlider.value = gaugeValue;
        // Kept as the starting rate of the bar before any change.
        PreExpBarValueRate = gaugeValue;

        // 経験値計算
        if (addExp > 0 && (predictionYoukai != null))
        {
            // Only a positive addExp with a prediction draws the preview gauge; otherwise the
            // prediction slider stays at 0 from the reset above.
            float predictionGaugeValue = 0;
            // The rate is measured within the predicted level, not the current one.
            var nowPredictionStatus = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, predictionYoukai.level);
            var nextPredictionStatus = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, predictionYoukai.level + 1);

            // ゲージ長率;次LvのEXP - 現在のLvのEXP = ゲージ全体
            if (levelMax > predictionYoukai.level)
            {
                predictionGaugeValue = ((float)(predictionYoukai.exp - nowPredictionStatus.Exp())) / ((float)(nextPredictionStatus.Exp() - nowPredictionStatus.Exp()));
                // This is the only place NextExpBarValueRate is written. If the predicted level is
                // max, it keeps its earlier value, while the slider shows 0.
                NextExpBarValueRate = predictionGaugeValue;
            }
            PredictionExpGaugeSlider.value = predictionGaugeValue;

            // レベルアップする場合
            if (predictionYoukai.level > userYoukai.level)
            {
                // When a level-up is predicted, the main bar is emptied so only the preview bar in
                // the new level is visible.
                ExpGaugeSlider.value = 0;
                LevelUpMessageObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 選択数表示
    /// </summary>
    /// <param name="selectedExpBallCountList">選択した経験値ボールの数</param>
    internal void SetSelectedExpBallCount(int[] selectedExpBallCountList)
    {
        // The loop runs over the text list's length, so the passed array must be at least that
        // long.
        for (int i = 0; i < SelectedExpBallCountTextList.Length; i++)
        {
            GameManager.Instance.SetNumber(SelectedExpBallCountTextList[i].GetNumbers(), selectedExpBallCountList[i], SpriteTextCategory.Exp);
            SetImageNativeSize(SelectedExpBallCountTextList[i].GetNumbers());
        }
    }

    /// <summary>
    /// 所有数数表示
    /// </summary>
    /// <param name="stockExpBallCountList">所持している経験値ボールの数</param>
    internal void SetStockBallCount(int[] stockExpBallCountList)
    {
        // The stock array must be at least as long as StockExpBallCountTextList.
        for (int i = 0; i < StockExpBallCountTextList.Length; i++)
        {
            GameManager.Instance.SetNumber(StockExpBallCountTextList[i].GetNumbers(), stockExpBallCountList[i], SpriteTextCategory.Exp);
            SetImageNativeSize(StockExpBallCountTextList[i].GetNumbers());
        }
    }

    /// <summary>
    /// 増減後の経験値ポイント数へアニメーション
    /// </summary>
    /// <param name="preYoukai">変化前のようかい</param>
    /// <param name="currentYoukai">変化後のようかい</param>
    internal IEnumerator ExpCountUp(UserYoukai preYoukai, UserYoukai currentYoukai, Action playCountUpSECallBack, Action playLevelUpSECallBack)
    {
        // IsExpCountUp lets callers see that the animation is running; Mask and the skip trigger
        // stay up until the end.
        IsExpCountUp = true;
        Mask.SetActive(true);
        SkipExpCountUpTriggerObj.SetActive(true);
        IsSkipCountUpExp = false;
        // Stats start at the old values, with the final values shown as the prediction.
        SetSelectedYoukai(preYoukai, currentYoukai);
        // The main bar starts at the old rate and the prediction bar is cleared.
        SetExpGauge(preYoukai, null, 0);
        PredictionExpGaugeSlider.value = 0;

        // Tracks the level currently shown while the bar passes through gained levels.
        CurrentYoukaiLevel = preYoukai.level;
        float addedExpCount = 0f;
        float addSpeedRate = 0f;
        MasterData.YoukaiParameter preYoukaiLevelParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(preYoukai.youkai_id, preYoukai.level);
        // This is the experience range of the shown level; it is refreshed on each level-up below.
        MasterData.YoukaiParameter preYoukaiNextLevelParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(preYoukai.youkai_id, preYoukai.level + 1);
        bool IsLevelUp = false;

        //レベルアップ分
        while (CurrentYoukaiLevel < currentYoukai.level)
        {
            // The count-up sound callback runs once per animated frame.
            playCountUpSECallBack();

            // 現在レベルと増減後レベル差
            int levelDiff = currentYoukai.level - CurrentYoukaiLevel;
            // バーの増加速度
            addSpeedRate = ExpBarAddSpeed * levelDiff * (1 + ((currentYoukai.exp - addedExpCount) / currentYoukai.exp) * ExpBarAddSpeedScale);
            // With two levels to go and nothing added yet, the step is 0.02*2*(1+1) = 0.08 of the
            // bar per frame. It shrinks toward 0.02 per remaining level as addedExpCount nears the
            // final exp.
            float currentRate = ExpGaugeSlider.value;
            ExpGaugeSlider.value += addSpeedRate;

            // 数値の増加速度
            if ((currentRate + addSpeedRate) <= 1)
            {
                // The experience count grows by the bar step times the level span, for example
                // 0.08*100 = 8. It is not added on the frame that overflows the bar, because it is
                // snapped below.
                addedExpCount += addSpeedRate * (preYoukaiNextLevelParameter.Exp() - preYoukaiLevelParameter.Exp());
            }

            // レベルが変わった場合
            if (ExpGaugeSlider.value >= ExpGaugeSlider.maxValue)
            {
                // Records that at least one level was passed, which selects the speed formula in
                // the second loop.
                IsLevelUp = true;
                // 端数の値を補完してから値を調整
                addedExpCount = preYoukaiNextLevelParameter.Exp();
                CurrentYoukaiLevel++;
                // The bar starts again from empty for the new level.
                ExpGaugeSlider.value = ExpGaugeSlider.minValue;
                // 次レベルの経験値を最新の値へ更新
                preYoukai = CreatTempYoukai(preYoukai, CurrentYoukaiLevel);
                preYoukaiLevelParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(preYoukai.youkai_id, preYoukai.level);
                preYoukaiNextLevelParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(preYoukai.youkai_id, preYoukai.level + 1);
                // The new stats are drawn without a prediction, so the prediction digits keep the
                // final values.
                SetSelectedYoukai(preYoukai, null);
                LevelUpMessageObj.SetActive(true);
                playLevelUpSECallBack();
            }
            // The level-up message stays visible until the bar passes 0.3 of the new level.
            if (ExpGaugeSlider.value >= FadeLevelUpIconRate)
            {
                LevelUpMessageObj.SetActive(false);
            }

            // Once the skip flag is set, the loop exits and the final values are applied after the
            // loops.
            if (IsSkipCountUpExp == false)
            {
                // 何も動作させない(1frame)
                yield return 0;
            }
            else
            {
                break;
            }
        }

        //レベル増減分
        MasterData.YoukaiParameter youkaiLevelParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(currentYoukai.youkai_id, currentYoukai.level);
        // At max level no next row is found, so the second loop does not run and the bar stays
        // where the first loop left it.
        MasterData.YoukaiParameter youkaiNextLevelParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(currentYoukai.youkai_id, currentYoukai.level + 1);

        // ゲージの値が増減後以上を超えたらゲージの動作停止
        while (youkaiNextLevelParameter != null && ExpGaugeSlider.value < NextExpBarValueRate)
        {
            // This loop fills the bar within the final level up to NextExpBarValueRate, the rate
            // from the last SetExpGauge call with addExp > 0.
            playCountUpSECallBack();
            // 残増減数値とまだ加算されてない増減数値の割合で加速度減衰
            if (IsLevelUp == true)
            {
                // After a level-up, the speed falls with the share of the final exp already
                // counted.
                addSpeedRate = ExpBarAddSpeed * (1 + ((currentYoukai.exp - addedExpCount) / currentYoukai.exp) * ExpBarAddSpeedScale);
            }
            else
            {
                // Without a level-up, the speed falls with the share of the gained exp (current
                // minus old) already counted, from 2x to 1x of 0.02 per frame.
                addSpeedRate = ExpBarAddSpeed * (1 + ((currentYoukai.exp - preYoukai.exp - addedExpCount) / (currentYoukai.exp - preYoukai.exp)) * ExpBarAddSpeedScale);
            }

            // The count grows by the bar step times the final level's experience span.
            addedExpCount += addSpeedRate * (youkaiNextLevelParameter.Exp() - youkaiLevelParameter.Exp());
            ExpGaugeSlider.value += addSpeedRate;

            // The bar is clamped so the last step cannot overshoot the target rate.
            if (ExpGaugeSlider.value > NextExpBarValueRate)
            {
                ExpGaugeSlider.value = NextExpBarValueRate;
            }

            if (IsSkipCountUpExp == false)
            {
                // 何も動作させない(1frame)
                yield return 0;
            }
            else
            {
                break;
            }
        }

        //スキップ時の処理(レベルアップも考慮して最終値をセット)
        if (IsSkipCountUpExp == true)
        {
            // Stats and gauge jump to the final youkai. Since addExp defaults to 0, no preview bar
            // is drawn.
            SetSelectedYoukai(currentYoukai, currentYoukai);
            SetExpGauge(currentYoukai, currentYoukai);
            // preYoukai holds the level reached before the skip, so the message and sound play
            // only if levels were still pending.
            if (currentYoukai.level > preYoukai.level)
            {
                LevelUpMessageObj.SetActive(true);
                playLevelUpSECallBack();
            }
            // Holds the final values on screen before the panel is unlocked.
            yield return new WaitForSeconds(WaitExpBarMotionTime);
        }

        // The skip trigger is hidden first, so SetSkipExpCountUp does nothing from here on.
        SkipExpCountUpTriggerObj.SetActive(false);
        LevelUpMessageObj.SetActive(false);
        // The shown level is synced to the final level whether or not the animation was skipped.
        CurrentYoukaiLevel = currentYoukai.level;
        //スキップじゃなければ待つ
        if (!IsSkipCountUpExp)
            yield return new WaitForSeconds(WaitExpBarMotionTime);
        // The mask is lifted and the flags are cleared only after the waits, so input stays
        // blocked for the whole sequence.
        Mask.SetActive(false);
        IsSkipCountUpExp = false;
        IsExpCountUp = false;
    }

    /// <summary>
    /// 強化アニメーション用の一時ようかい.レベルによるパラメタ-も再計算.保存はしていない
    /// </summary>
    /// <param name="preYoukai">元のよう怪</param>
    /// <param name="level">よう怪レベル</param>
    /// <returns>一時のよう怪情報</returns>
    private UserYoukai CreatTempYoukai(UserYoukai preYoukai, int level)
    {
        // Stats are filled from the database row for the given level, not carried over from the
        // youkai passed in.
        UserYoukai tmpYoukai = preYoukai;
        MasterData.YoukaiParameter parameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(preYoukai.youkai_id, level);
        tmpYoukai.level = level;
        tmpYoukai.technique = parameter.Technique();
        tmpYoukai.performance = parameter.Performance();
        tmpYoukai.hp = parameter.Hp();
        tmpYoukai.agility = parameter.Agility();
        tmpYoukai.defense = parameter.Defense();
        // Exp is set to the level's starting experience, so gauge rates for this youkai start at
        // 0.
        tmpYoukai.exp = parameter.Exp();
        return tmpYoukai;
    }

    /// <summary>
    /// 画像のサイズをリセット&  リストで与えられた画像全てにおこなう
    /// </summary>
    /// <param name="imageList">リセットしたい親の画像リスト配列</param>
    private void SetImageNativeSize(List<Image> imageList)
    {
        // Every image in the list is resized to its current sprite.
        foreach (var imageObj in imageList)
        {
            imageObj.SetNativeSize();
        }
    }

    /// <summary>
    /// スキップフラグON UnityのUIと発生順番の都合でUIからはできない
    /// </summary>
    internal void SetSkipExpCountUp()
    {
        // The flag can be raised only while the trigger object is shown and only once per
        // count-up. Hiding the trigger stops repeated taps.
        if (SkipExpCountUpTriggerObj.activeSelf && !IsSkipCountUpExp)
        {
            SkipExpCountUpTriggerObj.SetActive(false);
            IsSkipCountUpExp = true;
        }
    }
}
