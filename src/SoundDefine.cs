/// <summary>
/// Holds the sound tables: cue-sheet file names, storage path pieces and cue name strings for
/// background music, effects and voices. Out-game effects are addressed through the SeNumber enum.
/// Each enum value's position is its index into the parallel SeName array, and GetSeName turns an
/// enum value into its cue name. In-game and special effects are separate named string fields that
/// callers use directly. Every member is static and set at type initialization. SeName alone is not
/// readonly, so both its reference and its elements can be replaced at run time.
/// </summary>
internal static class SoundDefine
{
	//アウトゲームSE
	internal enum SeNumber
	{
		/// <summary>
		/// Ok is pinned to 0 and every later member takes the next value, so each member's ordinal
		/// is its index into SeName. Inserting, removing or reordering a member shifts every later
		/// lookup unless SeName changes in step. For example, Cheer is 9 and reads SeName[9], the
		/// first external_InGame entry.
		/// </summary>
		Ok = 0,
		Cancel,
		Cursor1,			//上下カーソル.
		Cursor2,			//左右カーソル.
		Cursor3,
		TabSwitch,
		PageFeed,
		MenuDisp,
		Pause,
		Cheer,
		CheerShort,
		Booing,
		Fanfare,
		CountUp,			// カウントアップ
		CountUpEnd,			// カウントアップ終了
		FanfareNewRecode,	// リザルトの最高記録更新ファンファーレ
		Score,				// スコア計算中 
		Evaluate,			// スコア評価中
		StageAchievement,	// 上ボタン情報出現
		StageRoad,			// インゲームボタン切り替わり
		RadarNotOpen,		// 出現していないレーダー.
		RadarOpen,			// 観客レーダー蓋開く.
		NewStageSmoke,		// 新ステージ解放の煙
		Flick,				// フリック
		WhisperOpen,		// 温泉妖怪吹き出しが開く
		WhisperClose,		// 温泉妖怪吹き出しが閉じる
		PageMove,			// ページ送り（リザルト枚数表示）
		LongTap,			// 長押し処理
		NotSelected,		// ポップアップ出現()
		ItemTap,			// アイテムタップ
		Ungaikyo,			// 雲海鏡オープン
		MenuOpen,
		MenuClose,
		HomeYoukaiTap,	    // ホーム画面の妖怪タップ
		UseItemRythmLevelUp, // リズム強化アイテムを使用
		UseItemAppealLevelUp, // アピール強化アイテムを使用
		MissionGetReward,	// ミッション報酬を受ける時
		GetYoukai,			// 妖怪が置物に戻るとき..
		Guitar1,			// ギター (リズム強化アイテムvo用)
		Guitar2,			// ギター (リズム強化アイテムvo用)
		/// <summary>
		/// Each in-game voice member shares its cue name with the matching out-game voice member.
		/// VoiceInGameJibanyan1 (40) and VoiceOutGameJibanyan1 (48) both resolve to VoiceJibanyan1.
		/// </summary>
		VoiceInGameJibanyan1,//じばにゃんリズム強化1
		VoiceInGameJibanyan2,//じばにゃんリズム強化2
		VoiceInGameJibanyan3,//じばにゃんリズム強化3
		VoiceInGameJibanyan4,//じばにゃんリズム強化4
		VoiceInGameJibanyan5,//じばにゃんリズム強化5
		VoiceInGameJibanyan6,//じばにゃんリズム強化6
		VoiceInGameJibanyan7,//じばにゃんリズム強化7
		VoiceInGameJibanyan8,//じばにゃんリズム強化8
		VoiceOutGameJibanyan1,//じばにゃんアウトゲームボイス1
		VoiceOutGameJibanyan2,//じばにゃんアウトゲームボイス2
		VoiceOutGameJibanyan3,//じばにゃんアウトゲームボイス3
		VoiceOutGameJibanyan4,//じばにゃんアウトゲームボイス4
		VoiceOutGameJibanyan5,//じばにゃんアウトゲームボイス5
		VoiceOutGameJibanyan6,//じばにゃんアウトゲームボイス6
		VoiceOutGameJibanyan7,//じばにゃんアウトゲームボイス7
		VoiceOutGameJibanyan8,//じばにゃんアウトゲームボイス8
		/// <summary>
		/// ItemDrop (56) and DropItem (58) both resolve to the same cue name. TitleCall (57),
		/// between them, takes the only internal_ entry in SeName.
		/// </summary>
		ItemDrop,			// アイテムを手に入れた木箱
		TitleCall,
		DropItem,
		ResultWin,
		ResultLose,
		GetMusicScore,
		ChangeInst,
		SetTapVolume,
		/// <summary>
		/// Max counts the members before it, 64 here, and is the sentinel GetSeName compares
		/// against. SeName holds exactly 64 names, so a new member goes before Max, with its name
		/// added at the matching SeName position.
		/// </summary>
		Max,
	}
	
	internal static readonly string AcfFileName = "YapProject.acf";
	//サーバの内側にいるため、ExternalよりInternalを使用する.
	internal static readonly string InternalOutGameBGMFileName = "internal_OutGame_BGM_STR";
	/// <summary>
	/// Cue names under these internal sheets use the sheet name as a prefix. TitleCall's SeName
	/// entry extends this SE sheet name, and BgmNameTitle extends the BGM sheet name above.
	/// </summary>
	internal static readonly string InternalOutGameSEFileName = "internal_OutGame_SE_MEM";

	// ストレージのパスを変える場合はここを
	internal static readonly string SoundServerPath = "https://object-storage.example/v1/AUTH_PLACEHOLDER/gerapo_release/release/";	// AW用
	/// <summary>
	/// Like SoundServerPath, both folder segments end with a slash and have no leading slash.
	/// </summary>
	internal static readonly string ExternalCommonPath = "WorkUnit_common/";	// AW用
	internal static readonly string ExternalVoicePath = "WorkUnit_Voice/";	// AW用

	/// アウトゲーム
	// BGM
	internal static readonly string ExternalOutGameBGMFileName = "external_OutGame_BGM_STR"; // アウトゲームBGM
	/// <summary>
	/// External out-game sheets are named like the internal ones but with an external_ prefix. Most
	/// SeName entries extend the SE sheet name here.
	/// </summary>
	internal static readonly string ExternalOutGameSEFileName = "external_OutGame_SE_MEM"; // アウトゲームSE
	internal static readonly string ExternalOutGameVoiceFileName = "external_OutGame_Voice_STR"; // アウトゲーム用の妖怪ボイス

	/// インゲーム
	internal static readonly string ExternalInGameCommonSEFileName = "external_InGame_SE_MEM"; // インゲーム共通SE
	internal static readonly string ExternalInGamePreviewBGMFileName = "external_Preview_BGM_STR"; // 出撃前BGM
	internal static readonly string ExternalInGamePreviewBGMFileName2 = "external_Preview_BGM_STR2"; // 出撃前BGM
	internal static readonly string ExternalInGameCommonVoiceFileName = "externail_InGame_Voice_MEM_y152000";	// インゲーム用の妖怪ボイス

	/// 外部指定
	internal static readonly string BgmNameMainTheme = "external_OutGame_BGM_STR_M17";
	/// <summary>
	/// Unlike the other three BGM names, the title BGM belongs to the internal BGM sheet rather
	/// than an external one.
	/// </summary>
	internal static readonly string BgmNameTitle = "internal_OutGame_BGM_STR_M35";
	internal static readonly string BgmNameShop = "external_OutGame_BGM_STR_M17_shop";
	internal static readonly string BgmNameUnitFormation = "external_OutGame_BGM_STR_T01";

	// ここが一番大事　　enum SeNumberの文字数と同じであること.
	internal static string[] SeName =
	{
		"external_OutGame_SE_MEM_001",
		"external_OutGame_SE_MEM_002",
		"external_OutGame_SE_MEM_003",
		"external_OutGame_SE_MEM_004",
			"external_OutGame_SE_MEM_005",
			"external_OutGame_SE_MEM_006",
			"external_OutGame_SE_MEM_007",
			"external_OutGame_SE_MEM_008",
			"external_OutGame_SE_MEM_009",
			"external_InGame_SE_MEM_01",
			"external_InGame_SE_MEM_01_short",
			"external_InGame_SE_MEM_02",
				"external_OutGame_SE_MEM_010",
				"external_OutGame_SE_MEM_011",
				"external_OutGame_SE_MEM_012",
				"external_OutGame_SE_MEM_013",
				"external_OutGame_SE_MEM_014",
				"external_OutGame_SE_MEM_015",
				"external_OutGame_SE_MEM_019",
				"external_OutGame_SE_MEM_020",
				"external_OutGame_SE_MEM_021",
				"external_OutGame_SE_MEM_022",
				"external_OutGame_SE_MEM_023",
				"external_OutGame_SE_MEM_024",
				"external_OutGame_SE_MEM_025",
				"external_OutGame_SE_MEM_026",
				"external_OutGame_SE_MEM_027",
				"external_OutGame_SE_MEM_028",
				"external_OutGame_SE_MEM_031",
				"external_OutGame_SE_MEM_032",
				"external_OutGame_SE_MEM_036",
				"external_OutGame_SE_MEM_037",
				"external_OutGame_SE_MEM_038",
					"external_OutGame_SE_MEM_039",
					"external_OutGame_SE_MEM_040",
					"external_OutGame_SE_MEM_041",
					"external_OutGame_SE_MEM_042",
					"external_OutGame_SE_MEM_043",
					"external_OutGame_SE_MEM_016",
					"external_OutGame_SE_MEM_017",
					"VoiceJibanyan1",
					"VoiceJibanyan2",
					"VoiceJibanyan3",
					"VoiceJibanyan4",
					"VoiceJibanyan5",
					"VoiceJibanyan6",
					"VoiceJibanyan7",
					"VoiceJibanyan8",
					"VoiceJibanyan1",
					"VoiceJibanyan2",
					"VoiceJibanyan3",
					"VoiceJibanyan4",
					"VoiceJibanyan5",
					"VoiceJibanyan6",
					"VoiceJibanyan7",
					"VoiceJibanyan8",
					"external_OutGame_SE_MEM_018",
					"internal_OutGame_SE_MEM_001",
					"external_OutGame_SE_MEM_018",
					"external_OutGame_SE_MEM_044",
					"external_OutGame_SE_MEM_045",
					"external_OutGame_SE_MEM_047",
					"external_OutGame_SE_MEM_048",
					"external_OutGame_SE_MEM_050",
	};

	//===================================================================================
	// ここから個別定義　タップセル換算するセはこの下に定義すること
	//===================================================================================
	internal static readonly string TapSeExceptButton = "external_InGame_SE_MEM_04";
	// ■ フルコンボ　成功！（おめでとう！）
	internal static readonly string SeNameFullCombo = "external_InGame_SE_MEM_036";
	// ■メダルエフェクト発火
	internal static readonly string SeNameMedalEffect = "external_InGame_SE_MEM_06";
	// メダル出現
	internal static readonly string SeNameMedalRank = "external_InGame_SE_MEM_07";
	// ■ アピールタイム
	internal static readonly string SeNameAppealWazaCheer = "external_InGame_SE_MEM_08";
	// 新しい妖怪ゲット
	internal static readonly string SeNameAppearAudienceEffect = "external_InGame_SE_MEM_037";
	internal static readonly string SeNameAppearAudienceName = "external_InGame_SE_MEM_038";
	/// <summary>
	/// These three serif cues come from the out-game SE sheet, although they sit among in-game cue
	/// names. None of the names in this section appear in SeName, so they have no SeNumber and are
	/// played by their string.
	/// </summary>
	internal static readonly string SeNameSerifLow = "external_OutGame_SE_MEM_033";
	internal static readonly string SeNameSerifMiddle = "external_OutGame_SE_MEM_034";
	internal static readonly string SeNameSerifHigh = "external_OutGame_SE_MEM_035";
	// フィーバーボス出発
	internal static readonly string SeNameAppearBossTerop = "external_InGame_SE_MEM_039";
	internal static readonly string SeNameAppearBossFireStart = "external_InGame_SE_MEM_040";
	internal static readonly string SeNameAppearBossFireEnd = "external_InGame_SE_MEM_041";
	/// <summary>
	/// Tap and flick on the attack button use separate cues. An upward flick has its own cue
	/// further down, SeNameAtkButtonFlickUp.
	/// </summary>
	internal static readonly string SeNameAtkButtonTap = "external_InGame_SE_MEM_102";
	internal static readonly string SeNameAtkButtonFlick = "external_InGame_SE_MEM_101";
	// アタックモード ヒット SE
	internal static readonly string SeNameAttackModeHit = "external_InGame_SE_MEM_103";
	// atkButton爆発
	internal static readonly string SeNameAttackModeStar = "external_InGame_SE_MEM_105";
	internal static readonly string SeNameYoukiGaugeFull = "external_InGame_SE_MEM_108";
	// アピール技の時に流れる ドドド・・・・
	internal static readonly string SeNameAppealWazaClap = "external_InGame_SE_MEM_106";
	// ふきだしタップ追加
	internal static readonly string SeNameAppealWazaClapTap = "external_InGame_SE_MEM_107";
	// ゲージ上昇MAX
	internal static readonly string SeNameAppealWazaGaugeFull = "external_InGame_SE_MEM_110";
	// プレイ前警告	
	internal static readonly string SeNameAlertPlayStart = "external_InGame_SE_MEM_111";
	// ボスが落下時.
	internal static readonly string SeNameBossDownFlash1 = "external_InGame_SE_MEM_112";
	internal static readonly string SeNameBossDownFlash2 = "external_InGame_SE_MEM_113";
	internal static readonly string SeNameBossDownSmoke = "external_InGame_SE_MEM_114";
	// お気に入りの妖怪喋る
	internal static readonly string SeNameFavoriteBalloon = "external_InGame_SE_MEM_115";
	internal static readonly string SeNameBossDownSingle = "external_InGame_SE_MEM_119";
	// 被ダメージ.
	internal static readonly string AlertDamageSmall = "external_InGame_SE_MEM_116";
	internal static readonly string AlertDamageMiddle = "external_InGame_SE_MEM_117";
	internal static readonly string AlertDamageLarge = "external_InGame_SE_MEM_118";
	internal static readonly string SeNameAttackModeHitLow = "external_InGame_SE_MEM_121";
	//体力ゼロ
	internal static readonly string SeNameAttackModeAudienceHpZero = "external_InGame_SE_MEM_09";	// 体力ゼロのとき
	internal static readonly string SeNameAttackModeNotClear = "external_InGame_SE_MEM_10";	// 失敗のとき
																							// 特殊妖怪のSE
	internal static readonly string SeNameAppealWazaHitJibanyan = "external_InGame_SE_MEM_201";
	internal static readonly string SeNameAppealWazaHitFubukihime = "external_InGame_SE_MEM_202";

	internal static readonly string SeNameAtkButtonFlickUp = "external_InGame_SE_MEM_109";

	internal static readonly string SeNameAtkJumpArtist = "external_InGame_SE_MEM_130";
	internal static readonly string SeNameAtkMoveAudience = "external_InGame_SE_MEM_131";
	//-------------------------------------
	internal static readonly string SeNameHpUp = "external_InGame_SE_MEM_301";
	internal static readonly string SeNameStatusUp = "external_InGame_SE_MEM_302";
	internal static readonly string SeNameAppealChanceBouns = "external_InGame_SE_MEM_127";
	internal static readonly string SeNameTutorialNextPage = "external_InGame_SE_MEM_120";

	/// <summary>
	/// Looks up the cue name for an out-game effect by using the enum ordinal as the SeName index.
	/// </summary>
	internal static string GetSeName(SeNumber number)
	{
		// Starts as null, so the rejected path returns null without a second assignment.
		string sName = null;
		// Values at or beyond Max, such as Max itself (64), are rejected here because SeName has
		// no slot for them.
		if ((int)number < (int)SeNumber.Max)
		{
			sName = SoundDefine.SeName[(int)number];
		}
		else
		{
			// The rejected value is written to Unity's error log, and sName stays null.
			UnityEngine.Debug.LogError("Invalide SeNumber=" + number);
		}
		// Callers receive null for a rejected number and must handle it before passing the name
		// on.
		return sName;
	}
}
