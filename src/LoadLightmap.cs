/*
 * Stores a set of lightmap textures and the scene's fog and ambient settings, then applies them to
 * Unity's global LightmapSettings and RenderSettings whenever the component is enabled. The
 * SetLighting context-menu command copies the current RenderSettings values into the serialized
 * fields. OnEnable writes them back along with a LightmapData array built from the texture arrays.
 * Run SetLighting while the scene is lit correctly. Any fields it has not filled are applied with
 * their stored defaults.
 */
using UnityEngine;

//--------------------------------------------------------------------------
/// <summary>
/// ライトマップ読み込み
/// </summary>
//--------------------------------------------------------------------------
public class LoadLightmap : MonoBehaviour
{

    /// <summary> ライトマップの情報 </summary>
    [SerializeField]
    private Texture2D[] LightTextures;
    /// <summary> ライトマップ（暗さ）の情報 </summary>
    [SerializeField]
    private Texture2D[] DirTextures;
    /// <summary>
    /// Defaults to true, so fog is switched on when enabled unless SetLighting recorded otherwise.
    /// </summary>
    [SerializeField]
    private bool FogEnable = true;
    [SerializeField]
    private Color FogColor;
    [SerializeField]
    private FogMode FogModeType;
    [SerializeField]
    private float FogDensity;
    [SerializeField]
    private float FogStartDistance;
    [SerializeField]
    private float FogEndDistance;
    [SerializeField]
    private Color AmbientColor;
    [SerializeField]
    private float AmbientIntensity;

    //--------------------------------------------------------------------------
    /// <summary>
    /// ライトマップ情報調整用​ここから
    /// </summary>
    //--------------------------------------------------------------------------
    [ContextMenu( "SetLighting" )]
    public void SetFog()
    {
        //Unityにある情報を取ってきて、ここにセットする
        FogEnable = RenderSettings.fog;
        // Each of these fields mirrors one RenderSettings property. OnEnable writes them back one
        // to one.
        FogColor = RenderSettings.fogColor;
        // Keep fog mode, density and the start/end distances together. The mode decides which of
        // them Unity uses.
        FogModeType = RenderSettings.fogMode;
        FogDensity = RenderSettings.fogDensity;
        FogStartDistance = RenderSettings.fogStartDistance;
        FogEndDistance = RenderSettings.fogEndDistance;
        AmbientColor = RenderSettings.ambientLight;
        AmbientIntensity = RenderSettings.ambientIntensity;
    }
    //--------------------------------------------------------------------------
    /// <summary>
    /// ここまで
    /// </summary>
    //--------------------------------------------------------------------------

    //--------------------------------------------------------------------------
    /// <summary>
    /// Unity側の機能　Enableになったら実行
    /// </summary>
    //--------------------------------------------------------------------------
    public void OnEnable()
    {
        // The number of lightmaps follows LightTextures. When LightTextures is empty, an empty
        // array is applied, which clears the scene's lightmaps.
        LightmapData[] lightmaps = new LightmapData[ this.LightTextures.Length ];
        for ( int i = 0; i < lightmaps.Length; i++ ) {
            // A new LightmapData is created for each slot. Renderer lightmap indices refer to
            // these positions in the array.
            LightmapData data = new LightmapData();

            // An empty DirTextures leaves lightmapDir unset. When it is not empty, it is read at
            // the same index, so it needs at least as many entries as LightTextures.
            if ( DirTextures.Length != 0 ) {
                data.lightmapDir = this.DirTextures[ i ];
            }

            if ( LightTextures.Length != 0 ) {
                data.lightmapColor = this.LightTextures[ i ];
            }

            // Slot i pairs LightTextures[i] with DirTextures[i]. Reordering one array without the
            // other mismatches the pair.
            lightmaps[ i ] = data;
        }
        //ライティング情報を付け加えていく
        LightmapSettings.lightmaps = lightmaps;
        // Applied after the lightmaps. Every fog and ambient value is written unconditionally, so
        // whatever is stored here replaces the scene's current settings.
        RenderSettings.fog = this.FogEnable;
        RenderSettings.fogColor = this.FogColor;
        RenderSettings.fogMode = this.FogModeType;
        RenderSettings.fogDensity = this.FogDensity;
        RenderSettings.fogStartDistance = this.FogStartDistance;
        RenderSettings.fogEndDistance = this.FogEndDistance;
        RenderSettings.ambientLight = this.AmbientColor;
        // Ambient intensity is written last, after the ambient color it scales.
        RenderSettings.ambientIntensity = this.AmbientIntensity;
    }
}
