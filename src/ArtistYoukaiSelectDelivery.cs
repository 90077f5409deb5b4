using System;
using UnityEngine;

/// <summary>
/// Parameters handed to the artist-youkai select scene.
/// </summary>
public class ArtistYoukaiSelectDelivery : SceneDeliveryData
{
	public Type DeliveryType { get; set; }

	public int UserYoukaiID { get; set; }

	public int Code { get; set; }

	public int MusicScoreId { get; set; }

	public int StageCode { get; set; }

	public int StageID { get; set; }

	public int Difficulty { get; set; }

	public int SortNumber { get; set; }

	internal int[] YoukaiAppealActivations { get; set; }

	/// <summary>
	/// Which scene the selection is made for.
	/// </summary>
	public enum Type
	{
		UnspecifiedScene,
		LiveBattle,
		Rhythm,
		Dungeon,
	}
}
