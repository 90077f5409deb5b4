/*
 * A scene class that derives from UseSceneBase and adds no members, so all of its behaviour comes
 * from the base.
 */
using UnityEngine;


internal class TestResult : UseSceneBase
{
	
}
