/// <summary>
/// アタックモードの被ダメージの計算
/// </summary>
public class LiveCalcReceiveDamage
{
    // 敵からのダメージのランダムの上限と下限の間の範囲と係数
    private float EnemyDamageAttackModeRandomMin = 1f;
    private float EnemyDamageAttackModeRandomMax = 1f;
    /// <summary>
    /// The constructor overwrites the defaults here, and the correction values below, with table
    /// values.
    /// </summary>
    private float EnemyDamageAttackModeA = 1f;

    // 敵からのダメージの計算の除算の為の定数
    private readonly int EnemyDamageAttackModeMin = 1; // 最小のダメージ
    private float EnemyDamageAttackCorrectionValue1 = 10.0f;
    private float EnemyDamageAttackCorrectionValue2 = 50.0f;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LiveCalcReceiveDamage()
    {
        // Resourceからダメージ計算系の定数を取得
        EnemyDamageAttackModeRandomMin = GameConstantDatabase.ToFloat("ATTACK_ENEMY_DAMAGE_ATTACK_RANDOM_MIN");
        EnemyDamageAttackModeRandomMax = GameConstantDatabase.ToFloat("ATTACK_ENEMY_DAMAGE_ATTACK_RANDOM_MAX");
        EnemyDamageAttackModeA = GameConstantDatabase.ToFloat("ATTACK_ENEMY_DAMAGE_ATTACK_MODE_A");
        EnemyDamageAttackCorrectionValue1 = GameConstantDatabase.ToFloat("ATTACK_ENEMY_DAMAGE_ATTACK_CORRECTION_VALUE_1");
        EnemyDamageAttackCorrectionValue2 = GameConstantDatabase.ToFloat("ATTACK_ENEMY_DAMAGE_ATTACK_CORRECTION_VALUE_2");
    }

    /// <summary>
    /// インスタンス化した時点で、初期化を行ってください。
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// アタックモードの敵から受けるダメージを計算
    /// </summary>
    public int CalcEnemyDamageAttackMode(int youkaiDefense, int audienceYoukaiAttack )
    {
        // ダメージの計算式
        float random = UnityEngine.Random.Range( EnemyDamageAttackModeRandomMin, EnemyDamageAttackModeRandomMax );
        // Evaluated left to right as attack / defense * attack / correction1 * A * random +
        // correction2, then truncated. For example, attack 100, defense 50, correction1 10, A 1,
        // random 1 and correction2 50 give 2 * 100 / 10 + 50 = 70.
        int damageValue = (int)( (float)audienceYoukaiAttack / (float)youkaiDefense * audienceYoukaiAttack / EnemyDamageAttackCorrectionValue1 * EnemyDamageAttackModeA * random + EnemyDamageAttackCorrectionValue2 );
        return damageValue;
    }
}
