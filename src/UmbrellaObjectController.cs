/*
 * Places an umbrella attack by moving its root, turning the shot-angle object and resetting the
 * explosion root's world rotation. It then registers attack infos and explosions with the base and
 * enables the animator; ending fires the end trigger.
 */
using UnityEngine;

public sealed class UmbrellaObjectController : BossObjectBase
{
	[SerializeField]
	private GameObject RootObj = null;
	[SerializeField]
	private GameObject ShotAngleObj = null;
	[SerializeField]
	private GameObject ExplosionRootObj = null;
	[SerializeField]
	private GameObject[] Explosions = null;
	[SerializeField]
	private StageCollisionAttackInfo[] AttackInfos = null;

	//初期化
	protected override void DoInit(Vector3 pos, Vector3 angle, string seFileName)
	{
		RootObj.transform.localPosition = pos;
		ShotAngleObj.transform.localEulerAngles = angle;
		// Zeroing the world rotation keeps explosions level whatever rotation their parents carry.
		ExplosionRootObj.transform.eulerAngles = Vector3.zero;
		SetAttackInfo(AttackInfos);
		SetActiveExplosions(Explosions);
		ObjectAnimator.enabled = true;
		IsFailedDestroy = true;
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
