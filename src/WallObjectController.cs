/*
 * Shows one wall chosen at random and stores its index, so an animation event can later hide that
 * same wall. On success with a flick direction, it tilts the whole object 40 degrees toward that
 * direction while the extinction effect keeps its world position. Ending fires the end trigger.
 */
using UnityEngine;

public sealed class WallObjectController : BossObjectBase
{
	[SerializeField]
	private GameObject[] WallObjects = null;
	[SerializeField]
	private GameObject ExtinctionEffect = null;
	private int DispObjNumber = 0;
	/// <summary>
	/// Indexed by the flick direction's int value, so those values must lie in 0..3.
	/// </summary>
	private readonly Vector3[] FlickMoveAngles = new Vector3[] { new Vector3(0, 0, 40), new Vector3(-40, 0, 0), new Vector3(0, 0, -40), new Vector3(40, 0, 0) };

	protected override void DoInit(Vector3 pos, Vector3 angle, string seFileName)
	{
		this.transform.localPosition = pos;
		IsFailedDestroy = false;
		var turnWallNum = UnityEngine.Random.Range(0, WallObjects.Length);
		DispObjNumber = turnWallNum;
		for (int i = 0; i < WallObjects.Length; i++)
		{
			if (i != turnWallNum)
			{
				WallObjects[i].SetActive(false);
			}
		}
	}

	protected override void DoSuccess()
	{
		if (FlickDirectionValue != FlickDirection.None)
		{
			// Saving and restoring the world position stops the rotation from carrying the effect
			// with it.
			var effectPos = ExtinctionEffect.transform.position;
			gameObject.transform.localEulerAngles = FlickMoveAngles[(int)FlickDirectionValue];
			ExtinctionEffect.transform.position = effectPos;
		}
	}

	protected override void DoFailed()
	{
	}

	protected override void DoOnCollision(HitCollsionType colType, GameObject targetObj = null)
	{
	}

	protected override void DoEnd()
	{
		ObjectAnimator.SetTrigger(EndTriggerName);
	}

	internal void DisableObjectFromAnimationEvent()
	{
		WallObjects[this.DispObjNumber].SetActive(false);
	}
}
