/// <summary>
/// 楽曲コレクションの定義
/// </summary>
public class MusicCollection
{
	/// <summary>
	/// 楽曲のカテゴリ（Music.Category。MusicCategory と同じ値）
	/// </summary>
	public enum MusicCategory
	{
		Song = (int)global::MusicCategory.InitOpen,					// 楽曲
		Rival = (int)global::MusicCategory.MusicAchieve,				// ライバル
		PremiumVersion = (int)global::MusicCategory.GpShop,			// 苦楽譜
		Dlc = (int)global::MusicCategory.RealMoney,					// DLC楽曲
		Mission = (int)global::MusicCategory.Mission,				// ミッション
		MusicLesson = (int)global::MusicCategory.TimingAjd,			// レッスン譜
		ItachoraButton = (int)global::MusicCategory.BossOnly,		// 流斗
	}

	/// <summary>
	/// 楽曲の状態（UserMusicData.music_status。UserMusicDataStatus と同じ値）
	/// </summary>
	public enum MusicStatus
	{
		Released = (int)UserMusicDataStatus.Release,					// 開放
		Rival = (int)UserMusicDataStatus.UnqualifiedForAchieve,		// ライバル未撃破
		PremiumVersion = (int)UserMusicDataStatus.NotPurchasedForGp,	// 苦楽譜未購入
		DownloadLicenses = (int)UserMusicDataStatus.NotPurchasedForMoney,	// DLC購入できる
		Mission = (int)UserMusicDataStatus.UnqualifiedForMission,	// ミッション未達成
		NeedDownload = (int)UserMusicDataStatus.WaitDownload,		// ダウンロードが必要
	}
}
