/*
 * Displays one result number as digit sprites, or as plain text when no digit images are assigned,
 * with an optional progress bar and new-record visuals. Init stores the target value, start value
 * and bar maximum, then shows the start value. StartCountUp only runs after Init; it launches a
 * coroutine that steps the display from the start value toward the target once per frame. It then
 * shows the exact target, sets IsCountUpFinish and calls the completion callback. SetNumber is the
 * shared display path for Init, each step and outside skips, and it fires the level callback every
 * time it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MasterData;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

/// <summary>
/// リザルト数値ベース
/// </summary>
public class LiveResultScoreBase : MonoBehaviour
{
    /// <summary>UI制御</summary>
    protected LiveResultController ResultController;

    /// <summary>数値スプライト：Image</summary>
    [SerializeField] protected List<Image> Numbers;

    /// <summary>数値マスク君：GameObject 0を表示用1をマスク君</summary>
    [SerializeField] List<GameObject> NumberMaskObjs;
    
    /// <summary>数値テキスト：1Text</summary>
    [SerializeField] private Text NumberText;

    /// <summary>プログレスバー</summary>
    [SerializeField] private UIProgressBar ProgressBar;

    /// <summary>現在のカテゴリー</summary>
    internal SpriteTextCategory CurrentCategory;

    /// <summary>最大値</summary>
    internal int CurrentNumberMax = -1;

    /// <summary>数値</summary>
    internal int CurrentNumber;

    /// <summary>開始数値</summary>
    internal int InitNumber;

    /// <summary>初期化したかどうか</summary>
    private bool IsInit = false;

    /// <summary>新記録？</summary>
    [SerializeField] Animator NewRecordAnim;

    /// <summary>
    /// Color is set to white only by ShowNewRecordImage; nothing in this class resets it.
    /// </summary>
    [SerializeField]
    /// <summary>新記録表示アニメ画像：Image</summary>
    private Image NewRecordAnimImage;

    /// <summary>カウントアップが終わったかどうか取得用</summary>
    public bool IsCountUpFinish { get; private set; }

    /// <summary>
    /// Invoked with no arguments at the end of every SetNumber call, so it runs on each count-up
    /// step as well as on Init and skips.
    /// </summary>
    public delegate void YoukaiTotalLevelCallBack();

    /// <summary>
    /// ゆうかいレベルはMAXかどうか
    /// </summary>
    public YoukaiTotalLevelCallBack YoukaiMaxLevelCallBack;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="controller">制御先</param>
    /// <param name="category">カテゴリー</param>
    /// <param name="number">数値</param>
    /// <param name="initNumber">カウントより前の数値</param>
    public void Init(LiveResultController controller, SpriteTextCategory category, int number, int initNumber = 0, int numberMax = -1, YoukaiTotalLevelCallBack youkaiTotalLevelCallBack = null)
    {
        ResultController = controller;
        CurrentCategory = category;
        CurrentNumber = number;
        InitNumber = initNumber;
        // A negative maximum (the default -1) turns off bar scaling: the bar is set to 0 here and
        // on every count step.
        CurrentNumberMax = numberMax;

        // SetNumber runs before YoukaiMaxLevelCallBack is replaced below, so during Init it
        // invokes the callback left by the previous Init, not the one passed in.
        SetNumber(initNumber);
        float bar = 0f;
        if (numberMax >= 0)
        {
            // Example: initNumber 20 with numberMax 149 gives a starting fill of about 0.134.
            bar = ((float)initNumber / (float)numberMax);
        }

        SetProgressBar(bar);

        // Cleared so callers polling IsCountUpFinish wait for the new count-up or a skip.
        IsCountUpFinish = false;
        YoukaiMaxLevelCallBack = youkaiTotalLevelCallBack;
        // Gate for StartCountUp; it is never reset, so a later StartCountUp uses whatever the
        // latest Init stored.
        IsInit = true;
    }

    /// <summary>
    /// カウントアップスタート
    /// </summary>
    /// <param name="countMax">最大カウント</param>
    /// <param name="callback">終わった時のコールバック</param>
    public void StartCountUp(int countMax, int addNumberMin, System.Action callback = null)
    {
        // Without a prior Init the count-up is refused with a warning, and the callback is not
        // called.
        if (!IsInit)
        {
            Debug.LogWarning("Warning:初期化されていません.");
            return;
        }
        StartCoroutine(CoCountUp(countMax, addNumberMin, callback));
    }

    /// <summary>
    /// カウントアップコルーチン
    /// </summary>
    /// <returns></returns>
    IEnumerator CoCountUp(int countMax, int addNumberMin, System.Action callback)
    {
        // The per-step increment is the integer share of the distance, raised to addNumberMin.
        // Example: target 250 and start 50 with countMax 10 give 20. A distance of 30 gives 3,
        // which is raised to 10 when addNumberMin is 10, so the target is reached in fewer steps.
        var addNumber = ((CurrentNumber - InitNumber) / countMax);
        if (addNumber < addNumberMin)
        {
            addNumber = addNumberMin;
        }

        // 数値を進める
        for (int i = 0; i < countMax; i++)
        {
            // Step i shows start + i*addNumber plus a random jitter. Unity's integer Random.Range
            // excludes its maximum, so with addNumber 20 and start 50, step 0 shows 60 to 69 and
            // step 9 shows 240 to 249.
            var countScore = ((i * addNumber) + UnityEngine.Random.Range(addNumber / 2, addNumber)) + InitNumber;

            // 目標値を超えていたら終了
            if (countScore > CurrentNumber)
            {
                // Leaving early means a value above the target is never shown; with distance 30
                // and increment 10, step 3 gives 35 to 39 and ends the loop.
                break;
            }

            // 目標値以下なら現在の数値を表示
            SetNumber(countScore);
            var amount = 0f;
            if (CurrentNumberMax >= 0)
            {
                // The bar uses the displayed step value against the stored maximum, so it rises
                // together with the digits.
                amount = ((float)countScore / (float)CurrentNumberMax);
            }
            SetProgressBar(amount);

            // No count-up sound is played when the target is zero or below.
            if (CurrentNumber > 0)
            {
                ResultController.PlaySe(SoundDefine.SeNumber.CountUp);
            }
            // One displayed step per frame.
            yield return 0;
        }

        // An extra frame separates the last stepped value from the final exact value.
        yield return 0;

        // 最後に目標の数値を代入
        SetNumber(CurrentNumber);
        if (CurrentNumber > 0)
        {
            ResultController.PlaySe(SoundDefine.SeNumber.CountUp);
        }

        // Set before the callback, so a callback that checks completion sees the count as
        // finished.
        IsCountUpFinish = true;
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 数値設定
    /// </summary>
    /// <param name="nowScore">数値</param>
    /// <param name="isSkipCountUp">強制的にカウントアップ完了扱いにする</param>
    public void SetNumber(int nowScore, bool isSkipCountUp = false)
    {
        // Digit images take priority; NumberText is used only when the Numbers list is missing or
        // empty.
        if (Numbers != null && 0 < Numbers.Count)
        {
            // Values are clamped to the largest number the digits can show: three images give 999,
            // so 1234 shows as 999.
            var maxScore = (int)Math.Pow(10, Numbers.Count) - 1;
            nowScore = Math.Min(nowScore, maxScore);

            var isShow = false;
            // Numbers[0] holds the ones digit and the last element holds the highest digit; the
            // loop walks from the highest digit down.
            for (var i = 0; i < Numbers.Count; i++)
            {
                // 最大桁ケツを基準
                var order = Numbers.Count - i;
                var num = (int)Math.Pow(10, order);
                var divideNum = num / 10;
                // Extracts one decimal digit: with three images and 45, order 3 gives (45 % 1000)
                // / 100 = 0, order 2 gives 4 and order 1 gives 5.
                var showNumber = (nowScore % num) / divideNum;
                var index = order - 1;

                // 前の桁(左側)を表示その次の桁まで
                if (isShow || showNumber > 0 || i == (Numbers.Count - 1))
                {
                    // Leading zeros are hidden, and every digit after the first nonzero one is
                    // shown even if it is zero. The ones digit is always shown, so a value of zero
                    // displays as 0.
                    Numbers[index].gameObject.SetActive(true);
                    // Mask objects are optional, but when any are assigned they are indexed in
                    // parallel with Numbers and need at least as many entries.
                    if (0 < NumberMaskObjs.Count)
                    {
                        NumberMaskObjs[index].gameObject.SetActive(false);
                    }
                    // The digit sprite comes from the atlas for CurrentCategory, so Init must have
                    // set the category first.
                    Numbers[index].sprite = AtlasDataManager.Instance.GetSpriteTextNumber(CurrentCategory, showNumber);

                    isShow = true;
                }
                // 余白とする
                else
                {
                    // Hidden leading positions show their mask object instead, when masks exist.
                    Numbers[index].gameObject.SetActive(false);
                    if (0 < NumberMaskObjs.Count)
                    {
                        NumberMaskObjs[index].gameObject.SetActive(true);
                    }
                }
            }

            if (NumberText != null)
            {
                NumberText.gameObject.SetActive(false);
            }
        }
        else if (NumberText != null)
        {
            NumberText.gameObject.SetActive(true);
            // The text path shows the raw value without the digit clamp.
            NumberText.text = nowScore.ToString();
        }

        // The skip flag can only set completion to true; it never clears it.
        if (isSkipCountUp)
        {
            IsCountUpFinish = true;
        }

        if (YoukaiMaxLevelCallBack != null)
        {
            YoukaiMaxLevelCallBack();
        }
    }

    /// <summary>
    /// プログレスバー設定
    /// </summary>
    /// <param name="fillAmount">プログレスバー量</param>
    private void SetProgressBar(float fillAmount)
    {
        // A missing bar is ignored, so screens without one still count.
        if (ProgressBar != null)
        {
            ProgressBar.FillAmount = fillAmount;
        }
    }

    /// <summary>
    /// 新記録表示・非表示アニメ
    /// </summary>
    /// <param name="isNewRecord"></param>
    public void SetNewRecordAnim(bool isNewRecord)
    {
        if (NewRecordAnim != null)
        {
            // Drives the Animator's IsNewRecord bool parameter, which the controller asset must
            // define.
            NewRecordAnim.SetBool("IsNewRecord", isNewRecord);
        }
    }

    /// <summary>
    /// 新記録画像を表示
    /// </summary>
    /// <param name="isNewRecord"></param>
    public void ShowNewRecordImage(bool isNewRecord)
    {
        // Only reveals the image; passing false leaves its current color unchanged.
        if ((NewRecordAnimImage != null) && isNewRecord)
        {
            NewRecordAnimImage.color = Color.white;
        }
    }
}
