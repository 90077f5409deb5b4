/*
 * Holds an Inspector-set list of position curves keyed by camera ID, and returns the curve for a
 * given camera or the whole list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CameraPosCoefficient: object
{
	public int 					CameraID;						// カメラナンバー（LiveCameraDefine参照）
	/// <summary>
	/// Defaults to a straight line from (0,0) to (1,1), which returns its input unchanged between 0
	/// and 1.
	/// </summary>
	public AnimationCurve 		PosCoefficientCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);	// カメラX倍
}


public class PosCoefficientController : MonoBehaviour
{
	[SerializeField]  public List<CameraPosCoefficient> 	PosCoefficientList ;

	/// <summary>
	/// カメラ補正値取得
	/// </summary>
	public AnimationCurve GetPosCoefficient( int cameraID )
	{
		// Returns the first entry with a matching ID, or null when none matches.
		for( int i=0; i < PosCoefficientList.Count; i++ )
		{
			if( PosCoefficientList[i].CameraID == cameraID )
			{
				return PosCoefficientList[i].PosCoefficientCurve;
			}
		}

		return null;
	}

	/// <summary>
	/// カメラ補正値リスト取得
	/// </summary>
	public List<CameraPosCoefficient> GetAllCoefficientList( )
	{
		return PosCoefficientList ;
	}

}
