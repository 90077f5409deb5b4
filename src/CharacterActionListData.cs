/*
 * Plain holder pairing a status with a move position and swap distance.
 */
using UnityEngine;

/// <summary>
/// プレイヤーの移動を管理する配列
/// </summary>
public class CharacterActionListData
{
    public CharacterActionController.Status Processed;
    public Vector3 MovePos;
    public float SwapDistance;
}
