/*
 * Holds an Inspector-set list of per-camera shake curves for X, Y and Z, and returns the entry for
 * a given camera ID or the whole list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CameraShakeCoefficient: object
{
	public int 					CameraID;						// カメラナンバー（LiveCameraDefine参照）
	/// <summary>
	/// Each axis defaults to a flat curve at 0, so a new entry gives no shake until the curves are
	/// edited.
	/// </summary>
	public AnimationCurve 		CameraShakePosX = AnimationCurve.Linear( 0f, 0f, 1.0f,  0.0f);		// カメラ揺れX
	public AnimationCurve 		CameraShakePosY = AnimationCurve.Linear( 0f, 0f, 1.0f,  0.0f);		// カメラ揺れY
	public AnimationCurve 		CameraShakePosZ = AnimationCurve.Linear( 0f, 0f, 1.0f,  0.0f);		// カメラ揺れZ
}

public class ShakeController : MonoBehaviour
{
	[SerializeField]public List<CameraShakeCoefficient> 	ShakeCoefficientList ;

	/// <summary>
	/// カメラ補正値取得
	/// </summary>
	public CameraShakeCoefficient GetShakeCoefficient( int cameraID )
	{
		// The first entry whose CameraID matches is returned whole, with all three axis curves.
		// The result is null when no entry matches.
		for( int i=0; i < ShakeCoefficientList.Count; i++ )
		{
			if( ShakeCoefficientList[i].CameraID == cameraID )
			{
				return ShakeCoefficientList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// カメラ補正値リスト取得
	/// </summary>
	public List<CameraShakeCoefficient> GetAllCoefficientList( )
	{
		return ShakeCoefficientList ;
	}

}
