/*
 * Holds one song's data. Init copies every argument into properties, fills the three-element
 * LevelList and supplies a default RankTable when none is given.
 */
using System.Collections.Generic;
using UnityEngine;


public class MusicSelectListData
{
	
	/// <summary>
	/// Holds the per-difficulty levels. Init writes index 0 from difficultyEasy, 1 from
	/// difficultyNormal and 2 from difficultyHard, so the array must keep at least three elements.
	/// </summary>
	public int[] LevelList = new int[3];

	
	
	
	public int ID { get; set; }

	
	
	
	public int MusicScoreID { get; set; }

	
	
	
	public string HowToRead { get; set; }

	
	
	
	public int CreatedAt { get; set; }

	
	
	
	public string MusicDataPath { get; set; }

	
	
	
	public string SingerName { get; set; }

	
	
	
	public string LyristName { get; set; }

	
	
	
	public string ComposerName { get; set; }

	
	
	
	public string JacketSpriteName { get; set; }

	
	
	
	public string TitleSpriteName { get; set; }

	
	
	
	public string PreviewBgmCueName { get; set; }

	
	
	
	public int SongAttribute { get; set; }

	
	
	
	public int RecommendationInst { get; set; }

	
	
	
	public Dictionary<int, int> RankTable { get; set; }

	
	
	
	public bool IsFullAchieve { get; set; }

	
	
	
	public bool IsNew { get; set; }

	
	
	
	public bool IsDownloaded { get; set; }

	
	/// <summary>
	/// Overwrites every property on each call, so reusing an instance replaces all earlier values.
	/// The trailing parameters default to attribute 1, instrument 1, not achieved, no table, not
	/// new, score ID 0 and not downloaded.
	/// </summary>
	public void Init(int musicID, string howToRead, int createdAt, string dataPath, int difficultyEasy, int difficultyNormal, int difficultyHard, string singerName, string lyristName, string composerName, string jacketSpriteName, string titleSpriteName, string previewBgmCueName, int songAttribute = 1, int recommendationInst = 1, bool isFullAchieve = false, Dictionary<int, int> rankTable = null, bool isNew = false, int musicScoreId = 0, bool isDownloaded = false)
	{
		this.ID = musicID;
		this.HowToRead = howToRead;
		this.CreatedAt = createdAt;
		this.MusicDataPath = dataPath;
		this.LevelList[0] = difficultyEasy;
		this.LevelList[1] = difficultyNormal;
		this.LevelList[2] = difficultyHard;
		this.SingerName = singerName;
		this.LyristName = lyristName;
		this.ComposerName = composerName;
		this.JacketSpriteName = jacketSpriteName;
		this.TitleSpriteName = titleSpriteName;
		this.PreviewBgmCueName = previewBgmCueName;
		this.SongAttribute = songAttribute;
		this.RecommendationInst = recommendationInst;
		this.IsFullAchieve = isFullAchieve;
		// A caller's dictionary is stored by reference, so later changes the caller makes to it
		// also show up here.
		if (rankTable != null)
		{
			this.RankTable = rankTable;
		}
		else
		{
			// Without a table, keys 0, 1 and 2 each map to 0, so lookups of those keys succeed;
			// for example, RankTable[2] reads 0.
			this.RankTable = new Dictionary<int, int>();
			this.RankTable[0] = 0;
			this.RankTable[1] = 0;
			this.RankTable[2] = 0;
		}
		this.IsNew = isNew;
		this.MusicScoreID = musicScoreId;
		this.IsDownloaded = isDownloaded;
	}
}
