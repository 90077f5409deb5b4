/// <summary>
/// Holds the option keys for sound volumes, battle camera, battle speed and stick, together with
/// their default and maximum numeric values.
/// </summary>
public class OptionConst
{
    static public readonly string Master = "MasterVolume";
    static public readonly string BGM = "BGMVolume";
    static public readonly string SE = "SEVolume";
    static public readonly string Voice = "VoiceVolume";
    static public readonly string Camera = "BattleCamera";
    static public readonly string Speed = "BattleSpeed";
    static public readonly string MapCamera = "BattleMapCamera";
    static public readonly string Left = "StickLeft";
    static public readonly string Right = "StickRight";
    /// <summary>
    /// The default volume of 750 is three quarters of the 1000 maximum.
    /// </summary>
    static public readonly int InitSoundVolume = 750;
    static public readonly int MaxSoundeVolume = 1000;
    static public readonly int MaxBattleSpeed = 2;
}
