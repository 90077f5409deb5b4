using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 自作の2D頂点カラー用のコンポーネント
/// グラデーションを行う
/// </summary>
public class UiVerticalGradation2DForSlice : BaseMeshEffect
{
    /// <summary>
    /// These values are rows of the y-sorted list of distinct positions, not vertex order, and
    /// VertexCount is the number of rows.
    /// </summary>
    private enum VertexPosition
    {
        ColorTop = 0,
        ColorCenterTop = 1,
        ColorCenterButtom = 2,
        ColorButtom = 3,
        VertexCount = 4
    }

	// 値を操作されると困るのでprivate
	[SerializeField]
	private Color32 ColorTop = new Color32(0, 0, 0, 255);
    [SerializeField]
    private Color32 ColorCenterTop = new Color32(255, 0, 0, 255);
    [SerializeField]
    private Color32 ColorCenterBottom = new Color32(0, 255, 0, 255);
	[SerializeField]
	private Color32 ColorBottom = new Color32(0, 0, 255, 255);

    // UI.MaskableGraphic.OnPopulateMesh
    public override void ModifyMesh(  VertexHelper  helper )
    {
        if (!IsActive())
        {
            return;
        }
        // This only works on sliced images, whose distinct vertex positions fall on several rows;
        // any other type keeps its colours.
        if (this.GetComponent<Image>().type != Image.Type.Sliced)
        {
            return;
        }

        var list = new List<UIVertex>();
        helper.GetUIVertexStream(list);

        // Positions shared by adjacent triangles are kept once, so each index below refers to a
        // distinct corner: the first of its row, a row being two positions for a top and bottom
        // slice only and four for a nine slice.
        List<Vector3> posList = new List<Vector3>();
        for (int i = 0; i < list.Count; i++)
        {
            UIVertex data = list[i];
            if(!posList.Contains(data.position))
            {
                posList.Add(data.position);
            }
        }
        // The list is sorted by descending y, so index 0 is a highest vertex.
        posList.Sort(SortPosY);
        int rowLength = posList.Count / (int)VertexPosition.VertexCount;

        for (int i = 0, count = list.Count; i < count; i++)
        {
            UIVertex uiVertex = list[i];
            // Exact float equality works because matching vertices share the same stored position.
            // A vertex whose y matches no selected entry keeps its colour.
            if (uiVertex.position.y == posList[(int)VertexPosition.ColorTop * rowLength].y)
            {
                uiVertex.color = ColorTop;
                list[i] = uiVertex;
            }
            else if (uiVertex.position.y == posList[(int)VertexPosition.ColorCenterTop * rowLength].y)
            {
                uiVertex.color = ColorCenterTop;
                list[i] = uiVertex;
            }
            else if (uiVertex.position.y == posList[(int)VertexPosition.ColorCenterButtom * rowLength].y)
            {
                uiVertex.color = ColorCenterBottom;
                list[i] = uiVertex;
            }
            else if (uiVertex.position.y == posList[(int)VertexPosition.ColorButtom * rowLength].y)
            {
                uiVertex.color = ColorBottom;
                list[i] = uiVertex;
            }

        }

        helper.Clear();
        helper.AddUIVertexTriangleStream(list);
    }

    /// <summary>
    /// This returns the sign of v2.y minus v1.y, giving a descending order. Vertices of equal
    /// height compare as 0.
    /// </summary>
    internal static int SortPosY(Vector3 v1, Vector3 v2)
    {
        return System.Math.Sign(v2.y - v1.y);
    }
}
