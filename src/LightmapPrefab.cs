/*
 * Captures the lightmap index and scale/offset of every renderer under this object and reapplies
 * them whenever the component is enabled, in edit mode as well as in play. The context-menu
 * command SetParameter reads the current values into a serialized array, so they are saved with
 * the object or prefab. OnEnable and the Update menu command write the stored values back to the
 * same renderers. Run SetParameter after baking and before saving, or the array holds stale or no
 * data.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class LightmapPrefab : MonoBehaviour
{
    [System.Serializable]
        private class LightmapParameter
    {
        /// <summary> 各オブジェクトのレンダラー </summary>
        public Renderer LightmapRenderer;
        /// <summary>
        /// Starts at -1, which Unity treats as no lightmap. SetParameter always replaces it with
        /// the value it captures.
        /// </summary>
        public int LightmapIndex = -1;
        /// <summary>
        /// A lightmap UV transform, with the scale in x and y and the offset in z and w. It is
        /// captured together with the index and written back together with it.
        /// </summary>
        public Vector4 ScaleOffset = Vector4.zero;
        /// <summary>
        /// ライトマップUVの更新
        /// </summary>
        public void UpdateLightmapUVs( )
        {
            // A renderer destroyed after the values were captured shows up here as null and is
            // skipped, so the other entries are still applied.
            if( LightmapRenderer != null ) {
                // Scale/offset and index come from the same capture, so they describe the same
                // lightmap. Both are written each time.
                LightmapRenderer.lightmapScaleOffset = ScaleOffset;
                LightmapRenderer.lightmapIndex = LightmapIndex;
            }
        }
    }

    /// <summary> ライト情報 </summary>
    [SerializeField]
    private LightmapParameter[] LightmapParameters;

    //--------------------------------------------------------------------------
    /// <summary>
    /// この Behabiour が有効になたときにコールされます. 
    /// ※Behabiour は MonoBehaviourのインスタンス
    /// </summary>
    //--------------------------------------------------------------------------
    public void OnEnable()
    {
        // 各オブジェクトのライト情報を反映させる
        foreach ( LightmapParameter param in LightmapParameters ) {
            // Runs each time the object is enabled. Instances made from a prefab therefore get
            // their saved lightmap values back.
            param.UpdateLightmapUVs();
        }
    }


    //--------------------------------------------------------------------------
    /// <summary>
    /// ライトマップ情報調整用​ここから
    /// </summary>
    //--------------------------------------------------------------------------
    [ContextMenu( "SetParameter" )]
    public void SetParameter()
    {
        // Includes a renderer on this object and on active descendants. By default, renderers on
        // inactive children are not captured.
        Renderer[] renderers = GetComponentsInChildren< Renderer >();
        // Throws away the earlier array entirely. Renderers removed since the last capture are no
        // longer tracked, and new ones are added.
        this.LightmapParameters = new LightmapParameter[ renderers.Length ];
        for ( int i = 0; i < renderers.Length; ++i ) {
            // Each entry keeps a reference to its renderer, so the values go back to that exact
            // object.
            Renderer temRenderer = renderers[ i ];
            this.LightmapParameters[ i ] = new LightmapParameter() {
                LightmapIndex = temRenderer.lightmapIndex,
                ScaleOffset = temRenderer.lightmapScaleOffset,
                LightmapRenderer = temRenderer
            };
        }
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// ライトマップ情報更新​<para/>
    /// ※Unityエディタ上で動作確認用に呼んでいるので、 <para/>
    /// 　今のところは使わないが、消しちゃダメ
    /// </summary>
    //--------------------------------------------------------------------------
    [ContextMenu( "Update" )]
    public void UpdateLightmap()
    {
        for ( int i = 0; i < this.LightmapParameters.Length; i++ ) {
            // Does the same work as OnEnable, but on demand from the context menu. It is handy for
            // checking stored values without toggling the component.
            this.LightmapParameters[ i ].UpdateLightmapUVs();
        }
    }
}
