/*
 * Keeps one property record per move type in an array sized to the number of MoveType names. Init
 * must fill it before GetPropertyData is used, because the slots start null.
 */
using System;

/// <summary>
/// 移動タイプによる入れ替え演出物の表示物のData
/// </summary>
public class MusicImpactPropertyData
{
    /// <summary>
    /// Set true only by Init; nothing in this class reads it.
    /// </summary>
    internal bool IsInit;

    /// <summary>各Data</summary>
    private MusicImpactPropertyDefine[] Properties = new MusicImpactPropertyDefine[Enum.GetNames(typeof(MusicImpactPropertyDefine.MoveType)).Length];

    /// <summary>
    /// 各データの初期化
    /// </summary>
    public void Init()
    {
        //この順番で入れる

        //Attack
        Properties[0] = new MusicImpactPropertyDefine(true, true, false, false, true, false, true, false);
        //Progress
        Properties[1] = new MusicImpactPropertyDefine(false, false, true, false, false, true, true, true);
        //Full
        Properties[2] = new MusicImpactPropertyDefine(false, false, true, false, false, false, false, true);
        //Combo
        Properties[3] = new MusicImpactPropertyDefine(true, true, false, true, true, true, true, true);

        IsInit = true;
    }

    /// <summary>
    /// 指定Dataの取得
    /// </summary>
    /// <param name="type">取得するData移動タイプ</param>
    /// <returns>指定Data</returns>
    public MusicImpactPropertyDefine GetPropertyData(MusicImpactPropertyDefine.MoveType type)
    {
        // The enum's integer value is used directly as the index, so it must match the slot order
        // filled in Init; before Init this returns null.
        return Properties[(int)type];
    }
}
