// ライブ終了時のリザルトの送信データ
[System.Serializable]
class LiveResultSendData : DataBasis
{
    // ステージID
    internal int StageID;
    // 結果情報 GoodEnumの値
    internal int Result;
    internal int UnitNo;
    /// <summary>
    /// Achievement data for the finished live, sent along with the result.
    /// </summary>
    internal Achievement Achievements;
}
