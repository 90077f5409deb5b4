/*
 * Swaps the material on a stage's mob skinned meshes. An editor context-menu action finds the
 * child named "mobs", and for each of its direct children whose name contains "mob_", stores the
 * first object with a SkinnedMeshRenderer; the list is serialized. At run time,
 * GetMobMaterialFromLiveStageID picks a material by one-based stage ID, and SetMobMaterial assigns
 * it to every stored mesh.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アタック盤面モブ表示マテリアルコントローラ
/// </summary>
public class AttackMobMaterialController : MonoBehaviour
{
	/// <summary>
	/// ステージごとのモブのマテリアル
	/// </summary>
	[SerializeField]
	private Material[] StageMobMaterials;

	/// <summary>
	/// 操作対象のオブジェクト達
	/// </summary>
	[SerializeField]
	private List<GameObject> TargetMeshObjList = new List<GameObject>();

	/// <summary>
	/// モブを操る為に必用な情報。例）mob_prefabの下のmobs
	/// </summary>
	private readonly string MobRootObjName = "mobs";
	/// <summary>
	/// モブの木を探すための判断に使われるキーワードのような物
	/// </summary>
	private readonly string MobObjName = "mob_";


	//----------------------------------------------------------------------------
	/*!
		@brief		モブのマテリアルをセット
		@li
					
		@param		None
		@return		None
	*/
	//----------------------------------------------------------------------------
	internal void SetMobMaterial(Material material)
	{
		for (int i = 0; i < TargetMeshObjList.Count; i++)
		{
			// Renderer.material gives each renderer its own material instance rather than changing
			// the shared asset.
			TargetMeshObjList[i].GetComponent<SkinnedMeshRenderer>().material = material;
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		指定のIDに合ったマテリアの設定
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal Material GetMobMaterialFromLiveStageID(int liveStageID)
	{
		// Stage IDs are one-based, so ID 1 reads element 0.
		return StageMobMaterials[liveStageID - 1];
	}

	/// <summary>
	/// モブメッシュのリストの取得
	/// </summary>
	[ContextMenu("SetMobMeshList")]
	private void SetMobMeshList()
	{
		// Rebuilds the list from scratch each time the menu action runs.
		TargetMeshObjList.Clear();
		// mobs以下の子オブジェクトを探索する
		GameObject root = transform.Find(MobRootObjName).gameObject;
		foreach (Transform child in root.transform)
		{
			// Only direct children of the root are checked, matched by any name containing the
			// keyword.
			if (child.name.Contains(MobObjName))
			{
				// メッシュを持つオブジェクトが見つかれば入れる
				GameObject gameObject = FindTargetObjByMesh(child.gameObject);
				// Children with no skinned mesh under them are skipped.
				if (gameObject != null)
				{
					TargetMeshObjList.Add(gameObject);
				}
			}
		}
	}


	//----------------------------------------------------------------------------
	/*!
		@brief		メッシュを根元に持っているオブジェクトの取得
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	private GameObject FindTargetObjByMesh(GameObject self, bool includeInactive = false)
	{
		// The search includes the object itself and, by default, skips inactive objects; the first
		// object found with a SkinnedMeshRenderer is returned.
		Transform[] children = self.GetComponentsInChildren<Transform>(includeInactive);
		//その中からSkinnedMeshRendererを持つものを検索
		foreach (Transform child in children)
		{
			SkinnedMeshRenderer mesh = child.GetComponent<SkinnedMeshRenderer>();
			if (mesh != null)
			{
				return child.gameObject;
			}
		}

		// Returns null when no skinned mesh is found, and the caller then skips that child.
		return null;
	}



}
