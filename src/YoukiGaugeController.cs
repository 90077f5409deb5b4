/*
 * Drives a gauge of segments, each OneSoulPoint (25) points wide. SetPoint stores the target
 * CurrentPoint, and Update moves the displayed GaugePoint toward it, filling ImageOns from
 * GaugePoint. ImageOnGreens and segment scales follow CurrentPoint directly, and a looping
 * full-gauge effect shows at 100 points or more. The skill checks compare CurrentPoint with
 * NeededSoulCounts × 25. In the auto-attack appeal mode they instead cycle through the five slots,
 * letting each fire once per round.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// YoukiGaugeController.cs
/// 概要:アクションゲージコントローラー
/// @date 2017/4/18
/// </summary>
public class YoukiGaugeController : ControllerBase {

    #region SerializeField

    [SerializeField]
    private GameObject[] Gauges;


    [SerializeField]
    private Image[] ImageOns;

    [SerializeField]
    private Image[] ImageOnGreens;

    [SerializeField]
    private Image[] ImageFulls;

    #endregion
    #region variable

    private readonly float PercentAdd = 0.6f;
    private readonly float PercentSub = 3f;
    private readonly float PercentMax = 100.0f;

    private readonly float SoulScaleSmall = 0.8f;
    private readonly float SoulScaleBig = 1.2f;

    private readonly float OneSoulPoint = 25f;

    private float CurrentPoint = 0.0f;

    private float GaugePoint = 0.0f;

    /// <summary>
    /// Holds one required segment count per skill slot; SetNeededSoulCounts only accepts five
    /// entries.
    /// </summary>
    private int[] NeededSoulCounts = new int[5];

    #region ImageFoluみeffect

    [SerializeField]
    private AnimationCurve FullAlphaCurve;


    [SerializeField]
    private Animator PlusAnim;

    #endregion
    private float ImageFullAlphaTime = 0.0f;

    /// <summary>
    /// In the appeal mode, marks which of the five slots have fired this round.
    /// </summary>
    private bool[] IsWazaFires = new bool[5];

    #endregion

    internal void SetPlusAnim()
    {
        PlusAnim.SetTrigger("Start");
    }

    /// <summary>
    /// UIアクションゲージ更新
    /// </summary>
    void Update () {

        // The bar work runs only while the two values differ. The full-effect pulse below runs
        // every frame.
        if (CurrentPoint != GaugePoint)
        {
            float plusPoint = PercentAdd;
            // Rising moves up 0.6 per frame. A fall steps down 3 and is then clamped, e.g.
            // GaugePoint 60 with CurrentPoint 20 gives 57, which snaps to 20.
            if (CurrentPoint < GaugePoint)
            {
                plusPoint = -PercentSub;
            }
            
            GaugePoint += plusPoint;
            if (GaugePoint > CurrentPoint)
            {
                GaugePoint = CurrentPoint;
            }
            else if(GaugePoint < 0.0f)
            {
                GaugePoint = 0.0f;
            }
            float point = GaugePoint;

            
            for (var i = 0; i < ImageOns.Length; i++)
            {
                // Each segment takes its share of the points, e.g. 60 fills 2.4, 1.4, 0.4 and then
                // -0.6. Values go above 1 for passed segments and below 0 for later ones.
                SetImageFillAmount(ImageOns[i], (point / OneSoulPoint));
                point -= OneSoulPoint;
            }

            
            point = CurrentPoint;
            
            for (var i = 0; i < ImageOnGreens.Length; i++)
            {
                float fillAmount = point / OneSoulPoint;

                SetImageFillAmount(ImageOnGreens[i], fillAmount);
                // A completely filled segment is enlarged to 1.2; any other is set to 0.8. Gauges
                // must be at least as long as ImageOnGreens.
                if (fillAmount >= 1.0f)
                {
                    SetGoScale(Gauges[i], SoulScaleBig);
                }
                else
                {
                    SetGoScale(Gauges[i], SoulScaleSmall);
                }
                point -= OneSoulPoint;
            }
            SetActiveImageFulls(CurrentPoint >= PercentMax);
        }
        UpdateImageFulls();

    }

    internal void SetPoint(float point)
    {
        CurrentPoint = point;
    }

    internal void SetNeededSoulCounts(int[] neededSoulCounts)
    {
        if (NeededSoulCounts.Length == neededSoulCounts.Length)
        {
            // Stores the caller's array itself, not a copy. A wrong length is logged and the
            // previous counts are kept.
            NeededSoulCounts = neededSoulCounts;
        }
        else
        {
            Debug.LogError("Invalid neededSoulCounts Length = " + neededSoulCounts.Length);
        }
    }

    internal bool IsWazaFireable(int index)
    {
        // A zero count disables the slot in every mode.
        if (NeededSoulCounts[index] == 0)
        {
            return false;
        }
        bool ret = false;
        // Fireable once points cover the need, e.g. a count of 2 needs 50 points.
        if (index < NeededSoulCounts.Length && 
            GetNeededPoint(index) <= CurrentPoint)
        {
            ret = true;
        }
        // The appeal mode ignores points: any slot that has not fired this round is fireable, and
        // any fired slot is not.
        if (GameManager.Instance.AutoAtackModeAppealWaza)
        {
            if (IsWazaFires[index] == false)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
        }
        return ret;
    }
    internal void SetIsWazaFire(int index)
    {
        if (GameManager.Instance.AutoAtackModeAppealWaza)
        {
            IsWazaFires[index] = true;
            bool allFire = true;
            for (int i=0; i < IsWazaFires.Length; i++)
            {
                if (IsWazaFires[i] == false)
                {
                    allFire = false;
                    break;
                }
            }
            // Once all five have fired, every flag clears so the next round starts.
            if (allFire)
            {
                for (int i = 0; i < IsWazaFires.Length; i++)
                {
                    IsWazaFires[i] = false;
                }
            }
        }
    }

    internal float GetNeededPoint(int index)
    {
        // For example, a count of 3 needs 75 points.
        return NeededSoulCounts[index] * OneSoulPoint;
    }

    private void SetActiveImageFulls(bool isActive)
    {
        // The first full image stands for the whole set. The images toggle and the sound plays
        // only when the state changes, so reaching 100 repeatedly plays once.
        if (ImageFulls[0].gameObject.activeSelf != isActive)
        {
            SetActiveImages(ImageFulls, isActive);
            ImageFullAlphaTime = 0.0f;
            if (isActive)
            {
                SoundManager.Instance.PlaySe(SoundDefine.SeNameYoukiGaugeFull);
            }
        }
    }

    private void UpdateImageFulls()
    {
        if (ImageFulls[0].gameObject.activeSelf)
        {
            ImageFullAlphaTime += Time.deltaTime;
            // Taking the time modulo 1 loops the curve every second, e.g. 2.3 s evaluates at 0.3.
            float alpha = FullAlphaCurve.Evaluate(ImageFullAlphaTime%1.0f);

            for(var i = 0; i < ImageFulls.Length; i++)
            {
                SetImageAlpha(ImageFulls[i], alpha);
            }
        }
    }
}
