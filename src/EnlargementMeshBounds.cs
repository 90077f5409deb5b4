/*
 * Gives every skinned mesh under this object, inactive ones included, one fixed size of local
 * bounds.
 */
using UnityEngine;

/// <summary>
/// スキンメッシュのバウンディングを広げる（演出で大きく動く楽器が画面外判定で消えないように）
/// </summary>
public class EnlargementMeshBounds : MonoBehaviour
{
	[SerializeField]
	private Vector3 BoundsSize = new Vector3(10f, 10f, 10f);

	/// <summary>
	/// 子の全スキンメッシュのローカルバウンディングを BoundsSize にする
	/// </summary>
	internal void SetBoundsSize()
	{
		SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			// The old centre is kept and only the size changes, so the default makes a 10 by 10 by
			// 10 box around it.
			renderers[i].localBounds = new Bounds(renderers[i].localBounds.center, BoundsSize);
		}
	}
}
