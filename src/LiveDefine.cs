/*
 * Holds static constants for live play: the music data path, a button label for each music number,
 * difficulty data file names, attack-mode folder names, and enums numbering the BGM tracks and the
 * tap sound categories. Everything is static, so it is read straight off the class with no
 * instance.
 */
using UnityEngine;

public class LiveDefine
{

	/// <summary>
	/// 曲再生終了音終了時間
	/// BGM ソロver から 最後の0.1秒の無音部分を除いた長さ : 未使用
	/// </summary>
	public static int BgmTotalTimeBGM_002 = 105100;
	/// <summary>
	/// 実際のBGMに対する終了音の開始時間補正 :未使用
	/// 
	/// 終了音の前にも無音部分があるため、その長さを補正
	/// </summary>
	public static int BgmEventTimeAdjust = 17;

	/// <summary>
	/// BGM熊手タイミング判定のデータパス
	/// </summary>
	public static readonly string MusicDataPath = "MusicData/";
	/// <summary>
	/// Sixty-six labels, indexed 0 to 65. Each label's leading number equals its index, and
	/// BgmNumber uses the same numbers. A new track needs a label here and an enum member kept in
	/// step, because inserting or dropping one label renumbers every later entry.
	/// </summary>
	static public readonly string[] ButtonTexts =
	{
		"☆ 00 ☆.空き番号のため\n選択できません",
		"☆ 01A ☆\n祭囃子でゲラゲラポー",
		"☆ 02A ☆\nゲラゲラポーのうた",
		"☆ 03A ☆\nゲラッポダンストレイン",
		"☆ 04A ☆\n宇宙ダンス！",
		"☆ 05A ☆\n妖怪ウォッチのテーマ",
		"☆ 06A ☆B\nvs 和風な妖怪",
		"☆ 07A ☆\n初恋峠でゲラゲラポー",
		"☆ 08A ☆\nダンダンドゥビズバー",
		"☆ 09A ☆B\n事件発生！",
		"☆ 10A ☆\nようかい体操第二",
		"☆ 11A ☆\n止まらない赤",
		"☆ 12A ☆\n白いイカクウカ",
		"☆ 13A ☆\n人生ドラマチック",
		"☆ 14A ☆\nShake〜黄金のShake",
		"☆ 15A ☆\nよかよかララバイ",
		"☆ 16A ☆\nゆーがらお友達",
		"☆ 17A ☆\nふるさとジャポン",
		"☆ 18A ☆\nようかい体操第一／D5",
		"☆ 19A ☆\nキュートな妖怪登場",
		"☆ 20A ☆\n独立宣言",
		"☆ 21A ☆\nよろこびのケータ",
		"☆ 22A ☆\nさくら住宅街",
		"☆ 23a ☆B\nvs 妖怪",
		"☆ 24A ☆B\nvs へんな妖怪",
		"☆ 25A ☆\n進撃！ウィスパゲリオン",
		"☆ 26a ☆\nブリンブリン大旋風",
		"☆ 27A ☆\n照國神社の熊手",
		"☆ 28A ☆\n地球人",
		"☆ 29A ☆\n出るか！？必殺技！",
		"☆ 30A ☆\n妖怪軍師 ウィスベェ\nのテーマ",
		"☆ 31A ☆B\n隠密・インポッシブル",
		"☆ 32A ☆\n七人ミサキ",
		"☆ 33A ☆B\nドリアン佐藤のダンシング\n・ナイト・カーニバル",
		"☆ 34A ☆\nコマさん探検隊のテーマ",
		"☆ 35A ☆\nvs ぬらねいら",
		"☆ 36A ☆\n北斗の犬のテーマ",
		"☆ 37A ☆B\nKJ Rap Live in \n-Club MONGEE-",
		"☆ 38a ☆\nvs カミナラス五郎",
		"☆ 39A ☆\nvs ウィスマロマン",
		"☆ 40A ☆\n鬼時間 – 逃走中",
		"☆ 41a ☆\n妖怪百鬼夜行",
		"☆ 42A ☆B\nvs 妖怪 -2-",
		"☆ 43A ☆\nノースピスタ地区",
		"☆ 44A ☆B\nvs メリケン妖怪",
		"☆ 45A ☆\n妖怪ウォッチバスターズ\nのテーマ",
		"☆ 46A ☆\nアイドルは\nウーニャニャの件",
		"☆ 47A ☆\nクワガタとカブトムシ",

		"☆ 48 ☆\nタイミング調整 お手本\n【プレイ不可】",
		"☆ 49 ☆\nタイミング調整 本番\n【プレイ不可】",

		"☆ 50A ☆B\nvs ゴゴゴGF",
		"☆ 51A ☆B\nvs 空想ユメミガチーノ",
		// チュートリアル
		"☆ 52A ☆\nチュートリアル１\nTap - 練習",
		"☆ 53A ☆\nチュートリアル２\nTap - 復習",
		"☆ 54A ☆\nチュートリアル３\n自由／左右Flick - 練習",
		"☆ 55A ☆\nチュートリアル４\n自由／左右Flick - 復習",
		"☆ 56A ☆\nチュートリアル５\n長押し／上Flick - 練習",
		"☆ 57A ☆\nチュートリアル６\n長押し／上Flick - 復習",
		"☆ 58A ☆\nチュートリアル７\n同時／わざ発動 - 練習",
		"☆ 59A ☆\nチュートリアル８\n同時／わざ発動 - 復習",

		// LiveTutorial.cs を使う版
		"☆ 60A ☆\nアニメ表示用１\nタップ",
		"☆ 61A ☆\nアニメ表示用２\nフリック",
		"☆ 62A ☆\nアニメ表示用３\n長押し",
		"☆ 63A ☆\nアニメ表示用４\n同時押し",

		"☆ 64A ☆\nAndroid ASR検証専用\nvs ゴゴゴGF",
		"☆ 65A ☆\nAndroid ASR検証専用\nゲラゲラポーのうた",
	};

	/// <summary>
	/// Indices 0, 1 and 2 give the easy, normal and hard file names. The numeric prefixes leave
	/// gaps of ten between them.
	/// </summary>
	static public readonly string[] MusicModeDataFileNames =
	{
		"00_Easy",
		"10_Normal",
		"20_Hard"
	};
	public static readonly string MusicDataFolderAttack = "_AttackMode";
	public static readonly string MusicDataFolderAttackBoss = "_AttackMode_Boss";
	/// <summary>
	/// バトル楽曲リスト
	/// id14090. SoundCueSheet.GetID()や SoundCueSheet.Play() は文字列処理のため、
	/// 頻繁にこれを呼び出すのはコストが気になる。（ BGM決定の処理にかかったコストが ZeroPRX. CommitDrawCommands の 50% くらい
	/// BGMは 0= BgmNumber.UTA_001_1 のように数値のプログラム内定数で扱う。
	/// </summary>
	public enum BgmNumber
	{
		/// <summary>
		/// None is 0, so default(BgmNumber) and an unset field both mean no track.
		/// </summary>
		None = 0,
		UTA_002 = 1,
		UTA_001_1 = 2,
		C06_DanceTrain = 3,
		C14_UchuDance = 4,
		M01_YWTheme = 5,
		N41_WafuBoss = 6,
		C04_Hatsukoi = 7,
		C05_DanDubi = 8,
		A04_Jiken = 9,
		C10_Youkai2 = 10,
		C11_Tomaranai = 11,
		C12_Ikakuuka = 12,
		C13_Dramatic = 13,
		C15_Shake = 14,
		C16_Lullaby = 15,
		C20_Yougara = 16,
		C22_Japon = 17,
		C02_Youkai1 = 18,
		A17_Cute = 19,
		C21_Dokuritsu = 20,
		A10_Keeta = 21,
		N18_Sakura = 22,
		M25_Battle = 23,
		M26_BattleB = 24,
		A62_Gelion = 25,
		C17_Brinbrin = 26,
		C18_Kumade = 27,
		C19_Chikyuu = 28,
		A25_Hissatsu = 29,
		A43_Whisbe = 30,
		A58_Onmitsu = 31,
		N32_Misaki = 32,
		N33_Dorian = 33,
		A50_Komasan = 34,
		E81_Nuraneira = 35,
		A61_Hokuto = 36,
		T57_KJRap = 37,
		T44_Kaminarasu = 38,
		B14_Whismallow = 39,
		M12_OniJikan = 40,
		N31_Hyakki = 41,
		N40_vsYokai2 = 42,
		A70_NorthPista = 43,
		T40_vsAmerican = 44,
		B01_Busters = 45,
		C09_NyaKB = 46,
		C07_KuwaKabu = 47,
		/// <summary>
		/// Numbers 48 and 49 match the ButtonTexts labels marked as timing-adjustment tracks that
		/// cannot be played.
		/// </summary>
		C00_test00 = 48,
		C00_test01 = 49,
		T45_GggGF = 50,
		T46_LastBoss = 51, // vsユメイフ
		C00_Tutor01 = 52, // チュートリアル
        C00_Tutor02 = 53, // チュートリアル
        C00_Tutor03 = 54, // チュートリアル
        C00_Tutor04 = 55, // チュートリアル
        C00_Tutor05 = 56, // チュートリアル
        C00_Tutor06 = 57, // チュートリアル
        C00_Tutor07 = 58, // チュートリアル
        C00_Tutor08 = 59, // チュートリアル
        C00_TapAnim01 = 60,
		C00_TapAnim02 = 61,
		C00_TapAnim03 = 62,
		C00_TapAnim04 = 63,
		/// <summary>
		/// 64 and 65 carry the same song titles in ButtonTexts as 50 and 2.
		/// </summary>
		T45_GggGF_test = 64,
		UTA_001_1_test = 65,
		/// <summary>
		/// Max is one past the last real value, and 66 equals the length of ButtonTexts, so
		/// anything sized by it covers 0 to 65.
		/// </summary>
		Max = 66,
	}

	/// <summary>
	/// Tapタイミングのカテゴリ
	/// </summary>
	public enum TapSeCategory
	{
		/// <summary>
		/// Normal through Miss take 0 to 4 by declaration order, so reordering them renumbers each
		/// one.
		/// </summary>
		Normal,
		LongDown,
		LongUp,
		Flick,
		Miss,
		/// <summary>
		/// Max is 5, the count of real categories, which suits sizing a per-category array.
		/// </summary>
		Max,

		/// <summary>
		/// None is set explicitly to -1 after Max, so it neither shifts Max nor falls in the 0 to 4
		/// range.
		/// </summary>
		None = -1,
	}
}
