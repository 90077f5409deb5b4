/*
 * Loads sprite atlases from Resources one Category at a time. Each atlas is cached in a static
 * table keyed by the category's int value, mapping sprite name to Sprite. Init loads each category
 * once, guarded by IsInit and IsInitWait. GetSprite and GetSpriteTextNumber call Init on demand,
 * while GetSpriteDictionary only reads what is already loaded. End and AllEnd unload the sprites
 * and clear both flags, except for TextNumber, which is never released. AtlasPaths and AtlasNames
 * are indexed in parallel by the category value.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasDataManager : Singleton<AtlasDataManager>
{
 	/// <summary>
 	/// Values run 0 to 21, so Max is 22. That matches the 22 entries in AtlasPaths and AtlasNames
 	/// and sizes both flag arrays. A new category needs an entry at the same position in both
 	/// arrays.
 	/// </summary>
 	public enum Category
 	{
		CDJaket,		//CDジャケットの背景
		MusicTitle,		//楽曲の視聴などに使うアイコンたち
		Instrument,		//楽器の絵
		ArtistCardS,	//メンバーカード(S)の背景
		ItemIcon,		//アイテム（お宝、お括り）アイコン
		AudienceMedal,  //観客メダルアイコンの背景
		GuestMedalFace,	//ゲストメダルアイコノ
		GuestMedalFrame,//ゲストメダルアイコンの背景
		TextNumber,		//数字
		Menu,			//メニュー
		AreaSelect,		//エリアセレクト
		StageSelect,	//ステージ選択
		Common,			//コモンアイコン
		MELMEZOStatus,		//ステータス画面

		IngameNormalRedRings,
		IngameNormalBlueRings,
		IngameAppealRings,
		IngameNormalYellowRings,
		IngameShotsRings,
		IngameAttackModeRings,
		IngameAttackModeButtons,
		IngameAttackModeAlertStart = 21,	//	攻撃モード演出画像（を複数持つため、出力する数だけRingsを取る）

		Max
 	}

	/// <summary>
	/// Created only the first time the TextNumber category goes through Init, and never released.
	/// </summary>
	private TextNumberController NumberController = null;

	readonly string[] AtlasPaths =
	{
		"2D/Icon/CDjaket/Atlas/",
		"2D/Icon/MusicTitle/Atlas/",
		"2D/Icon/CharaAttribute/Atlas/",
		"2D/Icon/ArtistCardS/Atlas/",
		"2D/Icon/item/Atlas/",
		"2D/Icon/Medal/Atlas/",
		"2D/Icon/GuestFaceMedal/Atlas/",
		"2D/Icon/GuestFaceMedal/Atlas/",
		"2D/Icon/TextNumber/Atlas/",
		"2D/Icon/Menu/Atlas/",
		"2D/UI/AreaSelect/Atlas/",
		"2D/UI/StageSelect_new/Atlas/",
		"2D/UI/Common/Atlas/",
		"2D/UI/Melmezo/Atlas/",

		"2D/UI/Live/Atlas/",
		"2D/UI/Live/Atlas/",
		"2D/UI/Live/Atlas/",
		"2D/UI/Live/Atlas/",
		"2D/UI/Live/Atlas/",
		"2D/UI/Live/Atlas/",
		"2D/UI/Live/Atlas/",
		"2D/UI/Live/Atlas/",
	};

	readonly string[] AtlasNames =
	{
		"CDjaketAtlas",
		"MusicTitleAtlas",
		"CharaAttributeAtlas",
		"ArtistIconAtlas",
		"IconItemAtlas",
		"IconMedalAtlas",
		"MedalAtlas",
		"MedalFrameAtlas",
		"NewTextNumberAtlas",
		"MenuAtlas",
		"AreaSelectAtlas",
		"StageSelectAtlas",
		"CommonAtlas",
		"MelmezoAtlas",

		"normal_ring_redAtlas",
		"normal_ring_blueAtlas",
		"appeal_ringAtlas",
		"normal_ring_yellowAtlas",
		"shots_ring2Atlas",
		"attack_mode_ring_only_Atlas",
		"attack_mode_button_Atlas",
		"attack_mode_alert_Atlas"
	};

	/// <summary>
	/// Static, so loaded atlases stay in this table across instances until End or AllEnd removes
	/// them.
	/// </summary>
	private static Dictionary<int,Dictionary<string, Sprite>> AtlasSpriteTable = new Dictionary<int, Dictionary<string, Sprite>>();

	/// <summary>
	/// アトラス初期化（同時に一つしか読み込まないようになってます）
	/// </summary>
	public void Init( AtlasDataManager.Category category )
	{
		// 初期化済みかチェック
		if( IsInit[(int)category] ) 
		{
			// Already loaded: nothing to do.
			return ;
		}

		// 初期化待ち
		if (IsInitWait[ (int)category ])
		{
			// IsInitWait is set before loading and is reset only by End or AllEnd. A second Init
			// for a loaded category therefore stops at either check.
			return ;
		}
		// 初期化待ち状態にする
		IsInitWait[ (int)category ] = true;

		// 初回実行時のみ生成
		if( category == AtlasDataManager.Category.TextNumber )
		{
			if (NumberController == null )
			{
				NumberController = new TextNumberController();
			}
		}

		// アトラス初期化
		Dictionary<string, Sprite> SpriteDictionaly = new Dictionary<string, Sprite>();

		// コンテナクリア
		SpriteDictionaly.Clear();

		// Example: TextNumber (8) gives "2D/Icon/TextNumber/Atlas/NewTextNumberAtlas".
		string target = AtlasPaths[(int)category] + AtlasNames[(int)category];

		// リソースを読み込み
		Sprite[] sprites = Resources.LoadAll<Sprite>( target );

		// 読み込んだ分だけテーブルに積む
		foreach( Sprite sprite in sprites )
		{
			 // Add throws ArgumentException if two sprites in one atlas share a name. In that case
			 // IsInit stays false while IsInitWait stays true, and later Init calls return without
			 // loading.
			 SpriteDictionaly.Add( sprite.name, sprite );
		}

		// テーブルに登録
		AtlasSpriteTable.Add( (int)category,  SpriteDictionaly);

		// Set only after the table entry exists, so the IsInit checks elsewhere mean the
		// category's dictionary is present.
		IsInit[ (int)category ] = true;
	}

	/// <summary>
	/// アトラス解放
	/// </summary>
	public void End( AtlasDataManager.Category category )
	{
		// 数字の場合リターン　つけると一部のみ消えない可能性があり
		if(category == AtlasDataManager.Category.TextNumber )
		{
			// TextNumber is never unloaded here, so NumberController's sprites stay valid.
			return ;
		}

		// すでにあるならリソースを全て開放
		if (AtlasSpriteTable.ContainsKey( (int)category ))
		{
			Dictionary<string, Sprite> list = AtlasSpriteTable[ (int)category ];
			foreach(KeyValuePair< string, Sprite > sprite in list)
			{
				// Each sprite in the category is unloaded from Resources before its table entry is
				// removed.
				Resources.UnloadAsset( sprite.Value );
			}
			AtlasSpriteTable.Remove( (int)category );
		}

		// Both flags are cleared even when nothing was loaded, so the next Init or GetSprite loads
		// the atlas again.
		IsInit[ (int)category ] = false;
		IsInitWait[ (int)category ] = false;

	}

	public void AllEnd()
	{
		// Walks every category from 0 to Max − 1 with the same unload steps as End, and skips
		// TextNumber.
		for (int i = 0; i < (int)AtlasDataManager.Category.Max; i++)
		{
			// 数字は除く
			if( i == (int)AtlasDataManager.Category.TextNumber )
			{
				continue ;
			}

			// すでにあるならリソースを全て開放
			if (AtlasSpriteTable.ContainsKey( i ))
			{
				Dictionary<string, Sprite> list = AtlasSpriteTable[ i ];
				foreach(KeyValuePair< string, Sprite > sprite in list)
				{
					Resources.UnloadAsset( sprite.Value );
				}
				AtlasSpriteTable.Remove( (int)i );

			}
			
			IsInit[ i ] = false;
			IsInitWait[ i ] = false;
		}
	}

	/// <summary>
	/// スプライト取得
	/// </summary>
	public Sprite GetSprite(AtlasDataManager.Category category, string name )
	{
		// Initしてないなら初期化する
		if( IsInit[(int)category] == false )
		{
			// Loads the atlas on first use, so callers do not need to call Init beforehand.
			Init( category );
		}

		// Stays null when the category's atlas has no sprite with this name.
		Sprite result = null;

		if ( AtlasSpriteTable.ContainsKey( (int)category ) )
		{
			// 検索
			Dictionary<string, Sprite> list = AtlasSpriteTable[ (int)category ];
			if (list != null && list.ContainsKey( name ) ) 
			{
				result = list[ name ];
			}
		}

		// 不一致
		return result;
	}

	public Dictionary<string, Sprite> GetSpriteDictionary( Category category)
	{
		// Unlike GetSprite this never loads anything; it returns null until Init has finished for
		// the category.
		if(IsInit[ (int)category] == false )
		{
			return null;
		}

		if( AtlasSpriteTable.ContainsKey( (int)category ) )
		{
			Dictionary<string, Sprite> list = AtlasSpriteTable[ (int)category ];
			if(list != null )
			{
				return  list;
			}
		}

		return null;
	}

	/// <summary>
	/// True only between a finished Init and the next End or AllEnd for the category.
	/// </summary>
	public bool IsInitEnd(Category category)
	{
		return IsInit[ (int)category];
	}

	// 数字スプライトをとる場合はこちらを利用してください
	public Sprite GetSpriteTextNumber( SpriteTextCategory category, int num  )
	{
		// 数字スプライトのInitをする
		if(  IsInit[ (int)AtlasDataManager.Category.TextNumber] == false )
		{
			// Number sprites go through NumberController, so the TextNumber atlas is loaded here
			// first.
			Init( AtlasDataManager.Category.TextNumber );
		}

		if(NumberController != null)
		{
			// NumberController resolves the sprite from the category and number.
			return NumberController.GetSpriteTextNumber( category, num );
		}
		else
		{
			return null;
		}
	}


	/// <summary>
	/// Indexed by the category's int value; a value outside 0 to 21 throws
	/// IndexOutOfRangeException.
	/// </summary>
	private bool[]  IsInit = new bool[ (int)Category.Max];
	private bool[]  IsInitWait = new bool[ (int)Category.Max];

}
