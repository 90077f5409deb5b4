// Stand-in for the HockeyApp crash-report plug-in (HockeyAppAndroid, HockeyAppIOS): nothing is
// collected or sent; Init answers its callback with null (no logs were sent).
using System;
using System.Collections.Generic;
using UnityEngine;

public class HockeyAppAndroid : MonoBehaviour
{
	public void Init(Action<List<string>> callback, bool isAuto)
	{
		if (callback != null)
		{
			callback(null);
		}
	}
}

public class HockeyAppIOS : MonoBehaviour
{
}
