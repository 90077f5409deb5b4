/// <summary>
/// 与ダメージの計算 アタックモードのスコアの計算も行います
/// </summary>
public class LiveCalcGivenDamage
{
    // 楽器属性合致の際にかかる倍率
    private readonly float TargetMusicalInstrumentBaseRate = 1f;
    /// <summary>
    /// Applies when the attacker's instrument category equals the audience member's first favourite
    /// instrument. Otherwise the base rate of 1 applies.
    /// </summary>
    private float TargetMusicalInstrumentRate = 1f;

    // 妖怪属性合致の際にかかる倍率
    private readonly float TargetArtistBaseRate = 1f;
    private float TargetArtistRate = 1f;

    // 相手の正面にいる場合にかかる倍率
    private readonly float TargetPositionBaseRate = 1f;
    private float TargetPositionFrontRate = 1f;

    // 自分の位置がアピールゾーンにいた時にかかる倍率
    private readonly float MyPositionBaseRate = 1f;
    private float MyPositionAppealZoneRate = 1f;

    // 自分の布陣ステとかかる倍率を考慮し、敵の防御力のランダム値の範囲
    private float MyDealDamageRandomMin = 1f;
    private float MyDealDamageRandomMax = 1f;
    /// <summary>
    /// Multiplies the performance–defense difference in GetMyDealDamage, together with the random
    /// factor.
    /// </summary>
    private float MyDealDamageA = 1f;                   // 与えるダメージの係数

    // 最終的な与ダメージの計算の為の定数
    private readonly int MyDealDamageMin = 1;           // 最小のダメージ

    // Scoreクラスで細かい数値を加工するための計算式の値
    private float ScoreAttackModeA = 1f;                // アタックモードのスコア係数
    private readonly int ScoreAttackModeMin = 1;        // スコアの最小値

    /// <summary>
    /// Set by Init. CalcScoreAttackMode dereferences it, so Init must run before any calculation.
    /// </summary>
    private LiveCalcController CalcController;

    public delegate void OnIsWeakEvent( int youkaiID, bool isWeak);
    /// <summary>
    /// CalcScoreAttackMode invokes this with true or false on every call, so the listener hears
    /// about every hit.
    /// </summary>
    private OnIsWeakEvent IsWeakEvent;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LiveCalcGivenDamage()
    {
        // Resourceから属性や妖怪が一致していた時の倍率を取得
        TargetMusicalInstrumentRate = GameConstantDatabase.ToFloat("ATTACK_TARGET_MUSICAL_INSTRUMENT_RATE");
        TargetArtistRate = GameConstantDatabase.ToFloat("ATTACK_TARGET_ARTIST_RATE");
        TargetPositionFrontRate = GameConstantDatabase.ToFloat("ATTACK_TARGET_POSITION_FRONT_RATE");
        MyPositionAppealZoneRate = GameConstantDatabase.ToFloat("ATTACK_MY_POSITION_APPEAL_ZONE_RATE");

        MyDealDamageRandomMin = GameConstantDatabase.ToFloat("ATTACK_MY_DEAL_DAMAGE_RANDOM_MIN");
        MyDealDamageRandomMax = GameConstantDatabase.ToFloat("ATTACK_MY_DEAL_DAMAGE_RANDOM_MAX");
        MyDealDamageA         = GameConstantDatabase.ToFloat("ATTACK_MY_DEAL_DAMAGE_A");

        ScoreAttackModeA = GameConstantDatabase.ToFloat("ATTACK_SCORE_ATTACK_MODE_A");
    }

    /// <summary>
    /// 計算の前に呼んでください
    /// </summary>
    public void Init( LiveCalcController controller, OnIsWeakEvent isWeakcallback )
    {
        // 相手が弱点を突いたかのコールバック用
        CalcController = controller;
        IsWeakEvent    = isWeakcallback;
    }

    /// <summary>
    /// アタックモードのスコアのみを計算するときはこちら 敵妖怪の情報が変わるタイミングで呼び出して下さい
    /// </summary>
    public int CalcScoreAttackMode(
    int combo,
    int youkaiID,
    int youkaiPerformance,
    int instrumentCategory,
    MasterData.AudienceYoukai audienceYoukai,
    MasterData.AudienceYoukaiParameter audienceYoukaiParameter,
    float skillEffect,
    bool isTargetFront,
    bool isMyAppealZone )
    {
        // ダメージ値の計算
        float score = ( CalcController.GetScoreParTap() * 
                        GetTargetPositionRate( isTargetFront ) * 
                        GetTargetMusicalInstrumentRate( instrumentCategory, audienceYoukai ) *
                        GetTargetArtistRate( youkaiID, audienceYoukai ) *
                        GetMyPositionRate( isMyAppealZone ) *
                        GetMyDealDamage( youkaiPerformance, (int)(audienceYoukaiParameter.Defense() * skillEffect ) ) / ScoreAttackModeA ) * CalcController.GetComboRate( combo );

        // CYA(Char Youkai Attributeの略)のスコア
        int ScoreCYA = (int)score;

        // 正面にいるか、楽器か妖怪が好みに一致していたら弱点を突いたことを通知
        if ( isTargetFront || GetTargetMusicalInstrumentRate( instrumentCategory ,audienceYoukai ) > 1 || GetTargetArtistRate( youkaiID, audienceYoukai ) > 1 ) {
            // A weakness is reported when the target is in front, or when either match rate is
            // above 1. A table rate of 1 or less is therefore never reported, even when the match
            // succeeds.
            IsWeakEvent( youkaiID, true );
        } else {
            IsWeakEvent( youkaiID, false );
        }

        // スコアの最小値を返す
        return ScoreCYA < ScoreAttackModeMin ? ScoreAttackModeMin : ScoreCYA;
    }

    /// <summary>
    /// 楽器属性一致時の倍率の概算をを取得
    /// </summary>
    private float GetTargetMusicalInstrumentRate(int instrumentCategory, MasterData.AudienceYoukai audienceYoukai )
    {
        float rate = TargetMusicalInstrumentBaseRate;
        // Only FavoriteInstrument1 is compared.
        if ( instrumentCategory == audienceYoukai.FavoriteInstrument1() ) {
            rate = TargetMusicalInstrumentRate;
        }
        return rate;
    }

    /// <summary>
    /// 属性一致時の倍率の概算を取得
    /// </summary>
    private float GetTargetArtistRate( int youkaiID, MasterData.AudienceYoukai audienceYoukai )
    {
        float rate = TargetArtistBaseRate;

        // 対象の図鑑番号と、好きな妖怪が一致していたら
        if ( youkaiID == audienceYoukai.FavoriteYoukai1() ||
            youkaiID == audienceYoukai.FavoriteYoukai2() ||
            youkaiID == audienceYoukai.FavoriteYoukai3() ) {
            // A match on any of the three favourite youkai IDs gives the same single rate. It does
            // not stack.
            rate = TargetArtistRate;
        }
        return rate;
    }

    /// <summary>
    /// 対象の場所が相手が前方かどうか確認
    /// </summary>
    private float GetTargetPositionRate( bool isFront )
    {
        // 前方にいたら正面の倍率を返す
        return isFront ? TargetPositionFrontRate : TargetPositionBaseRate;
    }

    /// <summary>
    /// 自分の場所がアピールゾーンかどうか確認
    /// </summary>
    private float GetMyPositionRate( bool isAppealZone )
    {
        // アピールゾーンならば倍率を返す
        return isAppealZone ? MyPositionAppealZoneRate : MyPositionBaseRate;
    }

    /// <summary>
    /// 与ダメージの取得
    /// </summary>
    private int GetMyDealDamage(
        int artistInitialPerformance,
        int enemyArtistInitialDefense )
    {
        // 自分の妖怪の布陣パラメータと敵の防御力の差を取得
        float random    = UnityEngine.Random.Range( MyDealDamageRandomMin, MyDealDamageRandomMax );
        // The defense passed in has already been multiplied by skillEffect and truncated by the
        // caller. Unity's float Random.Range includes both ends. For example, performance 400,
        // defense 200, A 1 and random 1 give (200 - 50) * 1 = 150. Performance 100 against defense
        // 400 gives -50, which is raised to 1.
        int damageValue = (int)( ( artistInitialPerformance / LiveCalcController.AttackDamageAdjust - enemyArtistInitialDefense / LiveCalcController.DefenseDamageAdjust ) * MyDealDamageA * random );

        // 与ダメージの最小値を返す
        return damageValue < MyDealDamageMin ? MyDealDamageMin : damageValue;
    }
}
