/*
 * Adds no behavior. Its Awake is empty, so it only tags its object.
 */
using UnityEngine;

public class AtkObjButtonController : MonoBehaviour
{
	private void Awake()
	{
	}
}
