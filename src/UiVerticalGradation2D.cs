/*
 * Recolors a UI Image's mesh into a vertical two-color gradient when the mesh is rebuilt. For
 * Sliced or Tiled images it reads the whole triangle stream and blends each vertex color by its
 * height across the entire mesh. For other image types it treats the vertices as four-corner quads
 * and colors each corner by its index. Setting either color property marks the graphic's vertices
 * dirty, so the mesh is rebuilt with the new colors.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 自作の2D頂点カラー用のコンポーネント
/// グラデーションを行う
/// </summary>
public class UiVerticalGradation2D : BaseMeshEffect
{
	// 値を操作されると困るのでprivate
	[SerializeField]
	private Color32 ColorTop = new Color32(255, 0, 0, 255);

	[SerializeField]
	private Color32 ColorBottom = new Color32(0, 0, 255, 255);

    /// <summary>
    /// Corner order this code expects within each four-vertex quad; VertexCount is the quad size
    /// and serves as the modulus below.
    /// </summary>
    private enum VertexPosition
    {
        LeftButtom,
        LeftTop,
        RightTop,
        RightButtom,
        VertexCount
    }

    #region プロパティ
    public Color32 CurrentColorTop
    {
        set
        {
            ColorTop = value;
            if (this.graphic != null)
            {
                // Forces ModifyMesh to run on the next rebuild; without it a new color would not
                // show until something else dirtied the mesh.
                this.graphic.SetVerticesDirty();
            }
        }
        get
        {
            return ColorTop;
        }
    }

    public Color32 CurrentColorBottom
    {
        set
        {
            ColorBottom = value;
            if (this.graphic != null)
            {
                this.graphic.SetVerticesDirty();
            }
        }
        get
        {
            return ColorBottom;
        }
    }
    #endregion

    // UI.MaskableGraphic.OnPopulateMesh
    public override void ModifyMesh(VertexHelper helper)
    {
        if (!IsActive())
        {
            return;
        }

        // Sliced and tiled images are made of many quads, so corner-index coloring would give each
        // quad its own full gradient; here the color comes from each vertex's height over the
        // whole mesh instead.
        if ((GetComponent<Image>().type == Image.Type.Sliced) || (GetComponent<Image>().type == Image.Type.Tiled))
        {
            var list = new List<UIVertex>();
            helper.GetUIVertexStream(list);

            float max = float.MinValue;
            float min = float.MaxValue;

            // A direction at 90 degrees, approximately (0, 1), so the dot product below is
            // essentially the vertex's y coordinate.
            var rot = new Vector2(
                Mathf.Cos((90 * Mathf.Deg2Rad)),
                Mathf.Sin((90 * Mathf.Deg2Rad))
                );

            for (int i = 0, count = list.Count; i < count; i++)
            {
                var temp = list[i].position.x * rot.x + list[i].position.y * rot.y;

                max = Mathf.Max(temp, max);
                min = Mathf.Min(temp, min);
            }

            // A mesh with no height would give InverseLerp a zero-width range, so the method
            // returns with the mesh untouched.
            if (Mathf.Abs(max - min) <= Mathf.Epsilon)
            {
                return;
            }

            for (int i = 0, count = list.Count; i < count; i++)
            {
                UIVertex uiVertex = list[i];

                var temp = uiVertex.position.x * rot.x + uiVertex.position.y * rot.y;
                // With min 0 and max 100, a vertex at y 25 gives t 0.25, so its color lies a
                // quarter of the way from the bottom color to the top color.
                var t = Mathf.InverseLerp(min, max, temp);

                uiVertex.color = Color32.Lerp(CurrentColorBottom, CurrentColorTop, t);

                list[i] = uiVertex;
            }

            // The stream is a flat list of triangles rather than the helper's indexed vertices, so
            // the helper is cleared and refilled from it.
            helper.Clear();
            helper.AddUIVertexTriangleStream(list);
        }
        else
        {
            var vertex = new UIVertex();

            for (int i = 0; i < helper.currentVertCount; i++)
            {
                helper.PopulateUIVertex(ref vertex, i);

                // Index 5 gives 5 % 4 = 1, which is LeftTop, so it takes the top color; indices 0
                // and 3 of each quad take the bottom color.
                switch (i % (int)VertexPosition.VertexCount)
                {
                    case ((int)VertexPosition.LeftTop):
                    case ((int)VertexPosition.RightTop):
                        vertex.color = CurrentColorTop;
                        break;

                    default:
                        vertex.color = CurrentColorBottom;
                        break;
                }
                helper.SetUIVertex(vertex, i);
            }

        }
    }


}
