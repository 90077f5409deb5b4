/// <summary>
/// わざ用当たり判定Prefabデータ Class.
/// </summary>
public class LandingEffectData
{
    /// <summary>
    /// Each waza carries at most two effect prefabs: FilePathFirst and FilePathSecond.
    /// </summary>
    public const int EffectCountMax = 2;

    /// <summary>
    /// Immutable except NeededSoulCount. Instances are shared through LiveDefineAppealWaza, so that
    /// setter changes the table entry for every caller.
    /// </summary>
    public LandingEffectData(int artistID, int neededSoulCount, string filePath, string filePath2, float activeTime2, bool isTargetArtist, bool isWhiteFadeIn, AppealWazaAttack.AppealWazaAttackType attackType, AppealWazaAttack.AppealWazaEffectType effectType, bool isAsFirst, string seName, int hitColliSize)
    {
        // artistID is the lookup key in LiveDefineAppealWaza. Only the first entry with a given ID
        // is ever found.
        ArtistID = artistID;
        NeededSoulCount = neededSoulCount;
        FilePathFirst = filePath;
        // Pass string.Empty when there is no second prefab. ActiveTime2 is the switch time in
        // seconds.
        FilePathSecond = filePath2;
        ActiveTime2 = activeTime2;
        IsTargetArtist = isTargetArtist;
        IsWhiteFadeIn = isWhiteFadeIn;
        AttackType = attackType;
        EffectType = effectType;
        IsAsFirst = isAsFirst;
        SeName = seName;
        // hitColliSize is 0 to 4, as listed on the property below. Most entries use 2 (Normal),
        // and a few use 3.
        HitColliSize = hitColliSize;
    }

    /// <summary>
    /// 対応するアーティストのID.
    /// </summary>
    public int ArtistID { get; private set; }

    /// <summary>
    /// 発動に必要なソウル数.
    /// </summary>
    public int NeededSoulCount { get; set; }

    /// <summary>
    /// エフェクトのPrefabファイルパス.
    /// </summary>
    public string FilePathFirst { get; private set; }
    /// <summary>
    /// エフェクトのPrefabファイルパス2.
    /// </summary>
    public string FilePathSecond { get; private set; }
    /// <summary>
    /// エフェクトのPrefabファイルパス1と2の切り替え時間(s)
    /// </summary>
    public float ActiveTime2 { get; private set; }

    /// <summary>
    /// 再生するエフェクトがあるアーティストにのみヒットするかどうか.
    /// </summary>
    public bool IsTargetArtist { get; private set; }

    /// <summary>
    /// わざ発動時にホワイトアウトイン、インを行うかどうか.
    /// </summary>
    public bool IsWhiteFadeIn { get; private set; }

    /// <summary>
    /// アタックエフェクトの挙動.
    /// </summary>
    public AppealWazaAttack.AppealWazaAttackType AttackType { get; private set; }

    /// <summary>
    /// 着弾時のエフェクトの挙動.
    /// </summary>
    public AppealWazaAttack.AppealWazaEffectType EffectType { get; private set; }

    /// <summary>
    /// 先頭に連結するかどうか
    /// </summary>
    public bool IsAsFirst { get; private set; }

    /// <summary>
    /// SEのキュー名
    /// </summary>
    public string SeName { get; private set; }

    /// <summary>
    /// 当たり判定サイズ 0:To Small 1:Small 2:Normal 3:Big 4:To Big
    /// </summary>
    public int HitColliSize { get; private set; }
}
