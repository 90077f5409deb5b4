/*
 * A SceneDeliveryData subclass that holds a game type, a score and a maximum combo as settable
 * properties, with no logic.
 */
using UnityEngine;


public class TestResultDelivery : SceneDeliveryData
{
	
	
	
	public TestResultDelivery.eMusicGameType gameType { get; set; }

	
	
	
	public int scorePoint { get; set; }

	
	
	
	public int comboCountMax { get; set; }

	
	public enum eMusicGameType
	{
		
		None,
		
		Guitar,
		
		Dance,
		
		Max
	}
}
