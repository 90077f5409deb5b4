/*
 * Draws an outline behind a UI graphic by copying its vertices once for every integer offset
 * inside a disc of radius, tinted with color. The VertexHelper override copies the vertices into a
 * list and the list overload adds the offset copies. The results are written back, with two
 * triangles added for each new group of four vertices. The outline alpha follows the parent
 * CanvasGroups, which are gathered in Start and whenever the parent changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UiOutline2D : BaseMeshEffect
{
	CanvasGroup[]			m_CanvasGroup;

	[SerializeField]
	Color32					color = new Color32(255, 0, 0, 255);

	[SerializeField]
	float					radius = 4.0f;

	/// <summary>
	/// Takes effect on the next mesh rebuild, since it does not mark vertices dirty.
	/// </summary>
	public void SetRadius( float a_radius )
	{
		radius = a_radius;
	}

	public Color32 Color
	{
		get { return color; }
		set
		{
			color = value;
			if (graphic != null)
				graphic.SetVerticesDirty();
		}
	}

	protected override void Start()
	{
		base.Start();

		// 親のCanvasGroupを取得する
		m_CanvasGroup = GetComponentsInParent<CanvasGroup>();
	}

	/// <summary>
	/// Each vertex from start to end gets an untouched copy appended, and its own slot is shifted
	/// and tinted. Every pass therefore turns one block into outline and pushes a clean block to
	/// the end, so the original is drawn last, on top.
	/// </summary>
	protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
	{
		UIVertex vt;

		for (int i = start; i < end; ++i)
		{
			vt = verts[i];
			verts.Add(vt);

			Vector3 v = vt.position;
			v.x += x; v.y += y;
			vt.position = v;
			Color32 newColor = color;
			// Alpha is scaled by the source vertex alpha, for example 255 × 128 / 255 = 128.
			newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
			vt.color = newColor;

			verts[i] = vt;
		}
	}

	public void ModifyMesh(ref List<UIVertex> verts)
	{
		if (!IsActive())
			return;

		int index = 0;
		// Counts the integer offsets inside the disc, centre included; radius 4 gives 49, so the
		// capacity for 49 times the vertex count is reserved up front.
		for (int y = (int)-radius; y <= (int)radius; ++y )
		{
			for (int x = (int)-radius; x <= (int)radius; ++x)
			{
				if ((x * x) + (y * y) > radius * radius )
					continue;
				index++;
			}
		}

		var neededCpacity = verts.Count * index;
		if (verts.Capacity < neededCpacity)
			verts.Capacity = neededCpacity;

		var start = verts.Count;

		index = 0;
		for ( int y = (int)-radius; y <= (int)radius; ++y)
		{
			for ( int x = (int)-radius; x <= (int)radius; ++x)
			{
				// The centre is skipped, so there is one pass fewer than the count (48 for radius
				// 4), which exactly fills the reserved size.
				if ( ((x * x) + (y * y) > radius * radius) ||
					 (x == 0 && y == 0))
				{
					continue;
				}

				ApplyShadow( verts, color, start * index, start * (index + 1), x, y );
				index++;
			}
		}
	}

	public override void ModifyMesh(VertexHelper helper)
	{
		List<UIVertex> verts = new List<UIVertex>();

		var oldVertCount = helper.currentVertCount;
		verts.Capacity = helper.currentVertCount;
		for (int i = 0; i < helper.currentVertCount; ++i)
		{
			UIVertex vt;
			vt = new UIVertex();
			helper.PopulateUIVertex(ref vt, i);
			verts.Add(vt);
		}

		ModifyMesh(ref verts);

		for ( int i = 0; i < verts.Count; ++i )
		{
			UIVertex vt = verts[i];

			if ( i < helper.currentVertCount )
			{
				helper.SetUIVertex( vt, i );
			}
			else
				helper.AddVert(vt);
		}

		// Treats the vertices as quads of four. The helper's existing triangles still cover the
		// first block, so only appended vertices get triangles; a four-vertex image gains quads 1
		// to 48.
		for (int i = oldVertCount / 4; i < verts.Count / 4; ++i)
		{
			helper.AddTriangle((i * 4) + 0, (i * 4) + 1, (i * 4) + 2);
			helper.AddTriangle((i * 4) + 2, (i * 4) + 3, (i * 4) + 0);
		}
	}

	// CanvasGroupの変更を受けた時に呼ばれるコールバック
	protected override void OnCanvasGroupChanged()
	{
		if ( m_CanvasGroup == null )
		{
			return;
		}

		if ( m_CanvasGroup.Length == 0 )
		{
			return;
		}

		// 子Canvasの合計値を計算する
		float RateTotal = 1f;

		// Multiplies group alphas in the order GetComponentsInParent returns them; a group with
		// ignoreParentGroups replaces the running product with its own alpha and ends the loop.
		for ( int i = 0; i < m_CanvasGroup.Length ; ++i )
		{
			if ( m_CanvasGroup[i].ignoreParentGroups )
			{
				RateTotal = m_CanvasGroup[i].alpha;
				break;
			}

			RateTotal *= m_CanvasGroup[i].alpha;
		}

		// Gives 255 × total squared, for example alphas 0.5 and 0.8 give 0.4, then 40.8, stored as
		// byte 40.
		float Alpha = Lerp(RateTotal, 0, 255);
		Color32 TmpColor = Color;
		TmpColor.a = (byte)Alpha;
		// The Color setter marks vertices dirty, so the mesh is rebuilt with the new alpha.
		Color = TmpColor;
	}

	protected override void OnTransformParentChanged()
	{
		m_CanvasGroup = GetComponentsInParent<CanvasGroup>();
	}

	private float Lerp(float r, float pS, float pE)
	{
		pE -= pS;
		return (pE * r * r + pS);
	}
}
