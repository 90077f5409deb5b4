using System;

/// <summary>
/// 通信・保存データの基底
/// </summary>
/// <remarks>
/// ユーザーデータや送受信データはこれを継承し、フィールドをそのままJsonUtilityで変換する。
/// 変換は派生クラスのフィールドを全て使うので、ここにはフィールドを持たない。
/// </remarks>
[Serializable]
public class DataBasis
{
}
