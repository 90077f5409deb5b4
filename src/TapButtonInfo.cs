/*
 * Exposes inspector-assigned tap images with matching on and off sprite arrays.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;


public class TapButtonInfo:MonoBehaviour
{
	[SerializeField] public Image[] tapImage;
	[SerializeField] public Sprite[] tapOn;
	[SerializeField] public Sprite[] tapOff;
}
