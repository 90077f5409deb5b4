/*
 * Places a bomb object at the given position, hands its attack infos and explosion objects to the
 * base class, and optionally sets a sound file name. Each frame it runs the base flick update on
 * the bomb object once a flick direction exists; ending fires the end trigger.
 */
using UnityEngine;

public sealed class BombObjectController : BossObjectBase
{
	[SerializeField]
	private GameObject BombObject = null;
	[SerializeField]
	private GameObject[] Explosions = null;
	[SerializeField]
	private StageCollisionAttackInfo[] AttackInfos = null;
	[SerializeField]
	private AnimationSeContoroller SeController = null;

	//初期化
	protected override void DoInit(Vector3 pos, Vector3 angle, string seFileName)
	{
		this.transform.localPosition = pos;
		SetAttackInfo(AttackInfos);
		SetActiveExplosions(Explosions);
		IsFailedDestroy = true;
		// A null or empty name leaves the controller's current sound file unchanged.
		if (!string.IsNullOrEmpty(seFileName) && SeController != null)
		{
			SeController.SetSeFileName(seFileName);
		}
	}

	private void Update()
	{
		//移動が始まった時だけ更新
		if (FlickDirectionValue != FlickDirection.None)
		{
			FlickUpdate(BombObject);
		}
	}

	protected override void DoSuccess()
	{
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
}
