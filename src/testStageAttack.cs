/*
 * Test projectile. Firing sets its attack number and power, places it at a start position and
 * activates it. After that it slides 0.1 local units along Vector3.back on every Update.
 */
using UnityEngine;

public class testStageAttack : MonoBehaviour
{
    /// <summary>移動速度.</summary>
    private readonly float MoveSpeed = 0.1f;

    /// <summary>初期化.</summary>
    private void Start() {}

    /// <summary>更新.</summary>
    private void Update() {
        if (this.gameObject.activeSelf) {
            // 前進する
            MovePosition(Vector3.back, MoveSpeed);
        }
    }

    /// <summary>攻撃開始.</summary>
    internal void Firing(Vector3 startPos, AttackModeDefine.MusicInpactPower power, int AttackNumber)
    {
        // 当たり判定からパワーを取得音ゲー判定を行っているため、当たり判定側でパワーを上書きしておく必要がある。
        this.gameObject.GetComponent<StageCollisionAttackInfo>().Power = power;

        // The attack info receives the number, no impact type, the power and a final 0.
        var info = this.gameObject.GetComponent<StageCollisionAttackInfo>();
        if (info != null)
        {
            info.SetAttackInfo(AttackNumber, AttackModeDefine.MusicImpactType.None, power, 0);
        }
        else
        {
            Debug.LogWarning("StageCollisionAttackInfo is Null!!!");
        }
        
        this.gameObject.transform.localPosition = startPos;
        this.gameObject.SetActive(true);
    }

    private void MovePosition(Vector3 move, float speed)
    {
        Vector3 pos = this.gameObject.transform.localPosition;
        // Starting from local (0,0,0), one Update gives (0,0,-0.1) and ten give (0,0,-1).
        pos += move * speed;
        this.gameObject.transform.localPosition = pos;
    }
}
