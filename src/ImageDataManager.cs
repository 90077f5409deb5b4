/*
 * Loads sprites from Resources by category and file name and keeps them in a per-category table so
 * they can be checked, fetched and unloaded later. Load builds the path from ImagePaths, creates
 * the category's table through Init on first use, stores the first sprite loaded under each name
 * and hands the sprite to an optional callback. End and AllEnd unload the cached sprites and clear
 * the init flags, so the next Load for that category starts a fresh table.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImageDataManager : Singleton<ImageDataManager>
{
    public static readonly string GuestNamePath = "GuestName_";

	/// <summary>
	/// Indexed by Category, so the order must match the enum; GuestFace and GuestMedal share the
	/// same folder.
	/// </summary>
	private readonly string[] ImagePaths = {
		"2D/Icon/ArtistCardL/Image/",
        "2D/Icon/GuestFaceMedal/Image/",
        "2D/Icon/GuestFaceMedal/Image/",
        "2D/Icon/GuestName/Image/",
		"2D/Icon/StageMedal/Image/",
        "2D/Icon/AppealText/Image/",
        "2D/Icon/StageInformationBG/Image/",
		"2D/Icon/YoukaiArtistName/Image/",
		"2D/Icon/ArtistCardS/Image/",
		"2D/Icon/Tutorial/Image/"
	};

    public enum Category
    {
        ArtistCardL,
        GuestFace,
        GuestMedal,
        GuestName,
        StageMedal,
        AppealText,
        StageInformationBG,
        ArtistName,
        ArtistIconS,
		Tutorial,

		/// <summary>
		/// Count of categories, used to size IsInit and to bound AllEnd; it is not a real category.
		/// </summary>
		Max
    }

	//	==============================
	// デリゲート
	//	==============================
	public delegate void OnCallbackEvent(Sprite model);

	//	==============================
	// 変数
	//	==============================

    // 読み込んだスプライト一覧
	private static Dictionary<int, Dictionary<string, Sprite>> ImageSpriteTable = new Dictionary<int, Dictionary<string, Sprite>>();

	private bool[] IsInit = new bool[(int)Category.Max];

	//	==============================
	// 公開処理
	//	==============================

	public void Load(Category category, string name, OnCallbackEvent callbackEvent = null)
	{
		if(!IsInit[(int)category])
		{
			Init(category);
		}

		// データを保存する
		string path = ImagePaths[(int)category] + name;
		// Resources.Load runs on every call, even for a name already cached. For GuestName and
		// "abc" the path is "2D/Icon/GuestName/Image/abc".
		Sprite sprite = Resources.Load<Sprite>(path);

        if (ImageSpriteTable.ContainsKey((int)category))
        {
            Dictionary<string, Sprite> table = ImageSpriteTable[(int)category];
            // A name already in the table keeps its first sprite, but the new load is still passed
            // to the callback.
            if (!table.ContainsKey(name))
            {
                table.Add(name, sprite);
            }
        }

		if (callbackEvent != null)
		{
			callbackEvent(sprite);
		}
	}

	// 初期化処理
	private void Init(Category category)
	{
		// Guards against Dictionary.Add throwing for a category that already has a table.
		if (IsInit[(int)category])
		{
			return;
		}

		Dictionary<string, Sprite> dic = new Dictionary<string, Sprite>();
		dic.Clear();
		ImageSpriteTable.Add((int)category, dic);
		IsInit[(int)category] = true;
	}

    /// <summary>
    /// 未使用のスプライト全開放
    /// </summary>
	public void End(Category category)
    {
        if (ImageSpriteTable.ContainsKey((int)category))
        {
            Dictionary<string, Sprite> table = ImageSpriteTable[(int)category];
            foreach (KeyValuePair<string, Sprite> sprites in table)
            {
                Resources.UnloadAsset(sprites.Value);
            }
            ImageSpriteTable.Remove((int)category);
        }

		// Cleared even when no table existed, so the next Load recreates the table.
		IsInit[(int)category] = false;
	}

	public void AllEnd()
	{
		for (int i = 0; i < (int)Category.Max; i++)
        {
            if (ImageSpriteTable.ContainsKey(i))
            {
                Dictionary<string, Sprite> table = ImageSpriteTable[i];
                foreach (KeyValuePair<string, Sprite> sprites in table)
                {
                    Resources.UnloadAsset(sprites.Value);
                }

                ImageSpriteTable.Remove(i);
            }

            IsInit[i] = false;
        }
	}

    /// <summary>
    /// すでに読んでるスプライトかどうか確認
    /// </summary>
    /// <param name="category"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool IsSprite(Category category, string name)
    {
        if (!IsInit[(int)category])
        {
            return false;
        }

        if (ImageSpriteTable.ContainsKey((int)category))
        {
            Dictionary<string, Sprite> table = ImageSpriteTable[(int)category];
            if (table != null && table.ContainsKey(name))
            {
                return true;
            }
        }

		return false;
    }

	/// <summary>
	/// 対応するスプライトを取得
	/// </summary>
	/// <returns>The image sprite.</returns>
	/// <param name="category">Category.</param>
	/// <param name="name">Name.</param>
	public Sprite GetSprite(Category category, string name)
    {
        // Returns null for a category not initialized since the last End, or for a name not yet
        // loaded.
        if (!IsInit[(int)category])
        {
            return null;
        }

        Sprite sprite = null;

        if (ImageSpriteTable.ContainsKey((int)category))
        {
            Dictionary<string, Sprite> table = ImageSpriteTable[(int)category];
            if (table != null && table.ContainsKey(name))
            {
                sprite = table[name];
            }
        }

        return sprite;
    }

	public bool IsInitEnd(Category category)
	{
		return IsInit[(int)category];
	}
}
