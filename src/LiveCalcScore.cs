/// <summary>
/// スコアの計算
/// </summary>
public class LiveCalcScore
{
    /// <summary>
    /// Set by Init and read during CalcScore for ScoreParTap, the unit rates and the combo rate.
    /// </summary>
    private LiveCalcController CalcController;

    // リズムモード用の変数
    private float TapTimingRatePerfect = 1f;    // タップ判定が「Perfect」のときの倍率
    private float TapTimingRateGreat   = 1f;    // タップ判定が「Great」のときの倍率
    private float TapTimingRateGood    = 1f;    // タップ判定が「Good」のときの倍率
    private float TapTimingRateBad     = 1f;    // タップ判定が「Bad」のときの倍率

    private int UnitPerformance;                // 編成布陣
    private int UnitTechnique;                  // 編成技巧
    /// <summary>
    /// Divides the weighted stat sum in CalcScore, giving a per-member average. For example,
    /// ScoreParTap 2, a performance sum of 300, skill 1 and 3 members give 200 before the tap,
    /// coefficient, attribute, instrument and combo multipliers.
    /// </summary>
    private int UserYoukaiCount;                // 編成に妖怪の数
    private UserYoukai[] UserYoukais;

    // スコア計算に使用するパラメーター
    private float ScoreRhythmModeA = 1f;       // スコア（リズム）係数A

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LiveCalcScore()
    {
        // タップ判定のレートを定数テーブルから取得
        TapTimingRatePerfect = GameConstantDatabase.ToFloat("RHYTHM_TAP_TIMING_RATE_PERFECT");
        TapTimingRateGreat   = GameConstantDatabase.ToFloat("RHYTHM_TAP_TIMING_RATE_GREAT");
        TapTimingRateGood    = GameConstantDatabase.ToFloat("RHYTHM_TAP_TIMING_RATE_GOOD");
        TapTimingRateBad     = GameConstantDatabase.ToFloat("RHYTHM_TAP_TIMING_RATE_BAD");

        // リズムモードのスコア計算に使用する定数値を、定数テーブルから取得
        ScoreRhythmModeA = GameConstantDatabase.ToFloat("RHYTHM_SCORE_RHYTHM_MODE_A");
    }

    /// <summary>
    /// 初期化の際は必ず呼んでください。　UserYoukar youkaiID, perfomance, techniqueは必ずセットしてください
    /// </summary>
    public void Init( LiveCalcController controller, UserYoukai[] userYoukais )
    {
        CalcController = controller;

        // ユニットの専用性能、ユニットの専用技巧を取得
        UnitPerformance = 0;
        UnitTechnique   = 0;
        UserYoukaiCount = userYoukais.Length;

        for (int i = 0; i < UserYoukaiCount; ++i)
        {
            UnitPerformance += userYoukais[i].performance;
            UnitTechnique   += userYoukais[i].technique;
        }
        // Stores the caller's array reference, not a copy. Appeal lookups index into it later.
        UserYoukais = userYoukais;
    }

    /// <summary>
    /// スコアを計算
    /// </summary>
    public int CalcScore( bool noteNormal, MusicGameBase.ScoreResult scoreResult, int combo, float skill, int arrayYoukaiIndex, bool isAppeal )
    {
        // スコアの計算
        var score = CalcController.GetScoreParTap() * ( GetNoteNormal( noteNormal ) * UnitPerformance * skill + GetNoteSpecial( noteNormal ) * UnitTechnique * skill) / UserYoukaiCount *
                    GetTapTimingRate( scoreResult ) * ScoreRhythmModeA * CalcController.GetUnitMusicalAttributeRate() *
                    CalcController.GetUnitMusicalInstrumentRate() * CalcController.GetComboRate( combo );

        // C(Combo)A(Appeal)のスコア
        if ( isAppeal ) {
            // arrayYoukaiIndex indexes the array passed to Init and is only read when isAppeal is
            // true.
            UserYoukai currentYoukai =  UserYoukais[arrayYoukaiIndex];
            MasterData.Youkai Youkai = Database<MasterData.Youkai>.Get(currentYoukai.youkai_id);
            MasterData.YoukaiAppealParameter youkaiAppealParameter = YoukaiAppealParameterDatabase.GetYoukaiAppealIdAndLevel(Youkai.YoukaiAppealId(), currentYoukai.appeal_level);
            // The appeal parameter is a percentage. A value of 150 multiplies the score by 1.5.
            score *= youkaiAppealParameter.RhythmFunctionParameter() / 100.0f;
        }

        // スコアを整数にする
        int ScoreCYA = (int)score;

        // The cast truncates toward zero and no minimum is applied, so a score below 1 returns 0.
        return ScoreCYA;
    }

    /// <summary>
    /// ノーマルノーツの「1」を返す
    /// </summary>
    private int GetNoteNormal( bool noteNormal )
    {
        // Exactly one of this method and GetNoteSpecial returns 1. A normal note therefore scores
        // from UnitPerformance and any other note from UnitTechnique.
        return noteNormal ? 1 : 0;
    }

    /// <summary>
    /// スペシャルノーツの「1」を返す
    /// </summary>
    private int GetNoteSpecial( bool noteNormal )
    {
        return noteNormal ? 0 : 1;
    }

    /// <summary>
    /// タップタイミングのレートを取得
    /// </summary>
    /// <param name="scoreResult"></param>
    /// <returns></returns>
    private float GetTapTimingRate( MusicGameBase.ScoreResult scoreResult )
    {
        // タップタイミングに合わせて、レートを変更
        float rate = 1;
        // Results other than these four leave the rate at 1.
        if      ( scoreResult == MusicGameBase.ScoreResult.Perfect ) rate = TapTimingRatePerfect;
        else if ( scoreResult == MusicGameBase.ScoreResult.Great)    rate = TapTimingRateGreat;
        else if ( scoreResult == MusicGameBase.ScoreResult.Good )    rate = TapTimingRateGood;
        else if ( scoreResult == MusicGameBase.ScoreResult.Bad )     rate = TapTimingRateBad;
        return rate;
    }
}
