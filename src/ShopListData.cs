/*
 * Plain data for one shop entry, filled either through the full constructor or through setters
 * after the empty constructor. Which members matter depends on the entry. Item rows and the
 * purchase dialog read ItemData and Price. Music rows read MusicDataList, PackageIconName,
 * SceneType and ID, and ID and SceneType together key the stored purchase state.
 */
using System.Collections.Generic;
using UnityEngine;
using MasterData;

public class ShopListData
{
    /// <summary>
    /// Leaves every property at its default, so callers must set whatever their view reads.
    /// </summary>
    public ShopListData() { }

    /// <summary>
    /// Lists are stored as the references passed in, so later changes to them show through this
    /// entry. GameObject is not set here.
    /// </summary>
    public ShopListData(int id, string packageName, string description, int price, ShopController.SceneType sceneType, 
        ShopController.ShopType shopType, List<MusicSelectListData> musicDataList,
        List<MusicScore> musicScoreList, List<Youkai> youkaiData, Item itemData, List<int> youkaiLevelList, string packageIconName)
    {
        this.ID                  = id;
        this.PackageName         = packageName;
        this.Description         = description;
        this.Price               = price;
        this.SceneType           = sceneType;
        this.ShopType            = shopType;
        this.MusicDataList       = musicDataList;
        this.MusicScoreList      = musicScoreList;
        this.YoukaiDataList      = youkaiData;
        this.ItemData            = itemData;
        this.YoukaiLevelList     = youkaiLevelList;
        this.PackageIconName     = packageIconName;

    }
    // ID
    public int ID                           { get; set; }

    // パックの場合の名前
    public string PackageName               { get; set; }

    // 説明文
    public string Description               { get; set; }

    // 値段
    public int Price                        { get; set; }

    // 遷移先シーン
    public ShopController.SceneType SceneType { get; set; }

    // ショップの種類
    public ShopController.ShopType ShopType { get; set; }

    // 楽曲データのリスト
    public List<MusicSelectListData> MusicDataList { get; set; }

    // 楽譜データ
    public List<MusicScore> MusicScoreList { get; set; }

    // 妖怪データ
    public List<Youkai> YoukaiDataList   { get; set; }

    // 妖怪のレベルのリスト
    public List<int> YoukaiLevelList     { get; set; }

    // アイテムデータ
    public Item ItemData                 { get; set; }

    // Objectポインタ
    public GameObject GameObject { get; set; }

    // パッケージのアイコン名
    public string PackageIconName { get; set; }
}
