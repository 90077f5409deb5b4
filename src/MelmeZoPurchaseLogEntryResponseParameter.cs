/*
 * Typed purchase-log response: the shared result fields plus a status object with code, name,
 * point and last_point_added_at, filled by JsonUtility from the response body.
 */
using System;
using UnityEngine;

/// <summary>
/// MELMEZO 課金ログ記録API レスポンスパラメータ
/// </summary>
[Serializable]
public class MelmeZoPurchaseLogEntryResponseStatus
{
	// プロパティ
	public int code;
	public string name;
	public int point;
	public long last_point_added_at;
}

[Serializable]
public class MelmeZoPurchaseLogEntryResponseParameter : MelmeZoBaseResponseParameter
{
	//	==============================
	// 公開プロパティ
	//	==============================
	public MelmeZoPurchaseLogEntryResponseStatus status;

}
