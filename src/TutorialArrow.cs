/*
 * Bobs its object forever: on Awake, an iTween MoveBy shifts it 0.02 on y over 0.25 s, with expo
 * easing and ping-pong looping.
 */
using UnityEngine;


public class TutorialArrow : MonoBehaviour
{
	
	private readonly float MoveDistance = 0.02f;

	
	private readonly float MoveDuration = 0.25f;

	
	private void Awake()
	{
		iTween.MoveBy(base.gameObject, iTween.Hash(new object[]
		{
			"y",
			this.MoveDistance,
			"time",
			this.MoveDuration,
			"easeType",
			"easeInOutExpo",
			"loopType",
			"pingPong"
		}));
	}
}
