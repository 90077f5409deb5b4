/*
 * A SceneDeliveryData subclass that holds a music selection as plain settable properties: the
 * mode, the stage and music picks, and the difficulty. No logic runs here.
 */
using System;
using UnityEngine;


public class MusicSelectDelivery : SceneDeliveryData
{
	
	
	
	public MusicSelectDelivery.Type DeliveryType { get; set; }

	
	
	
	public int StageId { get; set; }

	
	
	
	public int StageIconIndex { get; set; }

	
	
	
	public int MusicId { get; set; }

	
	
	
	public int SortNumber { get; set; }

	
	
	
	public int Difficulty { get; set; }

	
	
	
	public int[] YoukaiAppealActivations { get; set; }

	
	public enum Type
	{
		
		LiveBattle,
		
		Rhythm
	}
}
