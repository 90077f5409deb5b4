using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 必殺技リストに登録しているパラメータを格納
/// </summary>
public class AppealWazaListData
{
    /// <summary>
    /// 妖怪コピー
    /// </summary>
    public GameObject AppealYoukai;
    /// <summary>
    /// 楽器コピー
    /// </summary>
    public GameObject AppealInstrument;
    /// <summary>
    /// 技名パス
    /// </summary>
    public string WazaNamepath { get; set; }
    /// <summary>
    /// 必殺技技アニメーション
    /// </summary>
    public Animator AppealYoukaiAnim { get; set; }
    /// <summary>
    /// 楽器アニメーション
    /// </summary>
    public Animator AppealInstrumentAnim { get; set; }
    /// <summary>
    /// 楽器の種類別
    /// </summary>
    public int InstrumentCategory { get; set; }
    /// <summary>
    /// 技アニメーション時間
    /// </summary>
    public float TrickAnimLength { get; set; }
    /// <summary>
    /// カメラCSV
    /// </summary>
    public TextAsset AppealCameraCsv { get; set; }
    /// <summary>
    /// UICSV
    /// </summary>
    public TextAsset AppealUICsv { get; set; }
    /// <summary>
    /// 3DCSV
    /// </summary>
    public TextAsset Appeal3DCsv { get; set; }
    /// <summary>
    /// カメラアニメーション
    /// </summary>
    public RuntimeAnimatorController CameraAnimatorController { get; set; }
    /// <summary>
    /// アニメーション時間
    /// </summary>
    public float CameraClipLength { get; set; }
    /// <summary>
    /// カメラアニメーションハッシュ
    /// </summary>
    public int CameraStateHath { get; set; }
    /// <summary>
    /// カメラUIオブジェクトのリスト
    /// </summary>
    public List<MusicGameDefine.AppealWazaUIObj> AppealUIDataList = new List<MusicGameDefine.AppealWazaUIObj>();
    /// <summary>
    /// カメラ3Dオブジェクトのリスト
    /// </summary>
    public List<MusicGameDefine.AppealWaza3DObj> Appeal3DDataList = new List<MusicGameDefine.AppealWaza3DObj>();
    /// <summary>
    /// カメラリスト
    /// </summary>
    public List<MusicGameDefine.CameraData> AppealCameraDataList = new List<MusicGameDefine.CameraData>();
    /// <summary>
    /// ウオッチ用UIオブジェクトリスト
    /// </summary>
    public List<MusicGameDefine.AppealWazaUIObjWatch> AppealUIWatchList = new List<MusicGameDefine.AppealWazaUIObjWatch>();
    /// <summary>
    /// ウオッチ用3Dオブジェクトリスト
    /// </summary>
    public List<MusicGameDefine.AppealWaza3DObjWatch> Appeal3DWatchList = new List<MusicGameDefine.AppealWaza3DObjWatch>();
    /// <summary>
    /// カメラUIオブジェクト処理中判定リスト
    /// </summary>
    public List<bool> IsCreatedAppealUIList = new List<bool>();
    /// <summary>
    /// 3Dオブジェクト処理中判定リスト
    /// </summary>
    public List<bool> IsCreatedAppeal3DList = new List<bool>();
    /// <summary>
    /// 床と連動したカーブ
    /// </summary>
    public List<CameraPosCoefficient> AppealWazaCoefficientList { get; set; }
    /// <summary>
    /// カメラの揺れ用カーブ
    /// </summary>
    public List<CameraShakeCoefficient> AppealWazaShakeCoefficientList { get; set; }
    /// <summary>
    /// 読み込む技名前
    /// </summary>
    public Sprite WazaNameSprite { get; set; }
    /// <summary>
    /// SE 技の呼び出しボイス
    /// </summary>
    public string AppealWazaVoiceSeName { get; set; }
    /// <summary>
    /// 読み込み用ファイル名
    /// 技の呼び出しボイス
    /// </summary>
    public string AppealWazaVoiceSeFile { get; set; }
    /// <summary>
    /// 使用する背景番号
    ///  -1 --> デフォルト
    ///  0  --> 登録なし
    /// </summary>
    public int AppealBgNumber { get; set; }
    /// <summary>
    /// 背景の表示、非表示
    /// </summary>
    public bool IsDisableAppealBg { get; set; }
}
