/// <summary>
/// リズムモードの被ダメージの計算
/// </summary>
public class LiveCalcReceiveDamageRhythm
{
    // リズムモードのダメージ計算の定数
    private readonly int DamageRhythmModeMin;// 最小のダメージ
    /// <summary>
    /// Computed once in Init. CalcDamageRhythmMode only returns it.
    /// </summary>
    private int DamageRhythmMode;
    private int MinimumMiss = 8;
    private int LevelCorrection = 2;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LiveCalcReceiveDamageRhythm()
    {
        // Resourceからダメージ計算系の定数を取得
        MinimumMiss = GameConstantDatabase.ToInt("ATTACK_DAMAGE_RHYTHM_MINIMUM_MISS");
        LevelCorrection = GameConstantDatabase.ToInt("ATTACK_DAMAGE_RHYTHM_LEVEL_CORRECTION");
    }

    /// <summary>
    /// Initを呼ぶと被ダメージが計算されます
    /// </summary>
    public void Init( int scoreRecommendLevel, UserYoukai[] userYoukais, Difficulty difficulty )
    {
        // 初期化毎に、編成内の妖怪のレベル合計を計算して、平均値を出す
        int youkaisLevel = 0;
        for ( int i = 0; i < userYoukais.Length; ++i ) youkaisLevel += userYoukais[i].level;
        // Integer division truncates the average. Levels 10 and 11 average to 10. An empty array
        // throws DivideByZeroException here.
        youkaisLevel /= userYoukais.Length;
        {
            // 難易度のdamageRate
            int difficultyDamageRate = GameConstantDatabase.ToInt( "ATTACK_DAMAGE_RHYTHM_LEVEL_DIFFICULTY_" + difficulty.ToString().ToUpper() );

            // ミス一回で受けるダメージ
            int MissDamage = MinimumMiss + ( 0 < ( youkaisLevel - scoreRecommendLevel ) ?
            ( youkaisLevel - scoreRecommendLevel ) / LevelCorrection : 0 ) + difficultyDamageRate;

            // ユニットのレベルに応じたアタックモードでの体力平均
            int AttackMaximumHp = GameConstantDatabase.ToInt( "RHYTHM_HP_AVERAGE_" + youkaisLevel );
            // For example, MinimumMiss 8, average level 20, recommend level 10, LevelCorrection 2
            // and difficulty rate 3 give 8 + 5 + 3 = 16. An HP average of 800 then gives 50.
            // Members below the recommended level add nothing. The HP key uses the truncated
            // average level, and the difficulty key uses the enum name in upper case.
            DamageRhythmMode = AttackMaximumHp /  MissDamage;
        }
    }

    /// <summary>
    /// リズムモードの被ダメージを計算
    /// </summary>
    public int CalcDamageRhythmMode()
    {
        // 初期化の際に計算済みの被ダメージを返す
        return DamageRhythmMode;
    }
}
