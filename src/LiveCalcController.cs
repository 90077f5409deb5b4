/// <summary>
/// ライブ演出の計算クラス
/// </summary>
public class LiveCalcController
{
    /// <summary>
    /// Holds the four calculators that the public Calc methods hand their work to. The constructor
    /// creates them, and Init sets each one up. LiveCalcScore and LiveCalcGivenDamage call back
    /// into this controller for ScoreParTap, the unit rates and the combo rate.
    /// </summary>
    private LiveCalcScore CurrentCalcScore;
    private LiveCalcGivenDamage CurrentCalcGivenDamage;
    private LiveCalcReceiveDamage CurrentCalcReceiveDamage;
    private LiveCalcReceiveDamageRhythm CurrentCalcReceiveDamageRhythm;

    // アタックモード用の変数
    internal static readonly float AttackDamageAdjust  = 2;
    /// <summary>
    /// LiveCalcGivenDamage.GetMyDealDamage reads both values. It divides performance by 2 and enemy
    /// defense by 4 before taking the difference.
    /// </summary>
    internal static readonly float DefenseDamageAdjust = 4;

    // リズムモード用の変数
    private float TapTimingRatePerfect = 1f;                // タップ判定が「Perfect」のときの倍率
    private float TapTimingRateGreat   = 1f;                // タップ判定が「Great」のときの倍率
    private float TapTimingRateGood    = 1f;                // タップ判定が「Good」のときの倍率
    private float TapTimingRateBad     = 1f;                // タップ判定が「Bad」のときの倍率

    /// <summary>
    /// The combo count is appended to this prefix to form a key. For example, combo 3 reads
    /// "RHYTHM_ATTACK_COMBO_RATE_3".
    /// </summary>
    private readonly string GameConstantComboKey = "RHYTHM_ATTACK_COMBO_RATE_";                    // 定数テーブルから引っ張るコンボKey
    /// <summary>
    /// The table stores combo rates as integers scaled by this divisor. A stored 12000 becomes a
    /// rate of 1.2.
    /// </summary>
    private readonly float ComboRateDivisionNumer = 10000;  // 定数テーブルから引っ張るコンボレートの除数
    private int ComboMax = 1;                               // 最大コンボ数
    private int ComboMin = 1;                               // 最小コンボ数
    /// <summary>
    /// Entry i holds the rate for combo ComboMin + i. GetComboRate relies on this offset when it
    /// indexes the array.
    /// </summary>
    private float[] ComboRates;                             // コンボ倍率の配列

    private int UnitPerformance;                            // 編成布陣
    private int UnitTechnique;                              // 編成技巧

    // 共通の計算に使用する曲の情報
    private float ScoreParTap;                              // スコア換算値
    /// <summary>
    /// Init computes ScoreParTap as recommend level times this coefficient, divided by the chart's
    /// note count.
    /// </summary>
    private float ScoreParTapA = 100f;                      // スコア換算係数A

    // スコア計算に使用するパラメーター
    private float ScoreRhythmModeA = 1f;                    // スコア（リズム）係数A

    /// <summary>
    /// Average over the unit of each member's attribute multiplier, truncated to two decimals. The
    /// instrument rate below is built the same way.
    /// </summary>
    private float UnitMusicalAttributeRate;                 // 編成中の曲属性合計倍率
    private readonly float MusicalAttributeBaseRate = 1f;   // 曲属性ベース倍率
    private float MusicalAttributeRate = 1f;                // 曲属性倍率

    private float UnitMusicalInstrumentRate;                // 編成中の楽器属性合計倍率
    private readonly float MusicalInstrumentBaseRate = 1f;  // 楽器属性ベース倍率
    private float MusicalInstrumentRate = 1f;               // 楽器属性倍率

    /// <summary>
    /// LiveCalcScore and LiveCalcGivenDamage read these getters at calculation time. The values
    /// they return are only meaningful after Init has run.
    /// </summary>
    internal float GetScoreParTap() => ScoreParTap;
    internal float GetUnitMusicalAttributeRate() => UnitMusicalAttributeRate;
    internal float GetUnitMusicalInstrumentRate() => UnitMusicalInstrumentRate;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LiveCalcController()
    {
        // タップ判定のレートを定数テーブルから取得
        TapTimingRatePerfect = GameConstantDatabase.ToFloat("RHYTHM_TAP_TIMING_RATE_PERFECT");
        TapTimingRateGreat   = GameConstantDatabase.ToFloat("RHYTHM_TAP_TIMING_RATE_GREAT");
        TapTimingRateGood    = GameConstantDatabase.ToFloat("RHYTHM_TAP_TIMING_RATE_GOOD");
        TapTimingRateBad     = GameConstantDatabase.ToFloat("RHYTHM_TAP_TIMING_RATE_BAD");

        // コンボ数による倍率の最大値と最小値を定数テーブルから取得
        ComboMin = GameConstantDatabase.ToInt("RHYTHM_ATTACK_COMBO_MIN");
        ComboMax = GameConstantDatabase.ToInt("RHYTHM_ATTACK_COMBO_MAX");

        // コンボに応じたコンボ倍率を定数テーブルから取得し、コンボ倍率の配列に格納
        ComboRates = new float[ComboMax];
        // The array has ComboMax entries starting at ComboMin, so the keys run from ComboMin to
        // ComboMin + ComboMax - 1. With ComboMin 1 and ComboMax 3, keys _1, _2 and _3 are read.
        for (int i = 0; i < ComboRates.Length; ++i)
        {
            // コンボ数
            int now_combo = ComboMin + i;
            int num = GameConstantDatabase.ToInt(GameConstantComboKey + now_combo.ToString());

            // The dividend is an int and the divisor a float, so the division is done in floating
            // point and keeps the fraction.
            ComboRates[i] = num / ComboRateDivisionNumer;
        }

        // スコア計算に使用する曲の定数値を、定数テーブルから取得
        ScoreParTapA  = GameConstantDatabase.ToFloat("RHYTHM_SCORE_PAR_TAP_A");

        // リズムモードのスコア計算に使用する定数値を、定数テーブルから取得
        ScoreRhythmModeA  = GameConstantDatabase.ToFloat("RHYTHM_SCORE_RHYTHM_MODE_A");

        // ユニット内の曲属性倍率の定数値を、定数テーブルから取得
        MusicalAttributeRate = GameConstantDatabase.ToFloat("RHYTHM_MUSICAL_ATTRIBUTE_RATE");

        // ユニット内の楽器属性倍率の定数値を、定数テーブルから取得
        MusicalInstrumentRate = GameConstantDatabase.ToFloat("RHYTHM_MUSICAL_INSTRUMENT_RATE");

        // それぞれの計算クラスのインスタンス化
        CurrentCalcScore               = new LiveCalcScore();
        // Each calculator loads its own constants in its constructor but has no song or unit data
        // until Init passes them in.
        CurrentCalcGivenDamage         = new LiveCalcGivenDamage();
        CurrentCalcReceiveDamage       = new LiveCalcReceiveDamage();
        CurrentCalcReceiveDamageRhythm = new LiveCalcReceiveDamageRhythm();
    }

    /// <summary>
    /// 初期化の際は必ず呼んでください。　UserYoukar youkaiID, perfomance, techniqueは必ずセットしてください
    /// </summary>
    /// <param name="code">使用する曲のコード</param>
    /// <param name="difficulty">使用する曲の難易度</param>
    /// <param name="userYoukais">編成中の妖怪の配列</param>
    /// <param name="isWeakcallback">敵が弱点を突いた時のコールバック</param>
    public void Init( int code, Difficulty difficulty, UserYoukai[] userYoukais, LiveCalcGivenDamage.OnIsWeakEvent isWeakcallback )
    {
        // ユニットの専用性能、ユニットの専用技巧を取得
        UnitPerformance = 0;
        UnitTechnique   = 0;
        // Sums every member's performance and technique. The array must be non-empty, because the
        // averages later in Init divide by its length.
        for (int i = 0; i < userYoukais.Length; ++i)
        {
            UnitPerformance += userYoukais[i].performance;
            UnitTechnique   += userYoukais[i].technique;
        }

        // 計算に使用する第四図鑑情報
        MasterData.Music       dataMusic       = Database<MasterData.Music>.Get(code);
        // The detail record is found through the music record's DetailId. The score record is
        // keyed by both song code and difficulty.
        MasterData.MusicDetail dataMusicDetail = Database<MasterData.MusicDetail>.Get( dataMusic.DetailId() );
        MasterData.MusicScore dataMusicScore   = MusicScoreDatabase.GetMusicIDAndDifficulty( code, difficulty );

        // スコア換算値計算に使用する第四図鑑情報
        int dataMusicScoreRecommendLevel = 1;
        int dataMusicScoreNoteCount      = 100;

        // 難易度毎のレコメンドレベルと、ノーツ数の取得
        dataMusicScoreRecommendLevel = dataMusicScore.Level();
        // Level and NoteCount feed ScoreParTap. The level is an int but ScoreParTapA is a float,
        // so the result keeps its fraction. For example, level 10, A 100 and 500 notes give 10 *
        // 100 / 500 = 2.
        dataMusicScoreNoteCount      = dataMusicScore.NoteCount();

        // スコア換算値の計算
        ScoreParTap = (dataMusicScoreRecommendLevel * ScoreParTapA) / dataMusicScoreNoteCount;
        // ユニット内の曲属性合計倍率を計算
        // 属性倍率とは、曲属性と自分の属性が一致していた時に加算する倍率
        float musicalAttributeRate = 0;
        // Each member adds MusicalAttributeRate when it matches and the base rate of 1 when it
        // does not. Dividing the sum by the member count then yields an average.
        float musicalInstrumentRate = 0;
        int youkaiCount = userYoukais.Length;

        for (int i = 0; i < youkaiCount; ++i )
        {
            MasterData.Youkai dataYoukai = Database<MasterData.Youkai>.Get( userYoukais[ i ].youkai_id);
            // A member's attribute is compared with the song's attribute from the detail record.
            if ( dataYoukai.YoukaiAttribute() == dataMusicDetail.SongAttribute() ) musicalAttributeRate += MusicalAttributeRate;
            else musicalAttributeRate += MusicalAttributeBaseRate;

            MasterData.InstrumentModel dataInstrumentModel = Database<MasterData.InstrumentModel>.Get( dataYoukai.InstrumentModelId());
            // Only the song's first recommended instrument is checked against the category of the
            // member's instrument model.
            if ( dataInstrumentModel.Category() == dataMusicDetail.RecommendationInstId1() ) musicalInstrumentRate += MusicalInstrumentRate;
            else musicalInstrumentRate += MusicalInstrumentBaseRate;
        }

        // スコア算出式の小数点以下の扱いを整数に近づける為に少数第二位以下を切り捨ての処理
        UnitMusicalAttributeRate  = CalcSecondDecimalPlace( musicalAttributeRate / youkaiCount );
        // Both averages are truncated to two decimals. For example, 3 members with a rate of 1.5
        // where two match give (1.5 + 1.5 + 1) / 3 = 1.333, which is stored as 1.33.
        UnitMusicalInstrumentRate = CalcSecondDecimalPlace( musicalInstrumentRate / youkaiCount );

        // 各計算クラスの初期化処理をセットで
        CurrentCalcScore.Init( this, userYoukais );

        // The weak callback stored here is invoked on every CalcScoreAttackMode call, so it must
        // not be null.
        CurrentCalcGivenDamage.Init( this, isWeakcallback );  // 与ダメージ

        CurrentCalcReceiveDamage.Init();  // 被ダメージ

        // Rhythm damage is computed once here. It uses RecommendLevel, a different accessor from
        // the Level used for ScoreParTap.
        CurrentCalcReceiveDamageRhythm.Init( dataMusicScore.RecommendLevel(), userYoukais, difficulty );  // ノーツ数 被ダメージ(リズム)
    }

    /// <summary>
    /// スコアを計算 リズムモードのスコアプレゼンの時に使います
    /// </summary>
    public int CalcScore(bool noteNormal ,MusicGameBase.ScoreResult scoreResult ,int combo, float skill, int arrayYoukaiIndex = 0, bool isAppeal = false )
    {
        // スコア計算を行うクラスに処理を委譲
        return CurrentCalcScore.CalcScore( noteNormal, scoreResult, combo, skill, arrayYoukaiIndex, isAppeal );
    }

    /// <summary>
    /// スコアを計算 アタックモードのダメージ計算の時に使います
    /// </summary>
    public int CalcScoreAttackMode(
    int combo,
    int youkaiID ,
    int youkaiPerformance,
    int instrumentCategory,
    MasterData.AudienceYoukai audienceYoukai,
    MasterData.AudienceYoukaiParameter audienceYoukaiParameter,
    float skillEffect,
    bool isTargetFront = false,
    bool isMyAppealZone = false)
    {
        // アタックモードのスコアを計算を行うクラスに処理を委譲
        return CurrentCalcGivenDamage.CalcScoreAttackMode( combo ,youkaiID, youkaiPerformance, instrumentCategory, audienceYoukai, audienceYoukaiParameter, skillEffect, isTargetFront, isMyAppealZone );
    }

    /// <summary>
    /// アタックモードのチーム全体の被ダメージを計算
    /// </summary>
    /// <returns></returns>
    public int CalcEnemyDamageAttackMode(int youkaiDefense, int audienceYoukaiAttack )
    {
        // アタックモードの被ダメージ計算を行うクラスに処理を委譲
        return CurrentCalcReceiveDamage.CalcEnemyDamageAttackMode( youkaiDefense, audienceYoukaiAttack );
    }

    /// <summary>
    /// リズムモードの被ダメージを計算
    /// </summary>
    /// <returns></returns>
    public int CalcDamageRhythmMode()
    {
        // リズムモードの被ダメージ計算を行うクラスに処理を委譲
        return CurrentCalcReceiveDamageRhythm.CalcDamageRhythmMode();
    }

    /// <summary>
    /// 小数点切り捨て
    /// </summary>
    private float CalcSecondDecimalPlace( float num )
    {
        // The cast to int drops the fraction toward zero. For example, 1.337 becomes 133, and then
        // 1.33.
        int res        = (int)(num * 100 );
        float res_last = res / 100f;
        return res_last;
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
        // Any result other than these four keeps the neutral rate of 1.
        if      ( scoreResult == MusicGameBase.ScoreResult.Perfect ) rate = TapTimingRatePerfect;
        else if ( scoreResult == MusicGameBase.ScoreResult.Great)    rate = TapTimingRateGreat;
        else if ( scoreResult == MusicGameBase.ScoreResult.Good )    rate = TapTimingRateGood;
        else if ( scoreResult == MusicGameBase.ScoreResult.Bad )     rate = TapTimingRateBad;
        return rate;
    }

    /// <summary>
    /// コンボでの加算スコアレートを取得
    /// </summary>
    internal float GetComboRate(int combo)
    {
        // コンボ数を加味したスコアの増加
        if ( ComboMin <= combo ) {
            // Combos past the maximum reuse the last table entry. With ComboMin 1 and ComboMax 50,
            // combo 80 is clamped to 50 and reads index 49.
            if ( combo > ComboMax ) combo = ComboMax;
            return ComboRates[ combo - ComboMin ];
        }
        // Combos below ComboMin get no bonus.
        return 1.0f;
    }
}
