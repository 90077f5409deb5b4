/*
 * Drives per-slot hit-damage UI. Init reparents a slot under a given object, SetTrans places it,
 * and SetEnableUI fires the animator trigger named after the damage value.
 */
using UnityEngine;

public class BossAttackHitUIController : MonoBehaviour
{
    // HPダメージUIのみのため省略名
    internal enum HitDamage
    {
        Escape = 0,
        Middle = 1,
        Large = 2
    }

    [SerializeField]
    private Transform[] AttackHitUITransforms = new Transform[5];
    [SerializeField]
    private Animator[] AttackHitUIAnimtors = new Animator[5];

    internal void Init(int index, GameObject parentObj)
    {
        this.AttackHitUITransforms[index].SetParent(parentObj.transform);
    }

    internal void SetEnableUI(int index, int alertPanelValue)
    {
        var type = (HitDamage)alertPanelValue;
        // Value 1 fires the trigger "Middle". A value outside 0–2 produces its number as text,
        // such as "3".
        this.AttackHitUIAnimtors[index].SetTrigger(type.ToString());
    }

    internal void SetTrans(int index, Vector3 pos, Vector3 angle)
    {
        this.AttackHitUITransforms[index].localPosition = pos;
        this.AttackHitUITransforms[index].localEulerAngles = angle;
    }
}
