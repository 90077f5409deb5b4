/*
 * Tints the skinned mesh renderers it holds and restores their recorded base colors. The base
 * colors are captured when the renderer list is set, or in Start if a list is already assigned.
 */
using UnityEngine;

public class MaterialColorController : MonoBehaviour
{
    [SerializeField]
    private SkinnedMeshRenderer[]				SkinnedMeshRenderers;

    private Color[]								BaseMaterialColors;
	
    void Start()
    {
		// Base colors are captured in Start only when the inspector list is non-empty.
		if (SkinnedMeshRenderers.Length > 0)
		{
			GetMaterialColorBase();
		}
    }

    /// <summary>
    /// マテリアルの色を設定
    /// </summary>
    internal void SetMaterialColor(Color color)
    {
        if(SkinnedMeshRenderers != null)
        {
            for(int i = 0; i < SkinnedMeshRenderers.Length; i++)
            {
                // Reading material gives each renderer its own material instance, so tinting one
                // model does not change others sharing the asset.
                SkinnedMeshRenderers[i].material.color = color;
            }
        }
    }

    /// <summary>
    /// ベースの色を取得
    /// </summary>
    private void GetMaterialColorBase()
    {
        if(SkinnedMeshRenderers != null)
        {
            BaseMaterialColors = new Color[SkinnedMeshRenderers.Length];
            for(int i = 0; i < SkinnedMeshRenderers.Length; i++)
            {
                Color color = SkinnedMeshRenderers[i].material.color;
                // Only RGB is kept, so a restored color has alpha 1.
                BaseMaterialColors[i] = new Color(color.r, color.g, color.b);
            }
        }
    }

    /// <summary>
    /// ベースの色をセット
    /// </summary>
    internal void SetMaterialColorBase()
    {
        if (SkinnedMeshRenderers != null)
        {
            for (int i = 0; i < SkinnedMeshRenderers.Length; i++)
            {
                // Restores by index, so BaseMaterialColors must have been captured for this same
                // renderer list.
                SkinnedMeshRenderers[i].material.color = BaseMaterialColors[i];
            }
        }
    }

    /// <summary>
    /// スキンメッシュをセット
    /// </summary>
    internal void SetSkinnedMeshRenderers(SkinnedMeshRenderer[] meshes)
    {
        SkinnedMeshRenderers = meshes;

        // Replacing the renderers recaptures their current colors as the new base.
        GetMaterialColorBase();
    }
}
