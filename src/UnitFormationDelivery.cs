using System;

/// <summary>
/// ユニット編成シーンへの遷移引数
/// </summary>
public class UnitFormationDelivery : SceneDeliveryData
{
    /// <summary>
    /// Tells the formation screen which screen opened it.
    /// </summary>
    public enum Type
    {
        UnspecifiedScene, // どこから来たか指定なし
        LiveBattle,       // ライブバトルの編成画面から来た
        Rhythm,           // リズムゲーム
    }

    /// <summary>
    /// どこから来たのか 
    /// </summary>
    public Type DeliveryType { get; set; }
    /// <summary>
    /// コード
    /// </summary>
    public int Code { get; set; }
    /// <summary>
    /// ステージコード(編成画面でステージランキングを表示するために使う)
    /// </summary>
    public int StageCode { get; set; }
    /// <summary>
    /// ステージID(リズムゲームでムービーを再生するかどうかを判断する際に使用)
    /// </summary>
    public int StageID { get; set; }
    /// <summary>
    /// ステージ難易度(リズムゲームでムービーを再生するかどうかを判断する際に使用)
    /// </summary>
    public int Difficulty { get; set; }
    /// <summary>
    /// ソート順(編成画面で妖怪を操作したかどうかの判定に使っている)
    /// </summary>
    public int SortNumber { get; set; }
    /// <summary>
    /// 妖怪アピール発動妖怪(バトルの編成画面から編成画面に生き来た時のために保持しておく)
    /// </summary>
    internal int[] YoukaiAppealActivations { get; set; }
    /// <summary>
    /// デフォルトで選択しているユニット番号(リズムゲームから編成画面に戻ってきた場合に使用)
    /// </summary>
    public int DefaultSelectUnitNumber { get; set; }
    /// <summary>
    /// 楽曲のID
    /// </summary>
    public int MusicId { get; set; }
    /// <summary>
    /// ライブ楽曲ID(ミュージックギャラリーから移動時の指定用)
    /// </summary>
    public int MusicScoreId { get; set; }
    /// <summary>
    /// ステージ選択画面の編成妖怪アイコンのインデックス
    /// </summary>
    public int SelectedStageIconIndex { get; set; }
}
